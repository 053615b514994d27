/*
 * Hands native code a raw pointer to the unmanaged side of the shared managed logger instance.
 */
namespace QUARORIO.PrnShared.Api {
    public class LoggerAccessor {
        public static unsafe IUnmanagedLogger* GetInstance() {
            return (IUnmanagedLogger*)QUARORIO.PrnShared.Uitls.ManagedLogger.GetInstance().GetUnmanaged().ToPointer();
        }
    }
}
