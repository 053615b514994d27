/*
 * Signals a database file-sharing violation; as an IRetryableException it lets a repeating caller
 * run the work again.
 */
using System;

namespace QUARORIO.Db
{
	public class FileSharingViolationException : ApplicationException, IRetryableException
	{
		private const string _message = "There is a file sharing violation. A different process might be using the file.";

		public FileSharingViolationException() : base(_message) { }
		public FileSharingViolationException(Exception inner) : base(_message, inner) { }
	}
}
