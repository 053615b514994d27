/*
 * Runs FTP commands through FtpWebRequest, one request per operation, against the host, port and
 * credentials set on the client. Each operation builds its request in CreateRequest and reports
 * success as a bool, with a user message in an out parameter. Exceptions are turned into that
 * message by GetMessage. GetMessage and Finish also record the last FTP status in _lastStatus,
 * which DirectoryExists reads after a failed listing. Transfers copy in blocks, check a cancel
 * flag between blocks, and keep the running request in the shared state so Dispose can abort it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;

namespace BasicTools.Ftp
{
	/// <summary>
	/// FTP client on FtpWebRequest: passive, binary, no keep-alive, with the time-outs and buffer
	/// size of QuarorioFtpConstants. A running upload or download stops when it is cancelled.
	/// </summary>
	public class QuarorioFtpClient : IFtpClient
	{
		private string _host = string.Empty;
		private int _port = 21;
		private string _userName = string.Empty;
		private string _password = string.Empty;
		/// <summary>
		/// Set by CancelUpload/CancelDownload, possibly from another thread during a transfer. Each
		/// transfer clears its own flag at the start, so a cancel sent before the call has no
		/// effect.
		/// </summary>
		private volatile bool _cancelUpload;
		private volatile bool _cancelDownload;
		private readonly QuarorioFtpState _state = new QuarorioFtpState();

		public event EventHandler<QuarorioFtpProgressChangedEventArgs> FtpProgressChanged;

		public string Host
		{
			get { return _host; }
			// Null is stored as empty text, so CreateRequest and the credentials never receive
			// null.
			set { _host = value ?? string.Empty; }
		}

		public int Port
		{
			get { return _port; }
			// Zero or less leaves the URL's default port.
			set { _port = value; }
		}

		public string UserName
		{
			get { return _userName; }
			set { _userName = value ?? string.Empty; }
		}

		public string Password
		{
			get { return _password; }
			set { _password = value ?? string.Empty; }
		}

		#region operations
		/// <summary>
		/// Succeeds if the server's starting directory can be listed; the listing is discarded.
		/// </summary>
		public bool TestConnection(out string response)
		{
			string[] files;
			return List(string.Empty, out files, out response);
		}

		public bool TestRemoteDirectoryPath(string remoteDirectory, out string response)
		{
			string[] files;
			return List(remoteDirectory, out files, out response);
		}

		/// <summary>
		/// Returns true when the answer is known: exists is true after a successful listing and
		/// false when the listing failed with file unavailable. On any other failure exists stays
		/// null and the method returns false.
		/// </summary>
		public bool DirectoryExists(string remoteDirectory, out bool? exists, out string message)
		{
			exists = null;
			string[] files;
			if (List(remoteDirectory, out files, out message))
			{
				exists = true;
				return true;
			}
			// Relies on GetMessage having stored the failure status while List handled the
			// exception.
			if (_lastStatus == FtpStatusCode.ActionNotTakenFileUnavailable)
			{
				exists = false;
				return true;
			}
			return false;
		}

		public bool GetFileList(string remoteDirectory, out string[] fileList, out string message)
		{
			return List(remoteDirectory, out fileList, out message);
		}

		public bool Upload(string filePath, string remoteDirectory, out string message)
		{
			_cancelUpload = false;
			message = string.Empty;
			if (!File.Exists(filePath))
			{
				message = string.Format(global::BasicTools.Properties.Resources.FtpClient_UploadFileDoNotExist, filePath);
				return false;
			}
			try
			{
				FileInfo file = new FileInfo(filePath);
				// The target is the file's name inside the remote directory; ContentLength
				// announces the size in advance.
				FtpWebRequest request = CreateRequest(CombinePath(remoteDirectory, file.Name), WebRequestMethods.Ftp.UploadFile);
				request.ContentLength = file.Length;
				_state.Request = request;
				_state.FilePath = filePath;
				_state.FileName = file.Name;
				_state.TargetDirectory = remoteDirectory;

				Stopwatch watch = Stopwatch.StartNew();
				long sent = 0;
				byte[] buffer = new byte[QuarorioFtpConstants.FtpBuffLength];
				using (FileStream source = file.OpenRead())
				using (Stream target = request.GetRequestStream())
				{
					int read;
					while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
					{
						// Checked after each block is read and before it is written, so a cancel
						// takes effect at the next block.
						if (_cancelUpload)
						{
							request.Abort();
							message = "Upload cancelled";
							return false;
						}
						target.Write(buffer, 0, read);
						sent += read;
						double seconds = watch.Elapsed.TotalSeconds;
						// Speed is in KB per second with one decimal, or -1 before any time has
						// been measured. For example, 2048 KB sent after 4 seconds gives 512.0,
						// and 512 KB of a 2048 KB file gives 25 percent.
						double speed = seconds > 0 ? Math.Round(sent / 1024.0 / seconds, 1) : -1;
						int percent = file.Length > 0 ? (int)(sent * 100 / file.Length) : 100;
						OnProgressChanged(percent, speed);
					}
				}
				// The server's reply after the data decides success; a refusal arrives as an
				// exception caught below.
				return Finish(request, out message);
			}
			catch (Exception ex)
			{
				message = GetMessage(ex);
				return false;
			}
			finally
			{
				// Cleared on every exit, so Dispose never aborts a request that has already
				// finished.
				_state.Request = null;
			}
		}

		public bool Download(string sourcePath, string destinationPath, out string message, bool overwrite)
		{
			_cancelDownload = false;
			message = string.Empty;
			// Without overwrite, an existing target fails at once, before any connection is made.
			if (!overwrite && File.Exists(destinationPath))
			{
				message = "File exists: " + destinationPath;
				return false;
			}
			// Data goes to a .part file that is renamed only when complete, so a failed or
			// cancelled download never sits under the target name.
			string partPath = destinationPath + ".part";
			try
			{
				FtpWebRequest request = CreateRequest(sourcePath, WebRequestMethods.Ftp.DownloadFile);
				_state.Request = request;
				using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
				using (Stream source = response.GetResponseStream())
				using (FileStream target = new FileStream(partPath, FileMode.Create, FileAccess.Write))
				{
					byte[] buffer = new byte[QuarorioFtpConstants.FtpBuffLength];
					int read;
					while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
					{
						if (_cancelDownload)
						{
							request.Abort();
							message = "Download cancelled";
							// Leaves the loop so the streams close before the part file is deleted
							// below.
							break;
						}
						target.Write(buffer, 0, read);
					}
				}
				if (_cancelDownload)
				{
					File.Delete(partPath);
					return false;
				}
				// File.Move does not replace an existing file, so the old target is removed first.
				if (File.Exists(destinationPath))
					File.Delete(destinationPath);
				File.Move(partPath, destinationPath);
				return true;
			}
			catch (Exception ex)
			{
				message = GetMessage(ex);
				if (File.Exists(partPath))
					File.Delete(partPath);
				return false;
			}
			finally
			{
				_state.Request = null;
			}
		}

		public bool DeleteFile(string sourcePath, string remoteDirectory, out string message)
		{
			try
			{
				return Finish(CreateRequest(CombinePath(remoteDirectory, sourcePath), WebRequestMethods.Ftp.DeleteFile), out message);
			}
			catch (Exception ex)
			{
				message = GetMessage(ex);
				return false;
			}
		}

		public bool GetFileModificationTime(string fileName, string remoteDirectory, out DateTime modificationTime, out string message)
		{
			modificationTime = DateTime.MinValue;
			try
			{
				FtpWebRequest request = CreateRequest(CombinePath(remoteDirectory, fileName), WebRequestMethods.Ftp.GetDateTimestamp);
				using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
				{
					modificationTime = response.LastModified;
					message = string.Empty;
					return true;
				}
			}
			catch (Exception ex)
			{
				message = GetMessage(ex);
				return false;
			}
		}

		public bool GetFileSize(string fileName, string remoteDirectory, out long fileSize, out string message)
		{
			fileSize = 0;
			try
			{
				FtpWebRequest request = CreateRequest(CombinePath(remoteDirectory, fileName), WebRequestMethods.Ftp.GetFileSize);
				using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
				{
					// The size reply arrives as the response's ContentLength.
					fileSize = response.ContentLength;
					message = string.Empty;
					return true;
				}
			}
			catch (Exception ex)
			{
				message = GetMessage(ex);
				return false;
			}
		}

		public void CancelUpload()
		{
			_cancelUpload = true;
		}

		public void CancelDownload()
		{
			_cancelDownload = true;
		}

		public void Dispose()
		{
			// Aborting a transfer still in progress makes it end with an exception inside that
			// operation.
			FtpWebRequest request = _state.Request;
			if (request != null)
				request.Abort();
			_state.OperationComplete.Close();
		}
		#endregion

		#region helpers
		private FtpStatusCode _lastStatus = FtpStatusCode.Undefined;

		private bool List(string remoteDirectory, out string[] fileList, out string message)
		{
			fileList = null;
			// Reset first, so a status left by an earlier call is not read as this listing's
			// result.
			_lastStatus = FtpStatusCode.Undefined;
			try
			{
				// A trailing slash asks for the directory's contents; both "jobs" and "jobs/"
				// become "jobs/", and empty text lists the starting directory.
				string path = string.IsNullOrEmpty(remoteDirectory) ? string.Empty : remoteDirectory.TrimEnd('/') + "/";
				FtpWebRequest request = CreateRequest(path, WebRequestMethods.Ftp.ListDirectory);
				List<string> files = new List<string>();
				using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
				using (StreamReader reader = new StreamReader(response.GetResponseStream()))
				{
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						if (line.Length > 0)
							files.Add(Path.GetFileName(line.TrimEnd('/')));
					}
					_lastStatus = response.StatusCode;
					message = string.Empty;
				}
				fileList = files.ToArray();
				return true;
			}
			catch (Exception ex)
			{
				message = GetMessage(ex);
				return false;
			}
		}

		/// <summary>
		/// Only a reply without an exception reaches the body, so this always returns true and
		/// leaves failures to the caller's catch.
		/// </summary>
		private bool Finish(FtpWebRequest request, out string message)
		{
			using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
			{
				_lastStatus = response.StatusCode;
				_state.StatusDescription = response.StatusDescription;
				message = string.Empty;
				return true;
			}
		}

		private FtpWebRequest CreateRequest(string path, string method)
		{
			string host = _host;
			// Accepts the host with or without the URL prefix and drops a trailing slash, so the
			// prefix is never doubled.
			if (host.StartsWith(QuarorioFtpConstants.FtpUrlStartFragment, StringComparison.OrdinalIgnoreCase))
				host = host.Substring(QuarorioFtpConstants.FtpUrlStartFragment.Length);
			host = host.TrimEnd('/');
			UriBuilder uri = new UriBuilder(QuarorioFtpConstants.FtpUrlStartFragment + host);
			if (_port > 0)
				uri.Port = _port;
			// Backslashes become slashes and leading slashes are removed, so "\in\a.pdf" becomes
			// "in/a.pdf" under the host.
			uri.Path = (path ?? string.Empty).Replace('\\', '/').TrimStart('/');

			FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri.Uri);
			request.Method = method;
			// Credentials and options are read per request, so changing Host or the login affects
			// only later requests.
			request.Credentials = new NetworkCredential(_userName, _password);
			request.KeepAlive = QuarorioFtpConstants.FtpKeepAlive;
			request.UseBinary = QuarorioFtpConstants.FtpUseBinary;
			request.UsePassive = QuarorioFtpConstants.FtpUsePassive;
			request.Timeout = QuarorioFtpConstants.FtpTimeout;
			request.ReadWriteTimeout = QuarorioFtpConstants.FtpReadWriteTimeout;
			return request;
		}

		/// <summary>
		/// the path in the directory; a path that already starts with the directory stays as it is
		/// </summary>
		private static string CombinePath(string remoteDirectory, string path)
		{
			// For example, directory "\jobs\" with "a.pdf" gives "jobs/a.pdf", while "/jobs/a.pdf"
			// is already inside it and returned unchanged; case is ignored.
			path = (path ?? string.Empty).Replace('\\', '/');
			if (string.IsNullOrEmpty(remoteDirectory))
				return path;
			string dir = remoteDirectory.Replace('\\', '/').Trim('/');
			if (path.TrimStart('/').StartsWith(dir + "/", StringComparison.OrdinalIgnoreCase))
				return path;
			return dir + "/" + path.TrimStart('/');
		}

		/// <summary>
		/// the user's message for a failed request
		/// </summary>
		private string GetMessage(Exception ex)
		{
			WebException webEx = ex as WebException;
			if (webEx == null)
				return ex.Message;
			FtpWebResponse response = webEx.Response as FtpWebResponse;
			// Mono hands a response without status on a failed connection; the exception status tells why.
			if (response != null && response.StatusCode != FtpStatusCode.Undefined)
			{
				// Stored for DirectoryExists, which reads it after List fails.
				_lastStatus = response.StatusCode;
				switch (response.StatusCode)
				{
					case FtpStatusCode.NotLoggedIn:
						return global::BasicTools.Properties.Resources.FtpClient_UserNameOrPasswordIncorrect;
					case FtpStatusCode.ActionNotTakenFileUnavailable:
					case FtpStatusCode.ActionNotTakenFileUnavailableOrBusy:
						return global::BasicTools.Properties.Resources.FtpClient_FileUnavailable;
					case FtpStatusCode.ActionNotTakenFilenameNotAllowed:
					case FtpStatusCode.ActionAbortedLocalProcessingError:
						return global::BasicTools.Properties.Resources.FtpClient_NoValidPermissions;
					default:
						return response.StatusDescription;
				}
			}
			// Without an FTP status, the kind of network error picks the message; unknown kinds
			// fall back to the exception text.
			switch (webEx.Status)
			{
				case WebExceptionStatus.NameResolutionFailure:
					return global::BasicTools.Properties.Resources.FtpClient_FtpServerNameCouldNotBeResolved;
				case WebExceptionStatus.ConnectFailure:
					return global::BasicTools.Properties.Resources.FtpClient_UnableToConnectToFtpServer;
				case WebExceptionStatus.Timeout:
					return global::BasicTools.Properties.Resources.FtpClient_FtpServerUnreachable;
				case WebExceptionStatus.ConnectionClosed:
				case WebExceptionStatus.ReceiveFailure:
				case WebExceptionStatus.SendFailure:
				case WebExceptionStatus.ServerProtocolViolation:
					return global::BasicTools.Properties.Resources.FtpClient_ServerProtocolError;
				default:
					return ex.Message;
			}
		}

		private void OnProgressChanged(int percent, double speed)
		{
			// Copied to a local so a handler removed between the test and the call cannot cause a
			// null call.
			EventHandler<QuarorioFtpProgressChangedEventArgs> handler = FtpProgressChanged;
			if (handler != null)
				handler(this, new QuarorioFtpProgressChangedEventArgs(percent, speed));
		}
		#endregion
	}
}
