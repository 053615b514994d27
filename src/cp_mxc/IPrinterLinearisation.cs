/*
 * ComImport contract for a printer linearisation that can be switched on or off, reports its
 * channel count, and evaluates every channel at one input value.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
namespace cp_mxc
{
	[Guid("0BA8156F-3DF6-49c6-BAE0-0B3DFA97A2A9")]
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IPrinterLinearisation
	{
		void TurnLinearisationOnOff([In] [MarshalAs(UnmanagedType.Bool)] bool on);

		void GetNoOfChannels(out int noOfChannels);

		/// <summary>
		/// The caller allocates results with noOfChannels elements, usually taken from
		/// GetNoOfChannels, and the callee fills them in place.
		/// </summary>
		void GetLinearisationValue([In] int noOfChannels, [In] double x, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] [In] [Out] double[] results);
	}
}
