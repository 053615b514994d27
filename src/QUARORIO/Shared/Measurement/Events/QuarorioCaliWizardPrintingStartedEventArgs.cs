using System;

namespace QUARORIO.Shared.Measurement.Events
{
    /// <summary>
    /// Summary description for QuarorioCaliWizardPrintingStartedEventArgs.
    /// </summary>
    public class QuarorioCaliWizardPrintingStartedEventArgs : EventArgs
    {
        private IChartPage _chartPage;

        /// <summary>
        /// Create the object
        /// </summary>
        /// <param name="chartPage">chart which shouls be printed</param>
        public QuarorioCaliWizardPrintingStartedEventArgs(IChartPage chartPage)
        {
            _chartPage = chartPage;
        }

        /// <summary>
        /// Chart
        /// </summary>
        public IChartPage ChartPage
        {
            get
            {
                return _chartPage;
            }
        }
    }
}
