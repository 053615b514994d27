using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native file parameter record; only its address is passed around.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CFileParamData
{
	private long dummy;
}
