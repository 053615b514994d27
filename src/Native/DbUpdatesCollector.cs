using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native COM object collecting database updates; only its address is passed around.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
public struct DbUpdatesCollector
{
	private long dummy;
}
