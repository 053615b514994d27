/*
 * Short display labels for the Mimaki color modes, with the same members in the same order as
 * MiColorModeEnum, so casting by value pairs each mode with its label.
 */
using QUARORIO.Tools.Attributes;

namespace QUARORIO.PrnShared.Mimaki
{
    public enum MiColorModeShortDescEnum
    {
        [QUARORIOLabel ("CMYKLcLm") ]
        CMYKLcLm,
        [QUARORIOLabel("CMYKLcLm|W") ]
        CMYKLcLmW,
        [QUARORIOLabel("CMYKLcLm|Cl")]
        CMYKLcLmCl,
        [QUARORIOLabel("Clear Only")]
        Cl,
        [QUARORIOLabel("White Only") ]
        W,
        [QUARORIOLabel("CMYKLcLm Reverse")]
        CMYKLcLmReverse,
        [QUARORIOLabel("W|CMYKLcLm") ]
        WCMYKLcLm,
        [QUARORIOLabel("White Reverse")]
        WReverse,
        [QUARORIOLabel("UV Curing Only")]
        UV
    }
}
