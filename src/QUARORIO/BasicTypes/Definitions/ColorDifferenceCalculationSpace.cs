namespace QUARORIO.BasicTypes.Definitions
{
    /// <summary>
    /// Colour space in which a colour difference is computed.
    /// </summary>
    public enum ColorDifferenceCalculationSpace
    {
        Lab,
        CIEDE2000,
        CIELab1976,
        DeltaE00,
        CIE_LAB
    }
}
