/*
 * Exception with a fixed message that reports a statement as failed.
 */
using System;

namespace QUARORIO.Db
{
	public class GenerealFailureException : ApplicationException
	{
		private const string _message = "Statement reported as failed. Consider statement as failed";

		public GenerealFailureException() : base(_message) { }
	}
}
