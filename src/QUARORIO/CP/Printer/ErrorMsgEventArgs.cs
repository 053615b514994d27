using System;

namespace QUARORIO.CP.Printer
{
	/// <summary>
	/// error object to transfer string 
	/// and error number
	/// </summary>
	public class ErrorMsgEventArgs : EventArgs
	{
		private string mMessage = string.Empty;
		private ErrorType mType = ErrorType.NoError;

		/// <summary>
		/// The message is stored as passed, so a null argument replaces the empty default.
		/// </summary>
		public ErrorMsgEventArgs(ErrorType _type, string _message)
		{
            mMessage = _message;
            mType = _type;
		}

		public string Message
		{
			get {return mMessage;}
		}

		public ErrorType Type
		{
			get {return mType;}
		}
	}
}
