/*
 * Raised when a database lock wait times out. It wraps the original database exception and, as an
 * IRetryableException, marks the work as retryable.
 */
using System;

namespace QUARORIO.Db
{
	public class TransactionLockTimeoutException : ApplicationException, IRetryableException
	{
		private const string _message = "SQL Server Compact timed out waiting for a lock. The default lock time is 2000ms for devices and 5000ms for desktops. The default lock timeout can be increased in the connection string using the ssce: default lock timeout property.";

		public TransactionLockTimeoutException() : base(_message) { }
		public TransactionLockTimeoutException(Exception inner) : base(_message, inner) { }
	}
}
