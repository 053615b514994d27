/*
 * Managed counterpart of ICalculateLinearisationEx that takes labResult instead of _labResult and
 * carries no COM identity attributes. It adds two statistics calls that hand back Fulcrum arrays.
 * A caller can supply results, recalculate and read statistics without the COM structs.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using QUARORIO.ColorManagement;
using System.Security;
namespace cp_mxc
{
	public interface ICalculateLinearisationManaged
	{
		void CalcNewLin(int nCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] [In] labResult[] pResults);

		void setBaseLin([MarshalAs(UnmanagedType.BStr)] string fName);

		void setRGBLinear();

		void getDeltaE(int nCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] [In] labResult[] pResults, ref double avgdE, ref double maxdE);

		void CalcLinForInk(int inkType, int nCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] [In] labResult[] pResults);

		void getDeltaL(int inkType, int nCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] [In] labResult[] pResults, ref double avgdL, ref double maxdL);

		void setWhiteLinear();

		/// <summary>
		/// statistic is passed by ref, so an implementation can replace the caller's array, not
		/// just fill it.
		/// </summary>
		void getLinStatistic(int nCount, labResult[] pResults, ref Fulcrum[] statistic);

		void getPrelinPartStatistic(int inkType, int nCount, labResult[] pResults, ref Fulcrum[] statistic);
	}
}
