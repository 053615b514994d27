using MXEngineMXProfileMixed;

namespace QUARORIO.Evaluation.SpotColor
{
    /// <summary>
    /// Creates the MX engine objects the spot colour evaluation works with.
    /// </summary>
    internal static class Interop
    {
        public static SpotMeasureItem CreateSpotMeasureItem()
        {
            return new SpotMeasureItem();
        }
    }
}
