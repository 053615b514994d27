using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native service object; only its address is passed around.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
public struct InternalService
{
	private long dummy;
}
