using System;
using System.Windows.Forms;
using System.Drawing;
using QUARORIO.Win32;
using QUARORIO.BasicTools.Diagnostics;
using QUARORIO.Win32.Wrappers;
using System.Reflection;

namespace BasicTools
{
	/// <summary>
	/// Every wrapper switches on OSTool.Platform, which is fixed once per process, so a call either
	/// always reaches the native API or always shows the incompatibility dialog and returns a
	/// neutral value (false, 0 or IntPtr.Zero).
	/// </summary>
	public static class NativeOSCalls
	{
		/// <summary>
		/// GetScrollPos: the vertical scroll bar of the window
		/// </summary>
		public const int SB_VERT = 1;

		#region Methods

		/// <summary>
		/// Enume the child window of an given HWND parent.
		/// </summary>
		/// <param name="hWndParent">The HWND parent.</param>
		/// <param name="lpEnumFunc">The LP enum func.</param>
		/// <param name="lParam">The l param.</param>
		/// <returns></returns>
		public static Boolean EnumChildWindows(IntPtr hWndParent, EnumWindowsCallBack lpEnumFunc, int lParam)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIUser32.EnumChildWindows(hWndParent, lpEnumFunc, lParam);

				// Only Platform.Windows reaches the native call; Unix, MacOSX and Unknown all land
				// here, so callers must treat false as "not enumerated" rather than "enumeration
				// stopped early".
				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return false;
			}
		}

		/// <summary>
		/// Get a window class name for a given windows handle.
		/// </summary>
		/// <param name="hWnd">The windows handle.</param>
		/// <param name="param">The string builder that will contain the window class name.</param>
		/// <param name="length">The length of the class name.</param>
		public static void GetClassName(IntPtr hWnd, System.Text.StringBuilder param, int length)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: Win32APIUser32.GetClassName(hWnd, param, length); return;

				// The string builder is left untouched here, so callers that read it afterwards
				// get whatever it held before the call.
				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return;
			}
		}

		/// <summary>
		/// Retrieves the coordinates of a window's client area.
		/// </summary>
		/// <param name="hwnd">The handle of the window whose client-area size is desired.</param>
		/// <param name="rectangle">System.Drawing.Rectangle structure that receives the client coordinates.
		/// The left and top members are zero. The right and bottom members contain the width and height of the window.</param>
		/// <returns>If the function succeeds, the return value is nonzero.
		/// If the function fails, the return value is zero, that is, contain unchanged rectangle.</returns>
		public static Boolean GetClientRect(IntPtr hwnd, ref Rectangle rectangle)
		{
			Boolean success = true;
			// The rectangle is converted in both directions so that on failure, or on another OS,
			// the caller's rectangle comes back unchanged apart from the RECT round trip.
			RECT rect = new RECT(rectangle);

			switch (OSTool.Platform)
			{
				case Platform.Windows: success = Win32APIUser32.GetClientRect(hwnd, ref rect); break;

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod());
					success = false; break;
			}

			// This runs on every path, including failure, so the ref argument is always reassigned
			// from rect.
			rectangle = ToRectangle(rect);
			return success;
		}

		/// <summary>
		/// The GetDlgCtrlID function returns the identifier of the specified control.
		/// </summary>
		/// <param name="hWndCtl">Handle to the control.</param>
		/// <returns>
		/// The identifier of the control indicates success.
		/// Zero indicates failure.
		/// </returns>
		public static int GetDlgCtrlID(IntPtr hWndCtl)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIUser32.GetDlgCtrlID(hWndCtl);

				// Zero doubles as the failure value of the native call, so a caller cannot tell an
				// unsupported OS from a control with no identifier.
				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return 0;
			}
		}

		/// <summary>
		/// Retrieves a handle to the specified window's parent or owner.
		/// </summary>
		/// <param name="hWnd">The handle of the window whose parent window handle is to be retrieved.</param>
		/// <returns>If the window is a child window, the return value is a handle to the parent window.
		/// If the window is a owner window, the return value is a handle to the owner window.
		/// If the function fails, the return value is zero.</returns>
		public static IntPtr GetParent(IntPtr hWnd)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIUser32.GetParent(hWnd);

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return IntPtr.Zero;
			}
		}

		/// <summary>
		/// Retrieves information about the specified window.
		/// </summary>
		/// <param name="hwnd">The handle of the window to return information about.</param>
		/// <param name="pwi">Pointer to a structure receives information about the specified window.</param>
		/// <returns>If the function succeeds, the return value is nonzero.
		/// If the function fails, the return value is zero.</returns>
		public static Boolean GetWindowInfo(IntPtr hwnd, out WINDOWINFO pwi)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIUser32.GetWindowInfo(hwnd, out pwi);

				// An out parameter must be assigned before returning, so an empty WINDOWINFO is
				// handed back when no native call is made.
				default: pwi = new WINDOWINFO();
					TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return false;
			}
		}

		/// <summary>
		/// Changes the size, position, and Z order of a window.
		/// </summary>
		/// <param name="hWnd">Handle to the window.</param>
		/// <param name="hWndInsertAfter">Handle to the window to precede the positioned window in the Z order.</param>
		/// <param name="x">The new position of the left side of the window.</param>
		/// <param name="y">The new position of the top of the window.</param>
		/// <param name="Width">The new width of the window.</param>
		/// <param name="Height">The new height of the window.</param>
		/// <param name="flags">Indicates how the window is positioned or sized.</param>
		/// <returns></returns>
		public static Boolean SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int Width, int Height, SetWindowPosFlags flags)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIUser32.SetWindowPos(hWnd, hWndInsertAfter, x, y, Width, Height, flags);

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return false;
			}
		}

		/// <summary>
		/// The SetWindowText function changes the text of the specified window's title bar (if it has one).
		/// </summary>
		/// <param name="hWnd">Handle to the window or control whose text is to be changed.</param>
		/// <param name="lpString">Pointer to a null-terminated string to be used as the new title or control text.</param>
		/// <returns>If the function succeeds, the return value is nonzero.</returns>
		public static Boolean SetWindowText(IntPtr hWnd, String lpString)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIUser32.SetWindowText(hWnd, lpString);

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return false;
			}
		}

		/// <summary>
		/// Sends the specified message to a window or windows. It is the best way to Stringbuilder using pinvoke.
		/// </summary>
		/// <param name="hWnd">Handle to the window whose window procedure will receive the message.</param>
		/// <param name="msg">Specifies the message to be sent.</param>
		/// <param name="wParam">Specifies additional message-specific information.</param>
		/// <param name="param">Stringbuilder that the control will populate with the information</param>
		/// <returns>The return value specifies the result of the message processing; 
		/// it depends on the message sent.</returns>
		public static int SendMessage(IntPtr hWnd, int msg, int wParam, System.Text.StringBuilder param)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIUser32.SendMessage(hWnd, msg, wParam, param);

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return 0;
			}
		}
        
        /// <summary>
        /// Sends the specified message to a window or windows. 
		/// </summary>
		/// <param name="hWnd">Handle to the window whose window procedure will receive the message.</param>
		/// <param name="msg">Specifies the message to be sent.</param>
		/// <param name="wParam">Specifies additional message-specific information.</param>
		/// <param name="lParam">Specifies additional message-specific information.</param>
		/// <returns>The return value specifies the result of the message processing; 
        /// it depends on the message sent.</returns>
        public static int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIUser32.SendMessage(hWnd, msg, wParam, lParam);

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return 0;
			}
        }

		/// <summary>
		/// This overload passes IntPtr parameters straight through, so pointer-sized values survive
		/// on 64-bit processes where the int overloads would truncate them.
		/// </summary>
		public static int SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIUser32.SendMessage(hWnd, msg, wParam, lParam);

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return 0;
			}
		}

		/// <summary>
		///  Destroys the specified window. The function sends WM_DESTROY and WM_NCDESTROY messages 
		/// to the window to deactivate it and remove the keyboard focus from it. The function also 
		/// destroys the window's menu, flushes the thread message queue, destroys timers, removes 
		/// clipboard ownership, and breaks the Clipboard viewer chain (if the window is at the top 
		/// of the viewer chain).
		/// </summary>
		/// <param name="hWnd">Handle to the window to be destroyed.</param>
		/// <returns></returns>
		public static Boolean DestroyWindow(IntPtr hWnd)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIUser32.DestroyWindow(hWnd);

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return false;
			}
		}

		/// <summary>
		/// Retrieves a handle to a window whose class name and window name match the specified strings. 
		/// The function searches child windows, beginning with the one following the specified child window.
		/// </summary>
		/// <param name="hwndParent">Handle to the parent window whose child windows 
		/// are to be searched. If hwndParent is IntPtr.Zero, the function uses the desktop window 
		/// as the parent window. The function searches among windows that are child windows of the desktop.</param>
		/// <param name="hwndChildAfter">Handle to a child window. The search begins with the next 
		/// child window in the Z order. The child must be a direct child window of hwndParent, 
		/// not just a descendant window. If hwndChildAfter is IntPtr.Zero, the search begins with 
		/// the first child window of hwndParent. Note that if both hwndParent and hwndChildAfter 
		/// are IntPtr.Zero, the function searches all top-level and message-only windows. Message-only 
		/// windows are windows created with an hwndParent value of HWND_MESSAGE.</param>
		/// <param name="lpszClass">The class name. The comparison is case independent. 
		/// This parameter must not exceed 256 characters.If this parameter is an atom, 
		/// it must be a class atom created by a previous call to the RegisterClass or RegisterClassEx function. 
		/// The atom must be in the low-order word of lpszClass; the high-order word must be zero.</param>
		/// <param name="lpszWindow">The window name (the window's title). If this 
		/// parameter is IntPtr.Zero, all window names match.</param>
		/// <returns>If the function succeeds, the return value is the handle to the window that has the 
		/// specified class name and window name. If the function fails, the return value is IntPtr.Zero.</returns>
		public static IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, String lpszClass, String lpszWindow)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIUser32.FindWindowEx(hwndParent, hwndChildAfter, lpszClass, lpszWindow);

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return IntPtr.Zero;
			}
		}
		
		/// <summary>
		/// Retrieves the identifier of the thread that created the specified window 
		/// and, optionally, the identifier of the process that created the window.
		/// </summary>
		/// <param name="hWnd">Handle to the window.</param>
		/// <param name="lpdwProcessId">Pointer to a variable that receives the
		/// process identifier. If this parameter is not NULL, GetWindowThreadProcessId 
		/// copies the identifier of the process to the variable; otherwise, 
		/// it does not.</param>
		/// <returns>The identifier of the thread that created the window.</returns>
		public static uint GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIUser32.GetWindowThreadProcessId(hWnd, out lpdwProcessId);

				// The out parameter is zeroed before the dialog so the method always returns a
				// defined process id.
				default: lpdwProcessId = 0; TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return 0;
			}
		}

		/// <summary>
		/// Brings the thread that created the specified window into the foreground 
		/// and activates the window. Keyboard input is directed to the window, and 
		/// various visual cues are changed for the user. The system assigns a slightly 
		/// higher priority to the thread that created the foreground window than it does 
		/// to other threads.
		/// </summary>
		/// <param name="hWnd">Handle to the window that should be activated and brought to the foreground.</param>
		/// <returns>If the window was brought to the foreground, the return value is nonzero.</returns>
		public static int SetForegroundWindow(IntPtr hWnd)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return	Win32APIUser32.SetForegroundWindow(hWnd);

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return 0;
			}
		}

		/// <summary>
		/// Opens an existing local process object.
		/// </summary>
		/// <param name="dwDesiredAccess">The access to the process object.</param>
		/// <param name="bInheritHandle">If this value is TRUE, processes created by this process will 
		/// inherit the handle. Otherwise, the processes do not inherit this handle.</param>
		/// <param name="dwProcessId">The identifier of the local process to be opened.</param>
		/// <returns>If the function succeeds, the return value is an open handle to the specified process.</returns>
		public static IntPtr OpenProcess(ProcessAccessFlags dwDesiredAccess, Boolean bInheritHandle, int dwProcessId)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIKernel32.OpenProcess(dwDesiredAccess, bInheritHandle, dwProcessId);

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return IntPtr.Zero;
			}
		}

		/// <summary>
		/// Reserves or commits a region of memory within the virtual address space of a specified process.
		/// </summary>
		/// <param name="hProcess">Handle to a process. </param>
		/// <param name="lpAddress">Pointer to the starting address of the region of memory to be allocated.</param>
		/// <param name="dwSize">Size of the region of memory to allocate, in bytes.</param>
		/// <param name="flAllocationType">Type of allocation.</param>
		/// <param name="flProtect">Type of access protection. </param>
		/// <returns></returns>
		public static IntPtr VirtualAllocEx(IntPtr hProcess, IntPtr lpAddress, UInt32 dwSize, UInt32 flAllocationType, UInt32 flProtect)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIKernel32.VirtualAllocEx(hProcess, lpAddress, dwSize, flAllocationType, flProtect);

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return IntPtr.Zero;
			}
		}

		/// <summary>
		/// Releases, decommits, or releases and decommits a region of memory within the virtual address space of a specified process.
		/// </summary>
		/// <param name="hProcess">Handle to a process. The handle must have the PROCESS_VM_OPERATION access right</param>
		/// <param name="lpAddress">Pointer to the starting address of the region of memory to be freed.</param>
		/// <param name="dwSize">Size of the region of memory to free, in bytes</param>
		/// <param name="dwFreeType">Type of free operation</param>
		/// <returns>If the function succeeds, the return value is a nonzero value.</returns>
		public static Boolean VirtualFreeEx(IntPtr hProcess, IntPtr lpAddress, UInt32 dwSize, UInt32 dwFreeType)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIKernel32.VirtualFreeEx(hProcess, lpAddress, dwSize, dwFreeType);

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return false;
			}
		}

		/// <summary>
		/// Closes an open object handle.
		/// </summary>
		/// <param name="handle">A valid handle to an open object.</param>
		/// <returns>If the function succeeds, the return value is nonzero. </returns>
		public static Boolean CloseHandle(IntPtr handle)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIKernel32.CloseHandle(handle);

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return false;
			}
		}

		/// <summary>
		/// Reads memory from the specified process.
		/// </summary>
		/// <param name="hProcess">Handle to the process (obtained by call to OpenProcess). 
		/// The handle must have PROCESS_VM_READ rights.</param>
		/// <param name="lpBaseAddress">Base offset in the specified process from which to read.</param>
		/// <param name="lpBuffer">Pointer to the buffer to recieve contents of the 
		/// address space of the specified process.</param>
		/// <param name="nSize">Number of bytes to read from the specified process memory.</param>
		/// <param name="vNumberOfBytesRead">Number of bytes read.</param>
		/// <returns>A nonzero value indicates success.</returns>
		public static int ReadProcessMemory(IntPtr hProcess, IntPtr lpBaseAddress, 
			IntPtr lpBuffer, int nSize, ref UInt32 vNumberOfBytesRead)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIKernel32.ReadProcessMemory(hProcess, lpBaseAddress, lpBuffer, nSize, ref vNumberOfBytesRead);

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return 0;
			}
		}

		/// <summary>
		/// Writes data to an area of memory in a specified process.
		/// </summary>
		/// <param name="hProcess">Handle to the process whose memory is to be modified. </param>
		/// <param name="lpBaseAddress">Pointer to the base address of the region of memory to be written.</param>
		/// <param name="lpBuffer">pointer to the data to write</param>
		/// <param name="nSize">Number of bytes to write</param>
		/// <param name="vNumberOfBytesRead">
		/// Pointer to the location to receive the number of bytes that were actually written.
		/// </param>
		/// <returns></returns>
		public static int WriteProcessMemory(IntPtr hProcess, IntPtr lpBaseAddress, IntPtr lpBuffer, int nSize, ref UInt32 vNumberOfBytesRead)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIKernel32.WriteProcessMemory(hProcess, lpBaseAddress, lpBuffer, nSize, ref vNumberOfBytesRead);

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return 0;
			}
		}

		/// <summary>
		/// Retrieves the parent Process ID of an specified process. The proc. need to be 
		/// an already open process.
		/// </summary>
		/// <param name="hProcess">Process Handle of the opened process.</param>
		/// <returns>Returns the parent process id.</returns>
		public static int GetParentProcessIdforHandle(IntPtr hProcess)
		{
			switch (OSTool.Platform)
			{
				// The handle must already be open with enough rights to query information; ToInt32
				// narrows the returned value to an int.
				case Platform.Windows: return Win32APINtdll.GetParentProcess(hProcess).ToInt32();

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return 0;
			}
		}

		/// <summary>
		/// Retrieves the parent Process ID of an Process ID. The proc. need to be 
		/// a currently proc.
		/// </summary>
		/// <param name="dwProcessId">An existing PID of an running proc.</param>
		/// <returns>Returns the parent process id or 0 if the process could not be opened.</returns>
		public static int GetParentProcessIdForId(int dwProcessId)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows:
					// Starting at IntPtr.Zero lets the finally block run even when OpenProcess
					// fails before a handle exists.
					IntPtr ptrProcess = IntPtr.Zero;
					try
					{
						//get proc handle from PID
						ptrProcess = Win32APIKernel32.OpenProcess(ProcessAccessFlags.QueryInformation, false, dwProcessId);
						// Zero is returned both for a process that could not be opened and for an
						// unsupported OS.
						if (ptrProcess == IntPtr.Zero)
							return 0;
						// get process parent
						return Win32APINtdll.GetParentProcess(ptrProcess).ToInt32();
					}
					finally
					{
						// The handle is closed on every path, including the early return and any
						// exception from the parent lookup; when ptrProcess is still IntPtr.Zero
						// this is a call on a null handle whose result is ignored.
						CloseHandle(ptrProcess);
					}

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return 0;
			}
		}

		/// <summary>
		/// Get the version for an file directly with simple return value and output parameters.
		/// </summary>
		/// <param name="sFileName">The file path to the module the version informations are retrieved.</param>
		/// <param name="bIsBeta">Is output parameter that indicate if it was an beta version.</param>
		/// <param name="bIsDebug">Is output parameter that indicate if it was an debug version.</param>
		/// <returns></returns>
		public static string GetFileVersionEasy(string sFileName, out bool bIsBeta, out bool bIsDebug)
		{
			// On non-Windows systems the empty string is returned, never null.
			string sVersion = string.Empty;
			switch (OSTool.Platform)
			{
				case Platform.Windows: sVersion = Win32APIVersion.GetFileVersionEasy(sFileName, out bIsBeta, out bIsDebug); break; 

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod());
					// Out flags are forced to false so callers always get defined values alongside
					// the empty version.
					bIsBeta = false; bIsDebug = false; break;
			}
			return sVersion;
		}

		/// <summary>
		/// Retrieves the dimensions of the bounding rectangle of the specified window.
		/// </summary>
		/// <param name="hWnd">The handle of the window whose bounding rectangle is desired.</param>
		/// <param name="rectangle">System.Drawing.Rectangle structure that receives the screen coordinates of the window.</param>
		/// <returns>If the function succeeds, the return value is nonzero.
		/// If the function fails, the return value is zero, that is, contain unchanged rectangle.</returns>
		public static Boolean GetWindowRect(IntPtr hWnd, ref Rectangle rectangle)
		{
			Boolean success = true;
			RECT rect = new RECT(rectangle);
			switch (OSTool.Platform)
			{
				case Platform.Windows:
					success = Win32APIUser32.GetWindowRect(hWnd, ref rect);
					break;

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod());
					success = false; break;
			}
			rectangle = ToRectangle(rect);
			return success;

		}

		/// <summary>
		/// Determine if an given mouse button is actually pressed.
		/// </summary>
		/// <param name="mouseButton">The mouse button in question.</param>
		/// <returns>True, if the given mouse button is actually pressed, false if not.</returns>
		public static bool IsPressed(MouseButtons mouseButton)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows:
					// This initial value is overwritten by every case that does not return, so it
					// only satisfies definite assignment.
					VirtualKeys keyForMouseButton = VirtualKeys.VK_LBUTTON;

					switch (mouseButton)
					{
						case MouseButtons.Left:
							keyForMouseButton = VirtualKeys.VK_LBUTTON;
							break;
						case MouseButtons.Middle:
							keyForMouseButton = VirtualKeys.VK_MBUTTON;
							break;
						case MouseButtons.Right:
							keyForMouseButton = VirtualKeys.VK_RBUTTON;
							break;
						// Mouse buttons such as XButton1 and XButton2, or combined flags, have no
						// mapping here and are reported as not pressed.
						default: // no keys are left to handle.
							return false;
					}

					// GetKeyState reports the state as of the last message read by the calling
					// thread, not the live hardware state.
					short result = Win32APIUser32.GetKeyState((int)keyForMouseButton);

					// extract the first bit (that one is set, if the key ist pressed).
					bool isDown = (((ushort)result) >> 15) == 1;

					return isDown;
					

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return false;
			}
		}

		/// <summary>
		/// Determine if an keyboard key is pressed.
		/// </summary>
		/// <param name="key">The key in question.</param>
		/// <returns>True if the given key is down in the actual state, else false.</returns>
		public static bool IsPressed(Keys key)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows:
					// KeyEventArgs is used only to get KeyValue, which strips modifier flags from
					// the Keys value so a plain virtual-key code is passed.
					KeyEventArgs e = new KeyEventArgs(key);

					int result = Win32APIUser32.GetKeyState(e.KeyValue);

					// The high bit of the state is set while the key is held down; the low toggle
					// bit is ignored.
					return (result & 0x8000) != 0;

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return false;
			}
		}

		/// <summary>
		/// Gets the current position of a scroll box (thumb) in given scroll bar.
		/// </summary>
		/// <param name="hWnd">Handle to the window or control with a scroll bar.</param>
		/// <param name="nBar">Type of scroll bar to examine.</param>
		/// <returns>If the function succeeds, the return value is the current 
		/// position of the scroll box (thumb).</returns>
		public static int GetScrollPos(IntPtr hWnd, int nBar)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIUser32.GetScrollPos(hWnd, nBar);

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return 0;
			}
		}

		/// <summary>
		/// Changes the parent window of the specified child window.
		/// </summary>
		/// <param name="hWndChild">Handle to the child window.</param>
		/// <param name="hWndNewParent">Handle to the new parent window.</param>
		/// <returns>If the function succeeds, the return value is the previous parent window.</returns>
		public static int SetParent(IntPtr hWndChild, IntPtr hWndNewParent)
		{
			switch (OSTool.Platform)
			{
				// The previous parent comes back as an int, so on 64-bit processes only the low 32
				// bits of the handle are returned.
				case Platform.Windows: return Win32APIUser32.SetParent(hWndChild, hWndNewParent);

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return 0;
			}
		}

		/// <summary>
		/// Sets the specified window's show state.
		/// </summary>
		/// <param name="hWnd">Handle to the window.</param>
		/// <param name="cmdShow">Specifies how the window should be shown.</param>
		/// <returns>If the window was previously visible, the return value is nonzero.
		/// If the window was previously hidden, the return value is zero.</returns>
		public static int ShowWindow(IntPtr hWnd, short cmdShow)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIUser32.ShowWindow(hWnd, cmdShow);

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return 0;
			}
		}

		/// <summary>
		/// Retrieves the identifier of the thread that created the foreground window.
		/// </summary>
		/// <returns>The identifier of the thread that created the window.</returns>
		public static IntPtr GetWindowThreadProcessId()
		{
			switch (OSTool.Platform)
			{
				// Passing IntPtr.Zero as the process id pointer asks only for the thread id of
				// whatever window is in the foreground at that instant.
				case Platform.Windows: return Win32APIUser32.GetWindowThreadProcessId(Win32APIUser32.GetForegroundWindow(), IntPtr.Zero);

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return IntPtr.Zero;
			}
		}

		/// <summary>
		/// Retrieves the identifier of the thread that created the specified window 
		/// and, optionally, the identifier of the process that created the window.
		/// </summary>
		/// <param name="hWnd">Handle to the window.</param>
		/// <returns>The identifier of the thread that created the window.</returns>
		public static IntPtr GetWindowThreadProcessId(IntPtr hWnd)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIUser32.GetWindowThreadProcessId(hWnd, IntPtr.Zero);

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return IntPtr.Zero;
			}
		}

		/// <summary>
		/// Retrieves the identifier of the thread that created the specified window 
		/// and, optionally, the identifier of the process that created the window.
		/// </summary>
		/// <param name="hWnd">Handle to the window.</param>
		/// <param name="ProcessId">Pointer to a variable that receives the
		/// process identifier. If this parameter is not NULL, GetWindowThreadProcessId 
		/// copies the identifier of the process to the variable; otherwise, 
		/// it does not.</param>
		/// <returns>The identifier of the thread that created the window.</returns>
		public static IntPtr GetWindowThreadProcessId(IntPtr hWnd, IntPtr ProcessId)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIUser32.GetWindowThreadProcessId(hWnd, ProcessId);

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return IntPtr.Zero;
			}
		}

		/// <summary>
		/// Retrieves a handle to the foreground window (the window with which
		/// the user is currently working).
		/// </summary>
		/// <returns>The handle to the foreground window, or IntPtr.Zero if an 
		/// error occurs.</returns>
		public static IntPtr GetForegroundWindow()
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIUser32.GetForegroundWindow();

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return IntPtr.Zero;
			}
		}

		/// <summary>
		/// Turn an LAB into an RGB representation.
		/// </summary>
		/// <param name="L">L component.</param>
		/// <param name="a">a component.</param>
		/// <param name="b">b component.</param>
		/// <param name="red">The red value will contain an byte from 0..255.</param>
		/// <param name="green">The green value will contain an byte from 0..255.</param>
		/// <param name="blue">The blue value will contain an byte from 0..255.</param>
		/// <returns>True on success.</returns>
		public static bool Lab2RGB(double L, double a, double b, out byte red, out byte green, out byte blue)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows:
                    // Return an approximated value if DesignTime!!
                    if (IsVisualStudioDesigner())
                        return Win32APILab2Rgb.Lab2RGBApproximate(L, a, b, out red, out green, out blue);
                    else
                        return Win32APILab2Rgb.Lab2RGB(L, a, b, out red, out green, out blue);

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod());
					// All three channels are zeroed so a failed conversion yields black rather
					// than undefined output.
					red = 0; green = 0; blue = 0; return false;
			}
		}

		/// <summary>
		/// Turn an CMYK into an LAB representation.
		/// </summary>
		/// <param name="c">cyan component.</param>
		/// <param name="m">magenta component.</param>
		/// <param name="y">yellow component.</param>
		/// <param name="k">keycyan component.</param>
		/// <param name="L">will contain L component.</param>
		/// <param name="a">will contain a component.</param>
		/// <param name="b">will contain b component.</param>
		/// <returns>True on success.</returns>
		public static bool CMYK2Lab(double c, double m, double y, double k, out double L, out double a, out double b)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows:
                    // Return an approximated value if DesignTime!!
                    if (IsVisualStudioDesigner())
                        return Win32APILab2Rgb.CMYK2LabApproximate(c, m, y, k, out L, out a, out b);
                    else
                        return Win32APILab2Rgb.CMYK2Lab(c, m, y, k, out L, out a, out b);

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod());
					L = 0; a = 0; b = 0; return false;
			}
		}

        /// <summary>
        /// These statics cache the design-mode check so ProcessAnalyze.IsInDesignMode is evaluated
        /// at most once per process.
        /// </summary>
        static bool s_preloadEvaluated;
        static bool s_IsDesigner;

        /// <summary>
        /// Determine if visual studio designer is running and tries to paint us.
        /// </summary>
        /// <returns></returns>
        static bool IsVisualStudioDesigner()
        {
            // The check and set are not synchronised; concurrent first calls may each evaluate
            // IsInDesignMode, but all store the same value.
            if (!s_preloadEvaluated)
            {
                s_preloadEvaluated = true;
                s_IsDesigner = ProcessAnalyze.IsInDesignMode;
            }
            return s_IsDesigner;
        }

		/// <summary>
		/// This function registers a single class object in the global class table so that it 
		/// can respond to the CoCreateInstance function. Call CoRegisterClassObject if your 
		/// server might create more than one object of the specified class; it is not required 
		/// if each server can create only one object. In either case, the server must call 
		/// CoResumeClassObjects after all classes have been registered.
		/// </summary>
		/// <param name="rclsid">CLSID to be registered</param>
		/// <param name="pUnk">Pointer to the IUnknown interface of the class object whose availability is being advertised</param>
		/// <param name="dwClsContext">Context in which the executable code for this class is run</param>
		/// <param name="flags">How connections are made to the class object</param>
		/// <param name="lpdwRegister">Token that identifies the class object being registered. The caller uses 
		/// this token later to revoke the class object, and it should not be interpreted any other way</param>
		/// <returns>
		/// The return value is S_OK on success
		/// </returns>
		public static int CoRegisterClassObject(ref Guid rclsid, object pUnk, uint dwClsContext, uint flags, out uint lpdwRegister)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIOle32.CoRegisterClassObject(ref rclsid, pUnk, dwClsContext, flags, out lpdwRegister);

				// The token is zeroed on the unsupported path; 0 is also the S_OK value, so
				// callers cannot detect this failure from the return code.
				default: lpdwRegister = 0; TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return 0;
			}
		}

		/// <summary>
		/// This function resumes all class objects that were registered in the local class object table.
		/// </summary>
		/// <returns>
		/// The return value is S_OK on success
		/// </returns>
		public static int CoResumeClassObjects()
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIOle32.CoResumeClassObjects();

				// As with the other COM wrappers, 0 is returned here, which equals S_OK.
				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return 0;
			}
		}

		/// <summary>
		/// This function removes a class object from the global class table.
		/// </summary>
		/// <param name="dwRegister">Reference token previously returned from CoRegisterClassObject </param>
		/// <returns>
		/// The return value is S_OK on success
		/// </returns>
		public static int CoRevokeClassObject(UInt32 dwRegister)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: return Win32APIOle32.CoRevokeClassObject(dwRegister);

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return 0;
			}
		}

		/// <summary>
		/// This function frees any unused libraries. Unused libraries are identified as those that 
		/// were not locked in a call to GetClassObject and whose timer has expired. A library's 
		/// inactive timer is reset to a constant value every time it is locked or unlocked.
		/// </summary>
		public static void CoFreeUnusedLibraries()
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows: Win32APIOle32.CoFreeUnusedLibraries(); return;

				default: TraceIncompatibility(typeof(NativeOSCalls), MethodInfo.GetCurrentMethod()); return;
			}
		}

		private static Point ToPoint(POINT p)
		{
			return new Point(p.x, p.y);
		}

		private static Rectangle ToRectangle(RECT r)
		{
			// RECT stores edges while Rectangle stores size, so left 10 and right 110 give a width
			// of 100.
			return new Rectangle(r.left, r.top, r.right - r.left, r.bottom - r.top);
		}

		/// <summary>
		/// Show an user dialog for incompatible method call on this os.
		/// </summary>
		/// <param name="classType">The class type.</param>
		/// <param name="methodBase">The method base.</param>
		public static void TraceIncompatibility(Type classType, MethodBase methodBase)
		{
			MessageBox.Show(string.Format("Incompatibile method {0} called inside"
					+ " class {1} for this OS.", methodBase.Name, classType.FullName));
		}

		#endregion Methods
	}
}
