using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native COM interface; only its address is passed around.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
public struct IDbForZReport
{
	private long dummy;
}
