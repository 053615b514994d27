/*
 * COM-visible calibration contract that loads and saves a file by name, takes measured Lab results
 * and recalculates from them, then reports average and maximum delta E for colour and black.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
namespace cp_mxc
{
	[Guid("63459822-7A8D-43a3-BC87-F8D9B2B6909A")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ICalculateCalibration
	{
		void Open([MarshalAs(UnmanagedType.BStr)] string fName);

		void SaveAs([MarshalAs(UnmanagedType.BStr)] string fName);

		/// <summary>
		/// SizeParamIndex = 0 makes nCount the number of _labResult elements marshalled from
		/// pResults.
		/// </summary>
		void SetCurrentValues(int nCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] _labResult[] pResults);

		void CalcFromCurrentValues();

		void GetDeltaE(ref double aveColor, ref double maxColor, ref double aveBlack, ref double maxBlack);
	}
}
