using System;

namespace BasicTools.Logging.Extensions
{
    /// <summary>
    /// Lets a caught exception log itself: ex.LogException() writes it as Logging.LogException does.
    /// </summary>
    public static class LoggingExtensions
    {
        public static void LogException(this Exception ex)
        {
            global::BasicTools.Logging.Logging.LogException(ex);
        }
    }
}
