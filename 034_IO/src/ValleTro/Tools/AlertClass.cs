using System.Runtime.InteropServices;

namespace ValleTro.Tools
{
	internal class AlertClass
	{
		/// <summary>
		/// Win32 Beep from kernel32; returns nonzero on success.
		/// </summary>
		[DllImport("kernel32.DLL", EntryPoint="Beep", 
			 	CharSet=CharSet.Ansi)]
		public static extern	int DoBeep(int ms,int f);	
	
		public AlertClass()		{}
	}
}
