/*
 * Keeps the page, progress and optional message set at construction in private fields and exposes
 * them only through getters, so the values never change afterwards.
 */
using System;

namespace QUARORIO.Shared.Measurement.Events
{
    /// <summary>
    /// EventArgs for the OnPrinting event of a measure step: the page being printed and the progress.
    /// </summary>
    public class MeasureStepPrintingEventArgs : EventArgs
    {
        private IChartPage _chartPage;
        private int _progress;
        private string _message;

        /// <summary>
        /// Passes a null message to the full constructor, so handlers reading Message must allow
        /// for null.
        /// </summary>
        public MeasureStepPrintingEventArgs(IChartPage chartPage, int progress)
            : this(chartPage, progress, null)
        {
        }

        public MeasureStepPrintingEventArgs(IChartPage chartPage, int progress, string message)
        {
            _chartPage = chartPage;
            _progress = progress;
            _message = message;
        }

        public IChartPage ChartPage
        {
            get { return _chartPage; }
        }

        public int Progress
        {
            get { return _progress; }
        }

        /// <summary>
        /// Null unless a message was passed to the three-argument constructor.
        /// </summary>
        public string Message
        {
            get { return _message; }
        }
    }
}
