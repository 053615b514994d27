/*
 * Mirrors the native C++ bad_alloc exception type as an opaque 24-byte value.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace std
{
		[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 24)]
		internal struct bad_alloc
		{
			private long dummy;
		}
}
