using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.ColorEvaluation;

namespace QUARORIO.CP.Controller.SpotColorIteration.Helper
{
    /// <summary>
    /// A spot colour of a measured image in one iteration and its measurement result.
    /// </summary>
    public class SpotColorMeasurementItem
    {
        public SpotColorMeasurementItem(IColorDefinitionAdmin spotColor)
        {
            SpotColor = spotColor;
        }

        public IColorDefinitionAdmin SpotColor { get; private set; }

        public string SpotColorName
        {
            get { return SpotColor.ColorName; }
        }

        public string SpotColorSet
        {
            get { return SpotColor.SpotColorDbSetName; }
        }

        public string SpotColorDB
        {
            get { return SpotColor.SpotColorDbPath; }
        }

        /// <summary>
        /// The measured result; null until a result was matched to this colour.
        /// </summary>
        public SpotColorEntry SpotColorResultEntry { get; set; }

        /// <summary>
        /// The largest delta E of the result; negative while there is no result.
        /// </summary>
        public double MaxDeltaE
        {
            get { return SpotColorResultEntry == null ? -1.0 : SpotColorResultEntry.MaxDeltaE; }
        }

        public bool IsFinished { get; set; }

        public bool IsInTolerance { get; set; }
    }
}
