namespace QUARORIO.PrnService.Driver.Roland
{
    /// <summary>
    /// Where an extra ink plane (gloss or white) is printed relative to the colour planes. The
    /// values match RlExtraPlaneMode, which the native converter takes.
    /// </summary>
    public enum ExtraPlaneMode
    {
        None = 0,
        BelowRGB = 1,
        AboveCMYK = 2
    }
}
