using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native Epson accelerator record; filled and read by native code only, managed code holds pointers.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
public struct _ACCEL_JobStatusStruct
{
	private long dummy;
}
