using System;

namespace QUARORIO.Win32
{
	/// <summary>
	/// Flags of SetWindowPos.
	/// </summary>
	[Flags]
	public enum SetWindowPosFlags : uint
	{
		SWP_NOSIZE = 0x0001,
		SWP_NOMOVE = 0x0002,
		SWP_NOACTIVATE = 0x0010,
		SWP_HIDEWINDOW = 0x0080,
		SWP_NOOWNERZORDER = 0x0200,
		SWP_DEFERERASE = 0x2000,
		SWP_ASYNCWINDOWPOS = 0x4000
	}

	/// <summary>
	/// Access rights of OpenProcess.
	/// </summary>
	[Flags]
	public enum ProcessAccessFlags : uint
	{
		QueryInformation = 0x0400,
		PROCESS_QUERY_LIMITED_INFORMATION = 0x1000
	}

	public enum ResourceScope : uint
	{
		RESOURCE_CONNECTED = 0x00000001,
		RESOURCE_GLOBALNET = 0x00000002,
		RESOURCE_CONTEXT = 0x00000005
	}

	public enum ResourceType : uint
	{
		RESOURCETYPE_ANY = 0x00000000,
		RESOURCETYPE_DISK = 0x00000001
	}

	public enum ResourceDisplayType : uint
	{
		RESOURCEDISPLAYTYPE_DOMAIN = 0x00000001,
		RESOURCEDISPLAYTYPE_SERVER = 0x00000002,
		RESOURCEDISPLAYTYPE_SHARE = 0x00000003,
		RESOURCEDISPLAYTYPE_NETWORK = 0x00000006,
		RESOURCEDISPLAYTYPE_ROOT = 0x00000007
	}

	public enum ResourceUsage : uint
	{
		RESOURCEUSAGE_ALL = 0x00000013
	}

	/// <summary>
	/// Flags of WNetAddConnection3.
	/// </summary>
	[Flags]
	public enum ConnectionType : uint
	{
		CONNECT_INTERACTIVE = 0x00000008
	}

	/// <summary>
	/// Levels of WNetGetUniversalName.
	/// </summary>
	public enum InfoLevel : uint
	{
		UNIVERSAL_NAME_INFO_LEVEL = 0x00000001
	}

	/// <summary>
	/// Results of the WNet functions.
	/// </summary>
	public enum ErrorCodes : uint
	{
		NO_ERROR = 0,
		ACCESS_DENIED = 5,
		ERROR_NOT_SUPPORTED = 50,
		ERROR_NO_MORE_ITEMS = 259,
		ERROR_EXTENDED_ERROR = 1208
	}

	/// <summary>
	/// Virtual-key codes of the mouse buttons (GetKeyState).
	/// </summary>
	public enum VirtualKeys
	{
		VK_LBUTTON = 0x01,
		VK_RBUTTON = 0x02,
		VK_MBUTTON = 0x04
	}
}
