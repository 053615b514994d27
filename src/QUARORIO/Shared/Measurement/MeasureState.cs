namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// Values are explicit and not contiguous (0, 3, 4, 10, 20, 21, 30-32), so never derive a value from a
    /// member's position.
    /// </summary>
    public enum ProfileType
    {
        /// <summary>Not identifiable yet or depending on actual use!</summary>
        UnknownProfile = 0,
        Mx3Profile = 3,
        Mx4Profile = 4,
        MxcProfile = 10,
        CMYK = 20,
        RGB = 21,
        Display = 30,
        DisplayMultiple = 31,
        DisplayAccuracy = 32,
    }
    /// <summary>
    /// Values are implicit, 0 to 10, in the order declared.
    /// </summary>
    public enum PreLinState
    {
        NotStarted = 0,
        //Not created...
        InProgress,
        //Running...
        InError,
        //Last step was in error
        Finished,
        //Finnished...
        ThresholdsNotReached,
        //Thresholds not reached
        Max,
        //Maximum number of iterations reached
        TargetDEReached,
        TargetKReached,
        ReleaseInstrumentError,
        NonLinearizable,
        NotApply,
    }
}
