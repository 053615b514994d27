/*
 * Declares internal per-process log-in and log-out calls plus a printer-change signal.
 */
namespace QUARORIO.ServiceTools
{
    internal interface ISession
    {
        void LogIn(int processId);

        void SignalPrinterChanges();

        void LogOut(int processId);
    }
}
