using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native image-writer interface; managed code only handles it through pointers.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
public struct IWrite
{
	private long dummy;
}
