/*
 * Extends ICalculateLinearisation with per-ink work: a linearisation and delta L report for one
 * ink type, plus a white-linear setting.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
namespace cp_mxc
{
	[Guid("086CE7E1-AA0C-40ea-B8AF-0A0ACFA51B34")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ICalculateLinearisationEx : ICalculateLinearisation
	{
		/// <summary>
		/// SizeParamIndex is 1 here because inkType comes first, so nCount sits second.
		/// </summary>
		void CalcLinForInk(int inkType, int nCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] [In] _labResult[] pResults);

		void getDeltaL(int inkType, int nCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] [In] _labResult[] pResults, ref double avgdL, ref double maxdL);

		void setWhiteLinear();
	}
}
