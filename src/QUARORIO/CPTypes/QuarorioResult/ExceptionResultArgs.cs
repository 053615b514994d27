using System;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Tools.QuarorioResult;

namespace QUARORIO.CPTypes.QuarorioResult
{
	/// <summary>
	/// A IQuarorioResultArgs for use with exceptions.
	/// </summary>
	public class ExceptionResultArgs : QUARORIO.Tools.QuarorioResult.ExceptionResultArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ExceptionResultArgs"/> class.
		/// </summary>
		/// <param name="ex">The ex.</param>
		public ExceptionResultArgs(Exception ex)
			: base(ex)
		{
		}
	}
}
