using System;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnShared.Uitls
{
    /// <summary>
    /// The managed log of the native printer components: one instance, writing to the printer log.
    /// Native code reaches it through the unmanaged logger of MixedLogger.
    /// </summary>
    public class ManagedLogger : IMixedLogger
    {
        private static readonly ManagedLogger s_instance = new ManagedLogger();

        private ManagedLogger()
        {
        }

        public static ManagedLogger GetInstance()
        {
            return s_instance;
        }

        /// <summary>
        /// The native logger interface; IntPtr.Zero while none is set up.
        /// </summary>
        public IntPtr GetUnmanaged()
        {
            return MixedLogger.GetUnmanagedLogger();
        }

        public void LogError(string message)
        {
            Logger.LogError(message);
        }

        public void LogWarning(string message)
        {
            Logger.LogWarning(message);
        }

        public void LogMessage(string message)
        {
            Logger.LogMessage(message);
        }

        public void LogDetail(string message)
        {
            Logger.LogDetail(message);
        }
    }
}
