using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace QUARORIO.Win32
{
	/// <summary>
	/// Win32 POINT.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct POINT
	{
		public int x;
		public int y;
	}

	/// <summary>
	/// Win32 RECT: the edges of a rectangle.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct RECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;

		public RECT(Rectangle rectangle)
		{
			left = rectangle.Left;
			top = rectangle.Top;
			right = rectangle.Right;
			bottom = rectangle.Bottom;
		}

		/// <summary>
		/// the width; setting it moves the right edge
		/// </summary>
		public int Width
		{
			get { return right - left; }
			set { right = left + value; }
		}

		/// <summary>
		/// the height; setting it moves the bottom edge
		/// </summary>
		public int Height
		{
			get { return bottom - top; }
			set { bottom = top + value; }
		}
	}

	/// <summary>
	/// Win32 WINDOWPLACEMENT: show state and positions of a window.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct WINDOWPLACEMENT
	{
		public int length;
		public int flags;
		public int showCmd;
		public POINT minPosition;
		public POINT maxPosition;
		public RECT normalPosition;
	}

	/// <summary>
	/// Win32 WINDOWINFO.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct WINDOWINFO
	{
		public uint cbSize;
		public RECT rcWindow;
		public RECT rcClient;
		public uint dwStyle;
		public uint dwExStyle;
		public uint dwWindowStatus;
		public uint cxWindowBorders;
		public uint cyWindowBorders;
		public ushort atomWindowType;
		public ushort wCreatorVersion;
	}

	/// <summary>
	/// Win32 MINMAXINFO (WM_GETMINMAXINFO).
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct MINMAXINFO
	{
		public POINT ptReserved;
		public POINT ptMaxSize;
		public POINT ptMaxPosition;
		public POINT ptMinTrackSize;
		public POINT ptMaxTrackSize;
	}

	/// <summary>
	/// Win32 WINDOWPOS (WM_WINDOWPOSCHANGING).
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct WINDOWPOS
	{
		public IntPtr hwnd;
		public IntPtr hwndInsertAfter;
		public int x;
		public int y;
		public int cx;
		public int cy;
		public SetWindowPosFlags flags;
	}

	/// <summary>
	/// Win32 NMHDR, the head of a WM_NOTIFY message.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct NMHDR
	{
		public IntPtr hwndFrom;
		public UIntPtr idFrom;
		public uint code;
	}

	/// <summary>
	/// Win32 OFNOTIFY, the WM_NOTIFY message of the common file dialog.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	public struct OFNOTIFY
	{
		public NMHDR hdr;
		public IntPtr lpOFN;
		public IntPtr pszFile;
	}

	/// <summary>
	/// Win32 NETRESOURCE, a resource of the network.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	public class NETRESOURCE
	{
		public ResourceScope dwScope;
		public ResourceType dwType;
		public ResourceDisplayType dwDisplayType;
		public ResourceUsage dwUsage;
		public string lpLocalName;
		public string lpRemoteName;
		public string lpComment;
		public string lpProvider;
	}

	/// <summary>
	/// Win32 UNIVERSAL_NAME_INFO (WNetGetUniversalName).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	public class UNIVERSAL_NAME_INFO
	{
		public string lpUniversalName;
	}
}
