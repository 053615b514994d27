using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native COM type information interface; only its address is passed around.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ITypeInfo
{
	private long dummy;
}
