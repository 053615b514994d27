using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Windows critical section (40 bytes); only its address is passed around.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 40)]
public struct _RTL_CRITICAL_SECTION
{
	private long dummy;
}
