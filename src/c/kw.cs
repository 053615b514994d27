using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace c
{
	/// <summary>
	/// Native fixed-size character buffer; only its address is handed to the copy routines.
	/// </summary>
	[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
	public struct kw
	{
		private long dummy;
	}
}
