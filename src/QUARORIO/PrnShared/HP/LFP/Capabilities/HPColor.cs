/*
 * Color output choices, numbered 0 to 2 in declaration order.
 */
namespace QUARORIO.PrnShared.HP.LFP.Capabilities
{
    public enum HPColor
    {
        COLOR,
        GRAYSCALE,
        BLACKANDWHITE
    }
}
