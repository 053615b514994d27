using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace a
{
		/// <summary>
		/// Native C++ class reached only through pointers; 4096 bytes, contents stay opaque.
		/// </summary>
		[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4096)]
		public struct hf
		{
			private long dummy;
		}
}
