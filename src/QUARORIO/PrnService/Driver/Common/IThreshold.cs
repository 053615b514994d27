namespace QUARORIO.PrnService.Driver.Common
{
    /// <summary>
    /// Dot-proof threshold steps, one value per ink.
    /// </summary>
    public interface IThreshold
    {
        int[] Thresholds { get; }
    }
}
