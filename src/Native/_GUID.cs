using System.Runtime.InteropServices;

/// <summary>
/// A Windows GUID as native code lays it out (16 bytes).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
public struct _GUID
{
	public uint Data1;
	public ushort Data2;
	public ushort Data3;
	public ulong Data4;
}
