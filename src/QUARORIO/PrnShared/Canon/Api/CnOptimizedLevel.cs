using QUARORIO.Tools.Attributes;

namespace QUARORIO.PrnShared.Canon.Api
{
    /// <summary>
    /// Optimized level of the print mode
    /// </summary>
    public enum CnOptimizedLevel : ushort
    {
        /// <summary>
        /// Labels do not match member names: Image shows as Production and Linedrawing as Proof.
        /// </summary>
        [QUARORIOLabel("Office")]
        Office = 1,
        [QUARORIOLabel("Production")]
        Image = 2,
        [QUARORIOLabel("Proof")]
        Linedrawing = 3,
        /// <summary>
        /// Has no label attribute, so no display text is given here.
        /// </summary>
        Other = 4
    }
}
