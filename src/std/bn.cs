using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
		/// <summary>
		/// Native C++ class reached only through pointers; one pointer-sized slot, contents stay opaque.
		/// </summary>
		[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
		public struct bn
		{
			private long dummy;
		}
}
