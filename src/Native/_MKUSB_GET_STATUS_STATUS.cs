using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native Mimaki USB status record; filled and read by native code only.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
public struct _MKUSB_GET_STATUS_STATUS
{
	private long dummy;
}
