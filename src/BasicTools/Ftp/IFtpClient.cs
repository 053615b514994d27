using System;

namespace BasicTools.Ftp
{
	/// <summary>
	/// A client of one FTP server (Host, Port, UserName, Password). Every operation returns false
	/// on failure and gives the server's (or the error's) message; on success the message is empty.
	/// </summary>
	public interface IFtpClient : IDisposable
	{
		string Host { get; set; }
		int Port { get; set; }
		string UserName { get; set; }
		string Password { get; set; }

		/// <summary>
		/// raised while a file is uploaded
		/// </summary>
		event EventHandler<QuarorioFtpProgressChangedEventArgs> FtpProgressChanged;

		bool TestConnection(out string response);
		bool TestRemoteDirectoryPath(string remoteDirectory, out string response);

		/// <summary>
		/// true if the server could be asked; exists is null when it could not
		/// </summary>
		bool DirectoryExists(string remoteDirectory, out bool? exists, out string message);

		bool GetFileList(string remoteDirectory, out string[] fileList, out string message);
		bool Upload(string filePath, string remoteDirectory, out string message);
		bool Download(string sourcePath, string destinationPath, out string message, bool overwrite);
		bool DeleteFile(string sourcePath, string remoteDirectory, out string message);
		bool GetFileModificationTime(string fileName, string remoteDirectory, out DateTime modificationTime, out string message);
		bool GetFileSize(string fileName, string remoteDirectory, out long fileSize, out string message);

		void CancelUpload();
		void CancelDownload();
	}
}
