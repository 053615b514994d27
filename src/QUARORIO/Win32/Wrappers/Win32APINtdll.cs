using System;
using System.Runtime.InteropServices;

namespace QUARORIO.Win32.Wrappers
{
	/// <summary>
	/// Functions of ntdll.dll.
	/// </summary>
	public static class Win32APINtdll
	{
		[StructLayout(LayoutKind.Sequential)]
		private struct PROCESS_BASIC_INFORMATION
		{
			public IntPtr ExitStatus;
			public IntPtr PebBaseAddress;
			public IntPtr AffinityMask;
			public IntPtr BasePriority;
			public IntPtr UniqueProcessId;
			public IntPtr InheritedFromUniqueProcessId;
		}

		[DllImport("ntdll.dll")]
		private static extern int NtQueryInformationProcess(IntPtr processHandle, int processInformationClass, ref PROCESS_BASIC_INFORMATION processInformation, int processInformationLength, out int returnLength);

		/// <summary>
		/// the id of the process that started the open process; IntPtr.Zero if it can't be read
		/// </summary>
		public static IntPtr GetParentProcess(IntPtr hProcess)
		{
			PROCESS_BASIC_INFORMATION pbi = new PROCESS_BASIC_INFORMATION();
			int returnLength;
			// 0 = ProcessBasicInformation; a negative status is a failure
			int status = NtQueryInformationProcess(hProcess, 0, ref pbi, Marshal.SizeOf(pbi), out returnLength);
			if (status < 0)
				return IntPtr.Zero;
			return pbi.InheritedFromUniqueProcessId;
		}
	}
}
