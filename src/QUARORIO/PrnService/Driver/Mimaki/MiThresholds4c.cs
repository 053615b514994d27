using System.Collections;
using QUARORIO.PrnService.Driver.Common;

namespace QUARORIO.PrnService.Driver.Mimaki
{
    /// <summary>
    /// Four-channel thresholds with each entry set to 1.
    /// </summary>
    class MiThresholds4c : IThreshold
    {
        /// <summary>
        /// Only ints are added, so the typed ToArray cast further down cannot fail.
        /// </summary>
        private ArrayList _thresholds = new ArrayList();

        /// <summary>
        /// Initializes a new instance of the <see cref="MiThresholds4c"/> class.
        /// </summary>
        public MiThresholds4c()
        {
            // One entry per channel. The count has to match the channel count of the raster.
            _thresholds.Add(1);
            _thresholds.Add(1);
            _thresholds.Add(1);
            _thresholds.Add(1);
        }

        /// <summary>
        /// Gets the thresholds.
        /// </summary>
        /// <value>The thresholds.</value>
        public int[] Thresholds
        {
            // Each read builds a new array, so callers can change it without touching this
            // instance.
            get { return (int[])_thresholds.ToArray(typeof(int)); }
        }
    }
}
