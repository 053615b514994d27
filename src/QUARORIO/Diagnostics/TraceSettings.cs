using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QUARORIO.Diagnostics
{
		/// <summary>
		/// Native C++ class reached only through pointers; 72 bytes, contents stay opaque.
		/// </summary>
		[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 72)]
		public struct TraceSettings
		{
			private long dummy;
		}
}
