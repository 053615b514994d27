using System.Runtime.InteropServices;

/// <summary>
/// File status as the C runtime's _stat64i32 fills it: 32-bit size, 64-bit times (48 bytes).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 48)]
public struct _stat64i32
{
	public uint st_dev;
	public ushort st_ino;
	public ushort st_mode;
	public short st_nlink;
	public short st_uid;
	public short st_gid;
	public uint st_rdev;
	public int st_size;
	public long st_atime;
	public long st_mtime;
	public long st_ctime;
}
