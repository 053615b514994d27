using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.Types
{
		/// <summary>
		/// Native C++ class reached only through pointers; one pointer-sized slot, contents stay opaque.
		/// </summary>
		[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
		public struct Observer
		{
			private long dummy;
		}
}
