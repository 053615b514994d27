using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native module handle (HINSTANCE); only its address is passed around.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
public struct HINSTANCE__
{
	private long dummy;
}
