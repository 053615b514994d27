/*
 * Dot sizes that an EpPrintMode reads from its DotSize element.
 */
namespace QUARORIO.PrnShared.Epson.SCPx500.Capabilities
{
    public enum EpDotSize
    {
        VSD1 = 0x11,
        VSD5 = 0x15,
        VSD6 = 0x16,
        VSD7 = 0x17,
        VSD8 = 0x18
    }
}
