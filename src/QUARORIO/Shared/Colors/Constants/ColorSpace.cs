namespace QUARORIO.Shared.Colors.Constants
{
    /// <summary>
    /// enum containing color space names
    /// </summary>
    public enum ColorSpace
    {
        /// <summary>
        /// CMYK has channel labels but no member in this enum.
        /// </summary>
        CIELab,
        CIELCh,
        CIELuv,
        CIEXYZ,
        CIExyY,
        Density,
        Spectrum
    }
}
