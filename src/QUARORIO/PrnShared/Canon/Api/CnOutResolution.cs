/*
 * Output resolution choices stored as ushort values 0 to 2, each shown through its dpi label.
 */
using QUARORIO.Tools.Attributes;

namespace QUARORIO.PrnShared.Canon.Api
{
    /// <summary>
    /// Output resolution
    /// </summary>
    public enum CnOutResolution : ushort
    {
        [QUARORIOLabel("1200 x 1200 dpi")]
        OutRes150ppi = 0,
        [QUARORIOLabel("2400 x 1200 dpi")]
        OutRes300ppi = 1,
        [QUARORIOLabel("2400 x 2400 dpi")]
        OutRes600ppi = 2
    }
}
