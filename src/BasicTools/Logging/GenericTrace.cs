/*
 * Static helpers that send trace and log messages to a LogBook chosen for each traced object.
 * Every call first resolves the book through GetLogBook, which treats a string as the log name and
 * otherwise reads the LogAttribute on the object's type. Text messages are then prefixed with the
 * object's ToString() and TraceSeparator. The Log variants also pass the message or result to
 * Logging.Log before tracing, and the If variants return at once when their flag is false.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using QUARORIO.Interfaces.QuarorioResult;

namespace BasicTools.Logging
{
	[Log("Generic")]
	[ComVisible(false)]
	public class GenericTrace : TraceBase<GenericTrace>
	{
        /// <summary>
        /// Needs a non-null object. A string is taken as the log name itself, so passing "Generic"
        /// opens the same name that a GenericTrace instance resolves to through its own attribute.
        /// </summary>
        private static LogBook GetLogBook(object tracedObject)
        {
            if (tracedObject is string)
				return LogBook.Open(tracedObject as string);

            // Inherit is true, so a LogAttribute on a base class counts. The type must carry one,
            // since the first entry is read without a check.
            LogAttribute[] arr = tracedObject.GetType().GetCustomAttributes(typeof(LogAttribute), true) as LogAttribute[];
            string logName = arr[0].LogName;
            return LogBook.Open(logName);
        }

		public static void StaticTrace(object tracedObject, TraceLevels level, string message)
        {
            LogBook logBook = GetLogBook(tracedObject);
            logBook.Trace(level, tracedObject.ToString() + TraceSeparator + message);
        }

        public static void StaticTraceIf(bool doTrace, object tracedObject, TraceLevels level, string message)
        {
            if (!doTrace)
                return;

            LogBook logBook = GetLogBook(tracedObject);
            logBook.Trace(level, tracedObject.ToString() + TraceSeparator + message);
        }

        public static void StaticTraceIf(bool doTrace, object tracedObject, IQuarorioResult result)
        {
            if (!doTrace)
                return;

            LogBook logBook = GetLogBook(tracedObject);
            logBook.Trace(result);
        }


        public static void StaticTrace(object tracedObject, Exception E, string Context)
        {
            LogBook logBook = GetLogBook(tracedObject);
            logBook.Trace(E, Context);
        }


        public static void StaticLog(object tracedObject, TraceLevels level, string message)
        {
            // The raw message, without the object prefix, goes to Logging.Log before the prefixed
            // copy goes to the log book.
            Logging.Log(message);
            LogBook logBook = GetLogBook(tracedObject);
            logBook.Trace(level, tracedObject.ToString() + TraceSeparator + message);
        }

        public static void StaticLog(object tracedObject, IQuarorioResult result)
        {
            Logging.Log(result);
            LogBook logBook = GetLogBook(tracedObject);
            logBook.Trace(result);
        }

        public static void StaticLogIf(bool doLogging, object tracedObject, IQuarorioResult result)
        {
            if (!doLogging)
                return;

            Logging.Log(result);
            LogBook logBook = GetLogBook(tracedObject);
            logBook.Trace(result);
        }



        /// <summary>
        /// Takes System.Diagnostics.TraceLevel, not the TraceLevels values that the trace methods
        /// use.
        /// </summary>
        public static void SetTraceLevel(object tracedObject, TraceLevel level)
        {
            LogBook logBook = GetLogBook(tracedObject);
            logBook.TraceLevel = level;
        }

		public static TraceLevel GetTraceLevel(object tracedObject)
        {
			LogBook logBook = GetLogBook(tracedObject);
            return logBook.TraceLevel;
        }

        public static void StaticTrace(object tracedObject, IQuarorioResult result)
        {
            LogBook logBook = GetLogBook(tracedObject);
            logBook.Trace(result);
        }

        /// <summary>
        /// Records the text at Warning level; there is no condition to test.
        /// </summary>
        public static void StaticAssert(object tracedObject, string text)
        {
            StaticTrace(tracedObject, TraceLevels.Warning, text);
        }
	}
}
