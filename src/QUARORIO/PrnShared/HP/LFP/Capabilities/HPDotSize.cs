/*
 * Dot size codes with fixed values, not declaration order.
 */
namespace QUARORIO.PrnShared.HP.LFP.Capabilities
{
    public enum HPDotSize
    {
        VSD1 = 0x11,
        VSD5 = 0x15,
        VSD6 = 6,
        VSD7 = 0x17,
        VSD8 = 0x18
    }
}
