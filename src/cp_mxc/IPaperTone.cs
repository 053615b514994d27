/*
 * COM-visible paper-tint control: removes the tint or switches its simulation on or off.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
namespace cp_mxc
{
	[Guid("2BD61B91-EB15-4341-B621-0B79416E1518")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IPaperTone
	{
		void RemovePaperTint();

		/// <summary>
		/// UnmanagedType.U1 marshals the bool as a single byte.
		/// </summary>
		void SetPaperTintSimulation([MarshalAs(UnmanagedType.U1)] bool tintSim);
	}
}
