/*
 * Declares user32.dll P/Invoke signatures for finding, inspecting, moving, reparenting and showing
 * windows and for sending them messages, plus a few thin managed wrappers. Some wrappers fill in
 * the size member that the native call needs first (GetWindowInfo, GetPlacement, SetPlacement).
 * Others return a native result in another type (GetWindowThreadProcessId with a pointer,
 * SetParent).
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using BasicTools;

namespace QUARORIO.Win32.Wrappers
{
	/// <summary>
	/// Functions of user32.dll.
	/// </summary>
	public static class Win32APIUser32
	{
		private const string User32 = "user32.dll";

		/// <summary>
		/// Values for the nCmdShow of ShowWindow; because ShowWindow takes a short, they have to be
		/// cast.
		/// </summary>
		public const int SW_SHOWNORMAL = 1;
		public const int SW_SHOWMINIMIZED = 2;
		public const int SW_SHOWMAXIMIZED = 3;

		/// <summary>
		/// lParam is handed unchanged to each call of the callback.
		/// </summary>
		[DllImport(User32)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool EnumChildWindows(IntPtr hWndParent, EnumWindowsCallBack lpEnumFunc, int lParam);

		/// <summary>
		/// With CharSet.Auto the Unicode version is used; nMaxCount should not exceed the
		/// StringBuilder's capacity.
		/// </summary>
		[DllImport(User32, CharSet = CharSet.Auto)]
		public static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

		[DllImport(User32)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetClientRect(IntPtr hWnd, ref RECT lpRect);

		[DllImport(User32)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetWindowRect(IntPtr hWnd, ref RECT lpRect);

		[DllImport(User32)]
		public static extern int GetDlgCtrlID(IntPtr hWndCtl);

		[DllImport(User32)]
		public static extern IntPtr GetParent(IntPtr hWnd);

		[DllImport(User32, EntryPoint = "GetWindowInfo", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool GetWindowInfoNative(IntPtr hwnd, ref WINDOWINFO pwi);

		/// <summary>
		/// fills the information of the window; the size member is set here
		/// </summary>
		public static bool GetWindowInfo(IntPtr hwnd, out WINDOWINFO pwi)
		{
			pwi = new WINDOWINFO();
			// Windows requires cbSize to hold the structure size before the call, which is why
			// this wrapper sets it instead of the caller.
			pwi.cbSize = (uint)Marshal.SizeOf(typeof(WINDOWINFO));
			return GetWindowInfoNative(hwnd, ref pwi);
		}

		[DllImport(User32, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, SetWindowPosFlags uFlags);

		[DllImport(User32, CharSet = CharSet.Auto, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SetWindowText(IntPtr hWnd, string lpString);

		/// <summary>
		/// These are three overloads of the same entry point: a StringBuilder lParam for messages
		/// that fill a text buffer, int values, and pointer-sized values for everything else.
		/// </summary>
		[DllImport(User32, CharSet = CharSet.Auto)]
		public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, StringBuilder lParam);

		[DllImport(User32, CharSet = CharSet.Auto)]
		public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

		[DllImport(User32, CharSet = CharSet.Auto)]
		public static extern int SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

		[DllImport(User32, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool DestroyWindow(IntPtr hWnd);

		[DllImport(User32, CharSet = CharSet.Auto, SetLastError = true)]
		public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

		[DllImport(User32, SetLastError = true)]
		public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);

		/// <summary>
		/// A second import of the same native function under another name, so a raw pointer, or
		/// IntPtr.Zero when the process id is not wanted, can be passed instead of an out int.
		/// </summary>
		[DllImport(User32, EntryPoint = "GetWindowThreadProcessId")]
		private static extern uint GetWindowThreadProcessIdPtr(IntPtr hWnd, IntPtr lpdwProcessId);

		/// <summary>
		/// the id of the thread that made the window; processId points to the DWORD that receives
		/// the process id, or is IntPtr.Zero
		/// </summary>
		public static IntPtr GetWindowThreadProcessId(IntPtr hWnd, IntPtr processId)
		{
			// The native thread id is a uint and is returned wrapped in an IntPtr.
			return new IntPtr(GetWindowThreadProcessIdPtr(hWnd, processId));
		}

		[DllImport(User32)]
		public static extern int SetForegroundWindow(IntPtr hWnd);

		[DllImport(User32)]
		public static extern IntPtr GetForegroundWindow();

		/// <summary>
		/// The high-order bit of the result is set while the key is down, and the low bit toggles
		/// for keys such as Caps Lock.
		/// </summary>
		[DllImport(User32)]
		public static extern short GetKeyState(int nVirtKey);

		[DllImport(User32)]
		public static extern int GetScrollPos(IntPtr hWnd, int nBar);

		[DllImport(User32, EntryPoint = "SetParent", SetLastError = true)]
		private static extern IntPtr SetParentPtr(IntPtr hWndChild, IntPtr hWndNewParent);

		/// <summary>
		/// sets the parent window; returns the former parent's handle
		/// </summary>
		public static int SetParent(IntPtr hWndChild, IntPtr hWndNewParent)
		{
			// The handle is narrowed to int by ToInt32, so a null handle, meaning no former parent
			// or a failure, gives 0.
			return SetParentPtr(hWndChild, hWndNewParent).ToInt32();
		}

		[DllImport(User32)]
		public static extern int ShowWindow(IntPtr hWnd, short nCmdShow);

		/// <summary>
		/// count of GDI objects (flags 0) or USER objects (flags 1) of the process
		/// </summary>
		[DllImport(User32)]
		public static extern int GetGuiResources(IntPtr hProcess, int uiFlags);

		[DllImport(User32, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool GetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);

		[DllImport(User32, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool SetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);

		/// <summary>
		/// the show state and positions of the window
		/// </summary>
		public static WINDOWPLACEMENT GetPlacement(IntPtr hWnd)
		{
			WINDOWPLACEMENT placement = new WINDOWPLACEMENT();
			// length must be set before GetWindowPlacement; its bool result is not checked, so on
			// failure the returned structure has only length filled in.
			placement.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
			GetWindowPlacement(hWnd, ref placement);
			return placement;
		}

		/// <summary>
		/// gives the window the show state and positions
		/// </summary>
		public static bool SetPlacement(IntPtr hWnd, WINDOWPLACEMENT placement)
		{
			// The struct is passed by value, so setting length here does not change the caller's
			// copy.
			placement.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
			return SetWindowPlacement(hWnd, ref placement);
		}
	}
}
