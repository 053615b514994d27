using System;

namespace QUARORIO.Shared.Measurement.Events
{
    /// <summary>
    /// Summary description for CaliWizardMeasuringEventArgs.
    /// </summary>
    public class CaliWizardMeasuringEventArgs : EventArgs
    {
        private IChartPage _chartPage;
        private int _progress;

        /// <summary>
        /// Raised while one page is being measured; progress is stored unchecked.
        /// </summary>
        public CaliWizardMeasuringEventArgs(IChartPage chartPage, int progress)
        {
            _chartPage = chartPage;
            _progress = progress;
        }

        /// <summary>
        /// Gets the ChartPage
        /// </summary>
        public IChartPage ChartPage
        {
            get
            {
                return _chartPage;
            }
        }

        /// <summary>
        /// Gets the progress
        /// </summary>
        public int Progress
        {
            get
            {
                return _progress;
            }
        }
    }
}
