/*
 * Formats leveled log messages as "level time | text" and sends every formatted message to
 * System.Diagnostics.Trace. When a user log file has been set, each message is also appended to
 * that file. Instance methods prefix the text with the object's ToString() and route through the
 * shared static writer, so all subclasses share one verbose switch and one log file. The exception
 * overloads write only the message to Trace and never to the file.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace DbSetup.Base
{
    public class TraceBase
    {
        private static string _useStatement = string.Empty;
        private static string _userLogFile = string.Empty;
        private static bool _verbose = true;
        private static string _dbVersion="0";
        const string VerboseLevel = "V";
        const string InfoLevel = "I";
        const string WarningLevel = "W";
        const string ErrorLevel = "E";
        /// <summary>
        /// Produces lines such as "W 14:03:05.127 | text": the level letter, local time with
        /// milliseconds, then the message.
        /// </summary>
        const string TraceMessage = "{0} {1} | {2}";
        public static string SetUserLogFile
        {
            set
            {
                _userLogFile = value;
            }
        }
        public static bool Verbose
        {
            get { return _verbose; }
            set { _verbose = value; }
        }
        public static string TimeString
        {
            get
            {
                return DateTime.Now.ToString("HH:mm:ss.fff");
            }
        }
        internal static string CurrentVersion
        {
            get
            {
                return _dbVersion;
            }
            set
            {
                _dbVersion = value;
            }
        }
        public static void StaticTrace(Exception ex)
        {
            System.Diagnostics.Trace.WriteLine(string.Format(TraceMessage, ErrorLevel, TimeString, ex.Message));
        }
        private static void StaticTrace(string level, string message)
        {
            // The Trace listener receives every level before the verbose check, so turning Verbose
            // off only keeps verbose lines out of the user log file.
            string msg = string.Format(TraceMessage, level, TimeString, message);
            System.Diagnostics.Trace.WriteLine(msg);
            if (level == VerboseLevel && !Verbose)
            {
                return;
            }
            // A failed append, such as an unwritable path, is reported to Trace as an error line
            // and is not passed on to the caller.
            try
            {
                if (!String.IsNullOrEmpty(_userLogFile))
                    File.AppendAllText(_userLogFile,
                 msg + Environment.NewLine);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(string.Format(TraceMessage, ErrorLevel, TimeString, ex.Message));
                return;
            }
        }
        internal static void StaticErrorTrace(string message)
        {
            StaticTrace(ErrorLevel, message);
        }
        protected void Trace(Exception ex)
        {
            System.Diagnostics.Trace.WriteLine(string.Format(TraceMessage, ErrorLevel, TimeString, ex.Message));
        }
        private void Trace(string level, string message)
        {
            // Null or empty messages are dropped here, before the type-name prefix would make them
            // non-empty.
            if (String.IsNullOrEmpty(message))
                return;
            StaticTrace(level, this.ToString() + " | " + message);
        }
        protected void Trace(string message)
        {
            Trace(InfoLevel, message);
        }
        protected void TraceVerbose(string message)
        {
            // Checking here as well keeps verbose messages away from even the Trace listener while
            // Verbose is off.
            if (_verbose)
                Trace(VerboseLevel, message);
        }
        protected void TraceWarning(string message)
        {
            Trace(WarningLevel, message);
        }
        protected void TraceError(string message)
        {
            Trace(ErrorLevel, message);
        }
    }
}
