namespace QUARORIO.PrnService.Driver.Roland
{
    /// <summary>
    /// Native counterpart of ExtraPlaneMode, with the same values.
    /// </summary>
    public enum RlExtraPlaneMode
    {
        None = 0,
        BelowRGB = 1,
        AboveCMYK = 2
    }
}
