/*
 * Exception type for printer failures, derived from ProcessingException; the parameterless
 * constructor uses the Resources.PrinterFailure text as its message.
 */
using System;

using QUARORIO.PrnShared.Properties;

namespace QUARORIO.PrnService.Driver.Common
{
	public class PrinterErrorException : ProcessingException
	{
		//standard exception contructors.
		public PrinterErrorException() : base(Resources.PrinterFailure) { }
		/// <summary>
		/// Uses the caller's text in place of the default resource message.
		/// </summary>
		public PrinterErrorException(string message) : base(message) { }
		/// <summary>
		/// Wraps the underlying exception as its inner exception, so the original cause stays
		/// visible.
		/// </summary>
		public PrinterErrorException(string message, Exception innerManaged) : base(message, innerManaged) { }
	}
}
