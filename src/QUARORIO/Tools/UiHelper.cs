/*
 * Brings a running application's main window to the front through user32 calls. GetAppInForeground
 * grants foreground rights to the given process's id when a process with its name exists. It then
 * restores and activates the main window of the first process found under that name, which need
 * not be the instance passed in.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace QUARORIO.Tools
{
	public class UiHelper
	{
		/// <summary>
		/// Win32 ShowWindow command that restores a minimized window to its previous size and
		/// position.
		/// </summary>
		public const int SW_RESTORE = 9;

		[DllImport("user32.dll", EntryPoint = "ShowWindowAsync")]	public static extern bool ShowWindowAsync(System.Runtime.InteropServices.HandleRef hWnd, int nCmdShow);
		[DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]	public static extern bool SetForegroundWindow(System.IntPtr WindowHandle);
		[DllImport("user32.dll", EntryPoint = "AllowSetForegroundWindow")]	private static extern bool AllowSetForegroundWindow(int procID);

		public static void GetAppInForeground(Process process)
		{
			if(AllowSetForegroundWindow(process))
				FocusProcess(process.ProcessName);
		}

		private static bool IsProcessStarted(Process process)
		{
			try
			{
				Process[] proc1 = Process.GetProcessesByName(process.ProcessName);

				if(proc1.Length == 0)
				{
					return false;
				}

				return true;
			}
			catch
			{
				return false;
			}
		}

		private static bool AllowSetForegroundWindow(Process process)
		{
			if(IsProcessStarted(process))
				return AllowSetForegroundWindow(process.Id);

			// When no process with that name is running, the call still reports success, so
			// FocusProcess runs and then finds nothing to focus.
			return true;
		}

		private static void FocusProcess(string procName)
		{
			Process[] objProcesses = System.Diagnostics.Process.GetProcessesByName(procName);
			if(objProcesses.Length > 0)
			{
				System.IntPtr hWnd = System.IntPtr.Zero;

				hWnd = objProcesses[0].MainWindowHandle;
				ShowWindowAsync(new System.Runtime.InteropServices.HandleRef(null,hWnd), SW_RESTORE); 
				SetForegroundWindow(objProcesses[0].MainWindowHandle);
			}
		}

		private static void FocusProcess(Process process)
		{
			System.IntPtr hWnd = process.MainWindowHandle;

			ShowWindowAsync(new System.Runtime.InteropServices.HandleRef(null,hWnd), SW_RESTORE); 
			SetForegroundWindow(hWnd);
		}
	}
}
