/*
 * Sounds a tone by calling the Windows kernel32 Beep function.
 */
using System.Runtime.InteropServices;

namespace ValleTro.Tools
{
	internal class AlertClass
	{
		[DllImport("kernel32.DLL", EntryPoint="Beep", 
			 	CharSet=CharSet.Ansi)]
		private static extern	int NativeBeep(int f,int ms);

		/// <summary>
		/// Takes the duration first and the frequency second, then swaps them to match the native
		/// call's frequency-then-duration order.
		/// </summary>
		public static int DoBeep(int ms,int f)
		{
			return NativeBeep(f,ms);
		}
	
		public AlertClass()		{}
	}
}
