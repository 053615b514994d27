using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL
{
		/// <summary>
		/// Native C++ class reached only through pointers; 40 bytes, contents stay opaque.
		/// </summary>
		[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 40)]
		public struct CComCriticalSection
		{
			private long dummy;
		}
}
