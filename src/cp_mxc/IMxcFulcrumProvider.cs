/*
 * COM-visible fulcrum source: InitProfile takes a profile path, GetFulcrumCount gives how many
 * fulcrums exist, and GetFulcrumAtIndex reads them out.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
namespace cp_mxc
{
	[Guid("CC439308-5FFE-4361-BA97-685A851C4BA4")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IMxcFulcrumProvider
	{
		void InitProfile([MarshalAs(UnmanagedType.BStr)] string profilePath);

		int GetFulcrumCount();

		/// <summary>
		/// Writes C, M, Y and L, a, b through six caller-supplied pointers.
		/// </summary>
		unsafe void GetFulcrumAtIndex(int index, double* C, double* M, double* Y, double* L, double* a, double* b);
	}
}
