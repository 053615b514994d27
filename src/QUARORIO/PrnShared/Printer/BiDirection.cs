/*
 * Bidirectional print setting whose members are labeled Unidir for 0 and Bidir for 1.
 */
using QUARORIO.Tools.Attributes;

namespace QUARORIO.PrnShared.Printer
{
    public enum BiDirection
    {
        /// <summary>
        /// Unidir
        /// </summary>
        [QUARORIOLabel("Unidir")]
        OFF = 0,

        /// <summary>
        /// Bidir
        /// </summary>
        [QUARORIOLabel("Bidir")]
        ON = 1
    }
}
