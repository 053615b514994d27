/*
 * Turns a native null-terminated wide-character message into a managed string and routes it by
 * category to the logger held in a static field. While no logger is set, messages are dropped.
 */
namespace QUARORIO.PrnShared.Api
{
    using ManagedLoggerPtr = IMixedLogger;
    internal static class LogSinkManaged
    {
        public static ManagedLoggerPtr s_logger;

		public unsafe static void Log(LogType category, char * message)
        {
            // Reads the field once, so another thread clearing it cannot null the logger between
            // the check and the call.
            ManagedLoggerPtr logger = s_logger;
            if (logger != null)
            {
                string msg = new string(message);
                switch(category)
                {
                    case LogType.Error: 
                        logger.LogError(msg);
                        break;
                    case LogType.Warning:
                        logger.LogWarning(msg);
                        break;
                    case LogType.Message:
                        logger.LogMessage(msg);
                        break;
                    case LogType.Detail:
                        logger.LogDetail(msg);
                        break;
                }
            }
        }
    }
}
