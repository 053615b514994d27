namespace QUARORIO.BasicTypes.Types
{
    /// <summary>
    /// Unit of an area (paper used, printed area). sqrm, Sqm and AREAUNIT_SQRM are names other
    /// parts give the square metre.
    /// </summary>
    public enum AreaUnit
    {
        MeterSq,
        FeetSq,
    }
}
