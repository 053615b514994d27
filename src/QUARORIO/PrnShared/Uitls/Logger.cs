using System;
using System.Diagnostics;
using System.Globalization;

namespace QUARORIO.PrnShared.Uitls
{
    /// <summary>
    /// Log of the printer API and driver. Messages are formatted like String.Format and written to the
    /// configured trace listeners; detail and verbose messages are written as trace information.
    /// </summary>
    public static class Logger
    {
        public static void LogMessage(string format, params object[] args)
        {
            Trace.TraceInformation(Format(format, args));
        }

        public static void LogDetail(string format, params object[] args)
        {
            Trace.WriteLine(Format(format, args), "Detail");
        }

        public static void LogWarning(string format, params object[] args)
        {
            Trace.TraceWarning(Format(format, args));
        }

        public static void LogError(string format, params object[] args)
        {
            Trace.TraceError(Format(format, args));
        }

        public static void LogException(Exception ex, string context)
        {
            Trace.TraceError("{0}: {1}", context, ex);
        }

        public static void LogExceptionAsVerbose(Exception ex, string context)
        {
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: {1}", context, ex), "Verbose");
        }

        public static void LogMessageWithStackAsVerbose(string message)
        {
            Trace.WriteLine(message + Environment.NewLine + new StackTrace(1, false), "Verbose");
        }

        /// <summary>
        /// Without arguments the text is taken as is, so braces in plain messages do no harm.
        /// </summary>
        private static string Format(string format, object[] args)
        {
            if (args == null || args.Length == 0)
                return format;
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
