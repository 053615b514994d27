using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native COM string wrapper (_bstr_t); holds one pointer to its shared string data.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
public struct _bstr_t
{
	private long dummy;
}
