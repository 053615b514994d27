using System;

namespace QUARORIO.Shared.Measurement.Events
{
    /// <summary>
    /// EventArgs for the measured Event.
    /// </summary>
    public class CaliWizardMeasuredEventArgs : EventArgs
    {
        private IChart _chart;

        /// <summary>
        /// EventArgs for the measured Event.
        /// </summary>
        /// <param name="chart">The chart that was measured</param>
        public CaliWizardMeasuredEventArgs(IChart chart)
        {
            _chart = chart;
        }

        /// <summary>
        /// The chart that was measured.
        /// </summary>
        public IChart Chart
        {
            get
            {
                return _chart;
            }
        }
    }
}
