namespace QUARORIO.CP.Revulytics
{
    /// <summary>
    /// No explicit values: Feature is 0 and the default group.
    /// </summary>
    public enum EventGroup
    {
        Feature,
        UIFlow_MJM,
        Performance,
        Status,
        Hardware
    }
}
