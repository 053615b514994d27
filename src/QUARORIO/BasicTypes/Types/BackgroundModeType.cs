/*
 * Names background and white-print modes. The values are implicit, so NONE is 0 and is the
 * default, and None, which differs only by case, is a separate member with value 5.
 */
namespace QUARORIO.BasicTypes.Types
{
    /// <summary>
    /// How the background (white, undercoat) of an image is printed.
    /// </summary>
    public enum BackgroundModeType
    {
        NONE,
        UsePublicWhiteChannels,
        PrintUndercoatWithNonWhite,
        BACKGROUND_ONLY,
        BACKGROUND_KEEP_WHITE,
        None,
        FollowImage,
        FrameImage,
        ColoredClear,
        HideChannels,
        PrintUndercoatWithWhiteOnly,
        SAME_AS_SOURCE,
        Undefined,
        Color,
        AutoGenerate,
        Printable,
        Ink,
        PrintAllway,
        Spot,
        SpecialInkSpot,
        PrintChannel,
        CalculateWhiteOrFirstChannel
    }
}
