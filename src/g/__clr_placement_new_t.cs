using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace g
{
	/// <summary>
	/// Tag type that selects the placement form of delete.
	/// </summary>
	[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
	public struct __clr_placement_new_t
	{
		private long dummy;
	}
}
