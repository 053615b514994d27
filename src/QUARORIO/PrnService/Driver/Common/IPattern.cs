namespace QUARORIO.PrnService.Driver.Common
{
    /// <summary>
    /// Dot-proof pattern of a print mode.
    /// </summary>
    public interface IPattern
    {
        int NumInks { get; }

        IThreshold Steps { get; }

        DotProofPatternHolder PatternHolder { get; }
    }
}
