using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Native file filter entry (40 bytes); only its address is passed around. Nested here so that it does not hide the managed type of the same name elsewhere.
	/// </summary>
	[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 40)]
	internal struct FileFilterElement
	{
		private long dummy;
	}
}
