/*
 * Holds one spot measurement as an integer index and an x/y offset.
 */
namespace QUARORIO.Caching.Interfaces
{
    public interface ISpotMeasure
    {
        int Index { get; set; }
        double OffsetX { get; set; }
        double OffsetY { get; set; }
    }
}
