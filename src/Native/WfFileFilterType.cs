using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native file filter type; only its address is passed around.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
public struct WfFileFilterType
{
	private long dummy;
}
