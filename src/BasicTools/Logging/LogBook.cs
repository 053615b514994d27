using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Tools.QuarorioResult;

namespace BasicTools.Logging
{
	/// <summary>
	/// The trace of one log namespace. A line is written when its level is within the book's
	/// TraceLevel, which starts from the TraceSwitch of the same name in the application's
	/// configuration (Warning if none is configured). Lines look like
	/// "Name || 2009-12-15 08:13:30.578+01:00 | text".
	/// </summary>
	[ComVisible(false)]
	public class LogBook
	{
		private const string Separator = " | ";
		private static readonly Dictionary<string, LogBook> _books = new Dictionary<string, LogBook>();
		private readonly string _name;
		private TraceLevel _traceLevel;

		private LogBook(string name)
		{
			_name = name;
			_traceLevel = new TraceSwitch(name, name, TraceLevel.Warning.ToString()).Level;
		}

		/// <summary>
		/// the book of the log namespace, created on first use
		/// </summary>
		public static LogBook Open(string name)
		{
			if (name == null)
				name = "Generic";
			lock (_books)
			{
				LogBook book;
				if (!_books.TryGetValue(name, out book))
				{
					book = new LogBook(name);
					_books.Add(name, book);
				}
				return book;
			}
		}

		/// <summary>
		/// the log namespace
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// the most detailed level that is written
		/// </summary>
		public TraceLevel TraceLevel
		{
			get { return _traceLevel; }
			set { _traceLevel = value; }
		}

		/// <summary>
		/// true when lines of this level are written
		/// </summary>
		public bool IsEnabled(TraceLevels level)
		{
			// TraceLevels counts from Error = 0, TraceLevel from Off = 0 and Error = 1.
			return (int)level + 1 <= (int)_traceLevel;
		}

		public void Trace(TraceLevels level, string text)
		{
			if (IsEnabled(level))
				Write(text);
		}

		/// <summary>
		/// writes the text put into the format ({0} stands for the text)
		/// </summary>
		public void Trace(TraceLevels level, string text, string format)
		{
			if (!IsEnabled(level))
				return;
			if (string.IsNullOrEmpty(format))
			{
				Write(text);
				return;
			}
			Write(string.Format(CultureInfo.InvariantCulture, format, text));
		}

		public void Trace(TraceLevels level, Exception e, string context)
		{
			if (IsEnabled(level))
				Write(context + Separator + e);
		}

		public void Trace(TraceLevels level, StackTrace stackTrace, string context)
		{
			if (IsEnabled(level))
				Write(context + Separator + stackTrace);
		}

		/// <summary>
		/// an exception is traced as an error
		/// </summary>
		public void Trace(Exception e, string context)
		{
			Trace(TraceLevels.Error, e, context);
		}

		/// <summary>
		/// a result is traced at the level that its outcome has
		/// </summary>
		public void Trace(IQuarorioResult result)
		{
			if (result == null)
				return;
			TraceLevels level = GetLevel(result);
			if (IsEnabled(level))
				Write(QuarorioResultLogging.GetTraceResultMessages(result));
		}

		public void Trace(string context, IQuarorioResult result)
		{
			if (result == null)
				return;
			TraceLevels level = GetLevel(result);
			if (IsEnabled(level))
				Write(context + Separator + QuarorioResultLogging.GetTraceResultMessages(result));
		}

		private static TraceLevels GetLevel(IQuarorioResult result)
		{
			if (result.IsError)
				return TraceLevels.Error;
			if (result.IsWarning)
				return TraceLevels.Warning;
			if (result.IsTrace)
				return TraceLevels.Verbose;
			return TraceLevels.Info;
		}

		private void Write(string text)
		{
			LogFileWriter.WriteLine(_name + " |" + Separator + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fffzzz", CultureInfo.InvariantCulture) + Separator + text, ColorProofProductThread.Any);
		}
	}
}
