using QUARORIO.CPInterop;

namespace quarorio
{
    /// <summary>
    /// Implements IInteropCpuCapabilities interface
    /// </summary>
    public class CpuCapabilities : IInteropCpuCapabilities
    {
        #region Public statics

        /// <summary>
        /// Gets the SIMD level supported by the CPU.
        /// </summary>
        /// <value>
        /// The SIMD level supported by the CPU.
        /// </value>
        public static SimdLevel StaticSimdSupportLevel
        {
            // Creates a new COM object on every read, so callers that test the level repeatedly
            // should cache the result.
            get
            {
                var cpuCapabilities = new Interop.HFToolsLib.CpuCapabilitiesClass();
                Interop.HFToolsLib.eSimdLevel s;
                cpuCapabilities.GetSimdLevel(out s);

                return Transform(s);
            }
        }

        /// <summary>
        /// Determines whether the specified level is optimal.
        /// </summary>
        /// <param name="s"> The SIMD level </param>
        /// <returns><see langword="true"/> if the specified level is optimal; otherwise, <see langword="false"/>.</returns>
        public static bool StaticIsSimdLevelOptimal(SimdLevel s)
        {
            // Relies on the enum ordering placing SSSE3 above SSE3 and SSE2; reordering SimdLevel
            // members would change which CPUs count as optimal.
            return s >= SimdLevel.Ssse3;
        }

        /// <summary>
        /// Determines whether the specified level is acceptable.
        /// </summary>
        /// <param name="s"> The SIMD level </param>
        /// <returns><see langword="true"/> if the specified level is acceptable; otherwise, <see langword="false"/>.</returns>
        public static bool StaticIsSimdLevelAcceptable(SimdLevel s)
        {
            // Acceptable is a lower bar than optimal: any level from SSE2 upward passes, so SSE3
            // is acceptable but not optimal.
            return s >= SimdLevel.Sse2;
        }

        #endregion

        #region Private statics

        /// <summary>
        /// Maps the COM enum onto the interop enum member by member so the two can differ in
        /// numeric values.
        /// </summary>
        private static SimdLevel Transform(Interop.HFToolsLib.eSimdLevel level)
        {
            switch (level)
            {
                case Interop.HFToolsLib.eSimdLevel.EXSIMD_LEVEL_64: // 64-bit intrinsics
                    return SimdLevel.Sse2;
                case Interop.HFToolsLib.eSimdLevel.EXSIMD_LEVEL_MMX: // MMX level, 8 MMX registers are supported
                    return SimdLevel.Mmx;
                case Interop.HFToolsLib.eSimdLevel.EXSIMD_LEVEL_NONE: // SIMD not supported
                    return SimdLevel.None;
                case Interop.HFToolsLib.eSimdLevel.EXSIMD_LEVEL_SSE:  // SIMD level, 8 SSE/64-bit MMX registers are supported
                    return SimdLevel.Sse;
                case Interop.HFToolsLib.eSimdLevel.EXSIMD_LEVEL_SSE2: // SSE2 level supported
                    return SimdLevel.Sse2;
                case Interop.HFToolsLib.eSimdLevel.EXSIMD_LEVEL_SSE3: // SSE3 level supported
                    return SimdLevel.Sse3;
                case Interop.HFToolsLib.eSimdLevel.EXSIMD_LEVEL_SSE41:// SSE4.1 level supported
                    return SimdLevel.Sse41;
                case Interop.HFToolsLib.eSimdLevel.EXSIMD_LEVEL_SSE42:// SSE4.2 level supported
                    return SimdLevel.Sse42;
                case Interop.HFToolsLib.eSimdLevel.EXSIMD_LEVEL_SSSE3:// SSSE3 level supported
                    return SimdLevel.Ssse3;
                // A level added to the COM enum without a case here makes StaticSimdSupportLevel
                // throw instead of reporting a lower level.
                default:
                    throw new System.ArgumentException("Unknown SimdLevel");
            }
        }
        #endregion

        #region IInteropCpuCapabilities Members
        /// <summary>
        /// Explicit implementation, so callers reach it only through IInteropCpuCapabilities; the
        /// static property serves direct callers.
        /// </summary>
        SimdLevel IInteropCpuCapabilities.SimdSupportLevel
        {
            get { return StaticSimdSupportLevel; }
        }

        /// <summary>
        /// Determines whether the specified level is optimal.
        /// </summary>
        /// <param name="s"> The SIMD level </param>
        /// <returns><see langword="true"/> if the specified level is optimal; otherwise, <see langword="false"/>.</returns>
        public bool IsSimdLevelOptimal(SimdLevel s)
        {
            return StaticIsSimdLevelOptimal(s);
        }

        /// <summary>
        /// Determines whether the specified level is acceptable.
        /// </summary>
        /// <param name="s"> The SIMD level </param>
        /// <returns><see langword="true"/> if the specified level is acceptable; otherwise, <see langword="false"/>.</returns>
        public bool IsSimdLevelAcceptable(SimdLevel s)
        {
            return StaticIsSimdLevelAcceptable(s);
        }

        #endregion
    }
}
