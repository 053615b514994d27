using System;
using System.Diagnostics;
using BasicTools.Logging;
using QUARORIO.BasicTools.Caches;
using QUARORIO.Interfaces.QuarorioResult;

namespace BasicTools {
	/// <summary>
	/// Generic parent class for any instantiable and implementing object to do simple tracing and or logging
	/// </summary>
	/// <typeparam name="K">The implementing child class type</typeparam>
	[Log("Generic")] // Default logging namespace is Generic
	public abstract class TraceBase<K> where K : TraceBase<K> {
		/// <summary>
		/// The Seperator used when logging and tracing to a textfile
		/// </summary>
		public const string TraceSeparator = " | ";
		/// <summary>
		/// Each closed TraceBase&lt;K&gt; holds its own copy, shared by every instance of K. The
		/// instance constructor rewrites it from the runtime type, so the most recently constructed
		/// object decides the namespace that all static and instance calls for this K use.
		/// </summary>
		protected static string _logCategoryName; //the default log namespace that is looked up by reflection
		private static LogBook _book; //book for the own trace


		/// <summary>
		/// The log book of the current log namespace
		/// </summary>
		private static LogBook Book {
			get {
				// The cached book is reopened whenever the namespace has changed since it was
				// opened, so a name change takes effect on the next call without further handling.
				if (_book == null || _book.Name != _logCategoryName) {
					_book = LogBook.Open(_logCategoryName);
				}
				return _book;
			}
		}

        /// <summary>
        /// Static constructor that extracts the LogAttribute from the implementing childs class and defines the log namespace.
        /// It sets the corresponding log namespace to the static member "_logCategoryName" that can be changed then global for all instances of this class (child class).
        /// </summary>
        static TraceBase() {
			// This is only a starting value; the next step overwrites it with the attribute found
			// on K.
			_logCategoryName = "Generic"; //the default log namespace that is looked up by reflection

			// get LogCategoryName attribute on the inheriting 
			LogAttribute[] attribs = typeof (K).GetCustomAttributes(typeof (LogAttribute), true) as LogAttribute[];
			// This relies on at least one LogAttribute being found for K, including inherited
			// ones. When several are found, the first one in the returned array wins.
			_logCategoryName = attribs[0].LogName;
		}

		#region StaticTrace

			#region raw

			/// <summary>
			/// an exception that is normaly helded in the DB too.
			/// </summary>
			public static void StaticLog(Exception ex, string message)
			{
			    // The exception goes to Logging first and is then written to the text trace with
			    // the message as context.
			    Logging.Logging.LogException(ex);
				StaticTrace(ex, message);
			}
			/// <summary>
			///  IQuarorioResult that is normaly helded in the DB too.
			/// </summary>
			public static void StaticLogIf(bool doLogging, IQuarorioResult result)
			{
				if (doLogging)
				{
                    Logging.Logging.Log(result);
					StaticTrace(result);
				}
			}

			/// <summary>
			/// a Trace Message with Logging
			/// </summary>
			public static void StaticTrace(TraceLevels Level, string Text)
			{
				Book.Trace(Level, Text);
			}

			/// <summary>
			/// a Trace Message with Logging
			/// </summary>
			public static void StaticTrace(TraceLevels Level, string Text, string format)
			{
				Book.Trace(Level, Text, format);
			}

			/// <summary>
			/// a Exception traced with Logging
			/// </summary>
			public static void StaticTrace(TraceLevels level, Exception E, string Context)
			{
				Book.Trace(level, E, Context);
			}

			/// <summary>
			/// a Exception traced with Logging
			/// </summary>
			public static void StaticTrace(TraceLevels level, StackTrace stackTrace, string Context)
			{
				Book.Trace(level, stackTrace, Context);
			}


			/// <summary>
			/// a Exception traced with Logging
			/// </summary>
			public static void StaticTrace(Exception E, string Context)
			{
                Book.Trace(E, Context);
			}


			/// <summary>
			/// gets or sets logging directive of the book
			/// </summary>
			public static TraceLevel TraceLevel
			{
				// This reads and writes the level of the book for the current namespace. A later
				// namespace change switches to another book with its own level.
				get { return Book.TraceLevel; }
				set { Book.TraceLevel = value; }
			}

			#endregion

			#region IQuarorioResult

			/// <summary>
			///  IQuarorioResult that is normaly helded in the DB too.
			/// </summary>
			public static void StaticTrace(IQuarorioResult result)
			{
                Book.Trace(result);
			}

			/// <summary>
			///  IQuarorioResult that is normaly helded in the DB too.
			/// </summary>
			public static void StaticTraceIf(bool doTrace, IQuarorioResult result)
			{
				if (doTrace)
				{
					Book.Trace(result);
				}
			}

			/// <summary>
			/// Conditionaly log a message added with current log namespace so it looks like this "BasicTools || 2009-12-15 08:13:30.578+01:00 | InkSavingControlConfiguration | >Start direction RelativeInMedia"
			/// </summary>
			public static void StaticTraceIf(bool doTrace, TraceLevels level, string message)
			{
				if (doTrace)
				{
				    Book.Trace(level, message);
				}
			}

			/// <summary>
			/// static alias
			/// </summary>
			public static void StaticAssert(string text)
			{
				// This only writes a Warning trace. It neither throws nor stops execution.
				StaticTrace(TraceLevels.Warning, text);
			}

			#endregion

		#endregion

		#region instance

		/// <summary>
		/// Constructor that save associate static logcategoryname from reflection on the childs class.
		/// </summary>
		public TraceBase() {

			// get LogCategoryName attribute on the inheriting
			LogAttribute[] attribs =
				ReflectionCache.GetCustomAttributes(GetType(), typeof (LogAttribute), true) as LogAttribute[];
			// This uses GetType(), not K, so a subclass of K with its own LogAttribute moves every
			// K caller onto that subclass's namespace.
			_logCategoryName = attribs[0].LogName;
		}

			#region raw

			/// <summary>
			/// a Trace Message with Logging
			/// </summary>
			public virtual void Trace(TraceLevels level, string text)
			{
                // Instance traces are prefixed with ToString() and the separator, so a ToString
                // override shapes every line, e.g. "Job42 | started".
                Book.Trace(level, ToString() + TraceSeparator + text);
			}

			/// <summary>
			/// static alias
			/// </summary>
			public virtual void Assert(string text)
			{
				Trace(TraceLevels.Warning, text);
			}

			#endregion

			#region source level logging

			/// <summary>
			/// a Trace Message with Logging
			/// </summary>
			public virtual void Log(TraceLevels level, string text)
			{
                // save in DB
			    Logging.Logging.Log(text);

                // logg in textfile
                Book.Trace(level, ToString() + TraceSeparator + text);
			}

			/// <summary>
			/// a Exception traced with Logging
			/// </summary>
			public virtual void Trace(Exception ex, string context)
			{
				Book.Trace(ex, context);
			}

			/// <summary>
			/// a Exception traced with LoggingandDB
			/// </summary>
			public virtual void Log(Exception ex, string context)
			{
                // save in DB
			    Logging.Logging.Log(ex);

                // logg in textfile
				Book.Trace(ex, context);
			}

			/// <summary>
			/// static Assertion
			/// </summary>
			public virtual void Assert(Exception ex, string context)
			{
				Book.Trace(ex, context);
			}

			#endregion

			#region IQuarorioResult

			/// <summary>
			/// Trace directly in class
			/// </summary>
			public virtual void Trace(IQuarorioResult result)
			{
				// ToString() is passed as the context for the result.
				Book.Trace(ToString(), result);
			}

			/// <summary>
			/// Log directly in class
			/// </summary>
			public virtual void Log(IQuarorioResult result)
			{
                // save in DB
			    Logging.Logging.Log(result.UserMessage);

                // logg in textfile
                Book.Trace(result);
			}

			/// <summary>
			/// Trace directly in class, with optional parameter
			/// </summary>
			public virtual void TraceIf(bool doTrace, IQuarorioResult result)
			{
				if (doTrace)
				{
					Trace(result);
				}
			}

			#endregion

			#region extended Shortcuts

			/// <summary>
			/// Trace if with TraceLevels
			/// </summary>
			public virtual void TraceIf(bool doTrace, TraceLevels level, string message)
			{
				if (doTrace)
				{
					Trace(level, message);
				}
			}

			#endregion

		#endregion
	}
}
