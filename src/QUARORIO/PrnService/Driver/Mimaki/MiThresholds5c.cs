using System.Collections;
using QUARORIO.PrnService.Driver.Common;

namespace QUARORIO.PrnService.Driver.Mimaki
{
    /// <summary>
    /// Five-channel variant of the thresholds, again with each entry set to 1.
    /// </summary>
    class MiThresholds5c : IThreshold
    {
        /// <summary>
        /// Holds only boxed ints, which the int[] conversion in the getter depends on.
        /// </summary>
        private ArrayList _thresholds = new ArrayList();

        /// <summary>
        /// Initializes a new instance of the <see cref="MiThresholds5c"/> class.
        /// </summary>
        public MiThresholds5c()
        {
            // One entry per channel, five in all. Adding or removing lines changes the channel
            // count.
            _thresholds.Add(1);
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
            // Builds a new copy on every call.
            get { return (int[])_thresholds.ToArray(typeof(int)); }
        }
    }
}
