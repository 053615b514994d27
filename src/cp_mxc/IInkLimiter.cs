/*
 * COM-visible ink-limit query that reports whether a limit is used and its value, whether
 * optimized limiting applies, and a TAC with weights.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
namespace cp_mxc
{
	[Guid("E12285A2-E604-4c38-BA7D-D52AAF1F2DA7")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IInkLimiter
	{
		void GetInkLimit([MarshalAs(UnmanagedType.Bool)] ref bool useInkLimit, ref double inkLimit);

		void UseOptimizedInkLimiting([MarshalAs(UnmanagedType.Bool)] ref bool useOptimized);

		/// <summary>
		/// weightCount, at index 0, sizes pWeights, which is passed by ref and both in and out, so
		/// it can be read and rewritten.
		/// </summary>
		void GetInkLimiterTacAndWeights(int weightCount, ref double tac, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] [In] [Out] ref double[] pWeights);
	}
}
