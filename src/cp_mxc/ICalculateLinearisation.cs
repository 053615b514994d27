/*
 * COM-visible linearisation contract that builds a new linearisation from measured Lab results,
 * sets a base file or an RGB-linear state, and reports average and maximum delta E.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
namespace cp_mxc
{
	[Guid("78058887-0511-4231-8F07-14F186004C41")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ICalculateLinearisation
	{
		/// <summary>
		/// nCount, at parameter index 0, tells the marshaller how many results pResults holds.
		/// </summary>
		void CalcNewLin(int nCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] [In] _labResult[] pResults);

		void setBaseLin([MarshalAs(UnmanagedType.BStr)] string fName);

		void setRGBLinear();

		void getDeltaE(int nCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] [In] _labResult[] pResults, ref double avgdE, ref double maxdE);
	}
}
