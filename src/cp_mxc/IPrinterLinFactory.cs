/*
 * ComImport interface for a COM factory that returns an IPrinterLinearisation for a channel-map
 * string through an out parameter.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
namespace cp_mxc
{
	[Guid("3FDEB02C-8F2C-4e0d-81AA-684E3E9F351A")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComImport]
	internal interface IPrinterLinFactory
	{
		void GetLinearisationInterface([MarshalAs(UnmanagedType.BStr)] string channelMap, out IPrinterLinearisation linInterface);
	}
}
