/*
 * Event data for printing progress: the chart page, an integer progress value and an optional
 * message. The two constructors differ only in the message. The two-argument one leaves Message
 * null, so handlers must not assume text is present. Values are stored as given, with no range
 * check on progress, and stay read-only after construction.
 */
using System;

namespace QUARORIO.Shared.Measurement.Events
{
    /// <summary>
    /// EventArgs für den CaliWizardPrinting-Event.
    /// </summary>
    public class CaliWizardPrintingEventArgs : EventArgs
    {
        private IChartPage _chartPage;
        private int _progress;
        private string _message;

        public CaliWizardPrintingEventArgs(IChartPage chartPage, int progress)
        {
            _chartPage = chartPage;
            _progress = progress;
        }

        public CaliWizardPrintingEventArgs(IChartPage chartPage, int progress, string message)
        {
            _chartPage = chartPage;
            _progress = progress;
            _message = message;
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

        public string Message
        {
            get
            {
                return _message;
            }
        }
    }
}
