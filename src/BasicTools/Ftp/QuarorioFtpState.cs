/*
 * Holds the data for one FTP operation: the FtpWebRequest, file name and path, target directory,
 * status text and any QuarorioFtpException, plus a ManualResetEvent that signals completion. All
 * the other members are plain get/set pairs with no locking of their own.
 */
using System.Net;
using System.Threading;

namespace BasicTools.Ftp
{
	public class QuarorioFtpState
	{
		private string _fileName;
		private string _filePath;
		private string _targetDirectory;
		private QuarorioFtpException _ftpException;
		private ManualResetEvent _wait;
		private FtpWebRequest _request;

		public QuarorioFtpState()
		{
			// Starts unsignaled, so a thread calling OperationComplete.WaitOne blocks until some
			// code calls Set on it.
			_wait = new ManualResetEvent(false);
		}

		public ManualResetEvent OperationComplete
		{
			get { return _wait; }
		}

		public FtpWebRequest Request
		{
			get { return _request; }
			set { _request = value; }
		}

		public QuarorioFtpException FtpException
		{
			get { return _ftpException; }
			set { _ftpException = value; }
		}

		public string FileName
		{
			get { return _fileName; }
			set { _fileName = value; }
		}

		public string FilePath
		{
			get { return _filePath; }
			set { _filePath = value; }
		}

		private string status;
		public string StatusDescription
		{
			get { return status; }
			set { status = value; }
		}

		public string TargetDirectory
		{
			get { return _targetDirectory; }
			set { _targetDirectory = value; }
		}
	}
}
