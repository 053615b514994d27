using System;

namespace BasicTools.Ftp
{
	/// <summary>
	/// A failed FTP operation, as the asynchronous callback hands it to the waiting caller
	/// (QuarorioFtpState.FtpException).
	/// </summary>
	[Serializable]
	public class QuarorioFtpException : Exception
	{
		public QuarorioFtpException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
