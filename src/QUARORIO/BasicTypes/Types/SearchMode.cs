namespace QUARORIO.BasicTypes.Types
{
    /// <summary>
    /// How screens (halftone dots) are searched for in an image.
    /// </summary>
    public enum SearchMode
    {
        Undefined,
        Manual,
        Adaptive,
        Threshold,
        None,
        DotShapeOnly,
        Initial,
        ColorProperties,
        HighSpeed,
        HighQuality,
        Standard,
        searchingUnknown,
        USM,
        JDFCalculated,
        Automatic,
        ChannelMapping,
        TakeFromSSR,
        SearchNone,
        SearchInHalftoneCell
    }
}
