/*
 * Declares per-process log in and log out and a printer-change signal.
 */
namespace QUARORIO.ServiceTools
{
	interface ISession
	{
		void LogIn(int processId);
    void SignalPrinterChanges();
		void LogOut(int processId);
	}
}
