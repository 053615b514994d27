using System;
using System.Diagnostics;

namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// Handling of exceptions the calibration wizard catches and goes on after: they are logged,
    /// not rethrown. Assert checks an internal assumption in debug builds.
    /// </summary>
    public static class ExceptionHandler
    {
        public static void HandleException(Exception exc)
        {
            global::BasicTools.Logging.Logging.LogException(exc);
        }

        [Conditional("DEBUG")]
        public static void Assert(bool condition)
        {
            Debug.Assert(condition);
        }

        [Conditional("DEBUG")]
        public static void Assert(bool condition, string message)
        {
            Debug.Assert(condition, message);
        }
    }
}
