using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Tools.QuarorioResult;

namespace BasicTools.Logging
{
	/// <summary>
	/// The product's log: messages, exceptions and failed results go into the log file of the
	/// product thread they come from (see LogFileWriter), each line stamped with the time.
	/// Traces of a log namespace go through its LogBook.
	/// </summary>
	[ComVisible(false)]
	public static class Logging
	{
		private const string Separator = " | ";

		/// <summary>
		/// the thread of the main program
		/// </summary>
		public const ColorProofProductThread COLORPROOF_PRODUCT_THREAD = ColorProofProductThread.ColorProofMain;

		/// <summary>
		/// text that each new log file starts with (product, printers, workflows …)
		/// </summary>
		public static void SetPreHeaderMessage(string message)
		{
			LogFileWriter.PreHeader = message;
		}

		#region messages
		public static void LogMessage(string message)
		{
			LogMessage(message, ColorProofProductThread.Any);
		}

		public static void LogMessage(string message, ColorProofProductThread thread)
		{
			LogFileWriter.WriteLine(Stamp() + message, thread);
		}

		public static void Log(string message)
		{
			LogMessage(message);
		}

		public static void Log(string message, ColorProofProductThread thread)
		{
			LogMessage(message, thread);
		}

		public static void Log(string message, ColorProofProductThread thread, string context)
		{
			LogMessage(context + Separator + message, thread);
		}

		public static void LogIf(bool doLogging, string message)
		{
			if (doLogging)
				LogMessage(message);
		}

		/// <summary>
		/// a message about the database access
		/// </summary>
		public static void LogDb(string message)
		{
			LogMessage("Db" + Separator + message);
		}

		public static void LogDebug(string message)
		{
			LogBook.Open("Debug").Trace(TraceLevels.Verbose, message);
		}
		#endregion

		#region exceptions
		public static void LogException(Exception ex)
		{
			LogException(ex, ColorProofProductThread.Any);
		}

		public static void LogException(Exception ex, ColorProofProductThread thread)
		{
			LogFileWriter.WriteLine(Stamp() + "Exception" + Separator + ex, thread);
		}

		public static void Log(Exception ex)
		{
			LogException(ex);
		}

		public static void Log(Exception ex, string context)
		{
			Log(ex, ColorProofProductThread.Any, context);
		}

		public static void Log(Exception ex, ColorProofProductThread thread, string context)
		{
			LogFileWriter.WriteLine(Stamp() + "Exception" + Separator + context + Separator + ex, thread);
		}
		#endregion

		#region results
		/// <summary>
		/// a failed result with its nested results; a success is not logged
		/// </summary>
		public static void Log(IQuarorioResult result)
		{
			QuarorioResultLogging.Log(result, ColorProofProductThread.Any);
		}

		public static void LogResult(IQuarorioResult result)
		{
			Log(result);
		}

		public static void LogIf(bool doLogging, IQuarorioResult result)
		{
			if (doLogging)
				Log(result);
		}
		#endregion

		#region traces
		/// <summary>
		/// the level up to which the log namespace is traced
		/// </summary>
		public static TraceLevel GetTraceLevel(string logName)
		{
			return LogBook.Open(logName).TraceLevel;
		}

		public static void Trace(object tracedObject, TraceLevels level, string message)
		{
			GenericTrace.StaticTrace(tracedObject, level, message);
		}

		public static void Trace(object tracedObject, Exception ex, string context)
		{
			GenericTrace.StaticTrace(tracedObject, ex, context);
		}

		public static void TraceIf(bool doTrace, object tracedObject, TraceLevels level, string message)
		{
			if (doTrace)
				GenericTrace.StaticTrace(tracedObject, level, message);
		}
		#endregion

		private static string Stamp()
		{
			return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fffzzz", CultureInfo.InvariantCulture) + Separator;
		}
	}
}
