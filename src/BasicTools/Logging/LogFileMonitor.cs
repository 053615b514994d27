/*
 * Rotates a size-limited log file into numbered backups. Once the file reaches MaxFileSize, Visit
 * moves name.0.ext, name.1.ext and so on up by one, deletes the oldest when MaxFileNumber is
 * reached, and renames the live file to name.0.ext. LogFile or FileInfo must be set before Visit
 * or NeedsArchive is used.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace BasicTools.Logging
{
	[ComVisible(false)]
	public class LogFileMonitor
	{
		public string LogFile
		{
			get { return _fileInfo.FullName; }
			set { _fileInfo = new FileInfo(value); }
		}

		public FileInfo FileInfo
		{
			get { return _fileInfo; }
			set { _fileInfo = value; }
		}

		public long MaxFileSize
		{
			get { return _maxFileSize; }
			set { _maxFileSize = value; }
		}
		const long DefaultMaxFileSize = 1024 * 1024;
		long _maxFileSize = DefaultMaxFileSize;

		public int MaxFileNumber
		{
			get { return _maxFileNumber; }
			set { _maxFileNumber = value; }
		}
		const int DefaultMaxFileNumber = 5;
		int _maxFileNumber = DefaultMaxFileNumber;

		FileInfo _fileInfo;

		public bool NeedsArchive
		{
			get
			{
				if (IsLogFileBackup(LogFile))
					return false;

				_fileInfo.Refresh();
				if (_fileInfo.Length < _maxFileSize)
					return false;

				return true;
			}
		}

		public void Visit()
		{
			try
			{
				if (!NeedsArchive)
					return;

				// GetLogFileNumber returns the backup count plus one, or 0 when there are none.
				// With app.0.log to app.3.log present and the default limit of 5, n is 5, so
				// app.3.log is deleted and i runs from 2 down to 0.
				int n = GetLogFileNumber(LogFile);
				if (n >= _maxFileNumber)
				{
					--n;
					File.Delete(GetLogFileName(LogFile, n - 1));
				}

				for (int i = n - 2; i >= 0; --i)
				{
					string f1 = GetLogFileName(LogFile, i);
					string f2 = GetLogFileName(LogFile, i + 1);
					File.Move(f1, f2);
				}

				File.Move(LogFile, GetLogFileName(LogFile, 0));
			}
			catch (System.Exception)
			{
				//this catch ensures that logging ca't throw
			}
		}

		private int GetLogFileNumber(string fileName)
		{
			int n = 0;
			string f = GetLogFileName(fileName, n);

			while (File.Exists(f))
			{
				f = GetLogFileName(fileName, n);
				++n;
			}

			return n;
		}

		private string GetLogFileName(string fileName, int i)
		{
			// Assumes a four-character extension such as .log, so app.log with i = 2 gives
			// app.2.log.
			int index = fileName.Length - 4;
			string name = fileName.Substring(0, index);
			string ext = fileName.Substring(index, fileName.Length - index);

			return string.Format("{0}.{1}{2}", name, i.ToString(), ext);
		}

		private bool IsLogFileBackup(string fileName)
		{
			string[] name = fileName.Split(new char[] { '.' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (name.Length <= 2)
				return false;

			int result = 0;
			return int.TryParse(name[name.Length - 2], out result);
		}
	}
}
