using System.Runtime.InteropServices;

/// <summary>
/// The C runtime's stat record; the same 48 bytes as _stat64i32, which fills it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 48)]
public struct stat
{
	private long dummy;
}
