namespace Interop.HFToolsLib
{
    /// <summary>
    /// SIMD instruction levels of the CPU, lowest first.
    /// </summary>
    public enum eSimdLevel
    {
        EXSIMD_LEVEL_NONE,
        EXSIMD_LEVEL_MMX,
        EXSIMD_LEVEL_SSE,
        EXSIMD_LEVEL_SSE2,
        EXSIMD_LEVEL_64,
        EXSIMD_LEVEL_SSE3,
        EXSIMD_LEVEL_SSSE3,
        EXSIMD_LEVEL_SSE41,
        EXSIMD_LEVEL_SSE42,
    }
}
