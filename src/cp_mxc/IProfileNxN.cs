/*
 * COM-visible profiler: Init takes a file name, then Profile converts raw 16-bit pixel buffers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
namespace cp_mxc
{
	[Guid("0EC4CB7A-C99F-4480-B9FF-45605D64CEAA")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IProfileNxN
	{
		void Init([MarshalAs(UnmanagedType.BStr)] string fName);

		/// <summary>
		/// pInput and pOutput point to unmanaged ushort buffers, whose sizes the pixel counts
		/// describe.
		/// </summary>
		unsafe void Profile(uint pixelInLine, uint inTotalPixels, uint outTotalPixels, ushort* pInput, ushort* pOutput);
	}
}
