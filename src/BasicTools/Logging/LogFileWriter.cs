using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace BasicTools.Logging
{
	/// <summary>
	/// Writes the log files: one text file per product thread in the common application data
	/// folder ("QUARORIO\Log\QUARORIO.txt", "QUARORIO\Log\QUARORIO_JobCreator.txt" …). A file is
	/// rotated by its LogFileMonitor before it is written to; a new file starts with the pre-header.
	/// Writing never throws.
	/// </summary>
	[ComVisible(false)]
	internal static class LogFileWriter
	{
		private static readonly object _lock = new object();
		private static readonly Dictionary<ColorProofProductThread, LogFileMonitor> _monitors = new Dictionary<ColorProofProductThread, LogFileMonitor>();
		private static string _preHeader = string.Empty;

		/// <summary>
		/// the folder of the log files
		/// </summary>
		public static string LogFolder
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "QUARORIO" + Path.DirectorySeparatorChar + "Log"); }
		}

		/// <summary>
		/// text that each new log file starts with
		/// </summary>
		public static string PreHeader
		{
			get { return _preHeader; }
			set { _preHeader = value ?? string.Empty; }
		}

		public static string GetLogFile(ColorProofProductThread thread)
		{
			string name = thread == ColorProofProductThread.Any ? "QUARORIO.txt" : "QUARORIO_" + thread + ".txt";
			return Path.Combine(LogFolder, name);
		}

		public static void Write(string message, ColorProofProductThread thread)
		{
			Append(message, thread);
		}

		public static void WriteLine(string message, ColorProofProductThread thread)
		{
			Append(message + Environment.NewLine, thread);
		}

		private static void Append(string text, ColorProofProductThread thread)
		{
			try
			{
				lock (_lock)
				{
					LogFileMonitor monitor;
					if (!_monitors.TryGetValue(thread, out monitor))
					{
						monitor = new LogFileMonitor();
						monitor.LogFile = GetLogFile(thread);
						_monitors.Add(thread, monitor);
					}
					Directory.CreateDirectory(LogFolder);
					if (File.Exists(monitor.LogFile))
						monitor.Visit();
					if (!File.Exists(monitor.LogFile) && _preHeader.Length > 0)
						File.AppendAllText(monitor.LogFile, _preHeader + Environment.NewLine, Encoding.UTF8);
					File.AppendAllText(monitor.LogFile, text, Encoding.UTF8);
				}
			}
			catch (Exception)
			{
				//this catch ensures that logging can't throw
			}
		}
	}
}
