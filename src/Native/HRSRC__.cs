using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native resource handle (HRSRC); only its address is passed around.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
public struct HRSRC__
{
	private long dummy;
}
