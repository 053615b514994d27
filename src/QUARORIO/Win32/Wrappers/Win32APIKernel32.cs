/*
 * Declares P/Invoke signatures for kernel32.dll functions that open another process, allocate,
 * read, write and free memory in it, close handles and allocate a console. The functions marked
 * SetLastError keep the Win32 error for Marshal.GetLastWin32Error; GetConsoleWindow does not. The
 * caller must pass handles from OpenProcess to CloseHandle.
 */
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.Win32.Wrappers
{
	/// <summary>
	/// Functions of kernel32.dll.
	/// </summary>
	public static class Win32APIKernel32
	{
		private const string Kernel32 = "kernel32.dll";

		[DllImport(Kernel32, SetLastError = true)]
		public static extern IntPtr OpenProcess(ProcessAccessFlags dwDesiredAccess, [MarshalAs(UnmanagedType.Bool)] bool bInheritHandle, int dwProcessId);

		[DllImport(Kernel32, SetLastError = true)]
		public static extern IntPtr VirtualAllocEx(IntPtr hProcess, IntPtr lpAddress, uint dwSize, uint flAllocationType, uint flProtect);

		[DllImport(Kernel32, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool VirtualFreeEx(IntPtr hProcess, IntPtr lpAddress, uint dwSize, uint dwFreeType);

		[DllImport(Kernel32, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool CloseHandle(IntPtr hObject);

		/// <summary>
		/// Returns nonzero on success; the number of bytes actually copied is written back through
		/// lpNumberOfBytesRead.
		/// </summary>
		[DllImport(Kernel32, SetLastError = true)]
		public static extern int ReadProcessMemory(IntPtr hProcess, IntPtr lpBaseAddress, IntPtr lpBuffer, int nSize, ref uint lpNumberOfBytesRead);

		[DllImport(Kernel32, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool AllocConsole();

		[DllImport(Kernel32)]
		public static extern IntPtr GetConsoleWindow();

		/// <summary>
		/// Same shape as ReadProcessMemory, but copies from lpBuffer into the other process.
		/// </summary>
		[DllImport(Kernel32, SetLastError = true)]
		public static extern int WriteProcessMemory(IntPtr hProcess, IntPtr lpBaseAddress, IntPtr lpBuffer, int nSize, ref uint lpNumberOfBytesWritten);
	}
}
