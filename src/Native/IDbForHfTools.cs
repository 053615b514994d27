using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Native COM interface; only its address is passed around. Nested here so that it does not hide the managed type of the same name elsewhere.
	/// </summary>
	[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct IDbForHfTools
	{
		private long dummy;
	}
}
