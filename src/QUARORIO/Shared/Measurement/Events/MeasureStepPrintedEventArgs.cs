/*
 * Carries the result of printing a measure step to the OnPrinted handlers: the chart page printed,
 * whether it was cancelled, whether it succeeded, a message and the print job's id. All values are
 * set once in the constructor and only read afterwards.
 */
using System;

namespace QUARORIO.Shared.Measurement.Events
{
    /// <summary>
    /// EventArgs for the OnPrinted event of a measure step: the printed page, the outcome and the print job.
    /// </summary>
    public class MeasureStepPrintedEventArgs : EventArgs
    {
        private IChartPage _chartPage;
        private bool _cancelled;
        private bool _success;
        private string _message;
        private Guid _jobID;

        public MeasureStepPrintedEventArgs(IChartPage chartPage, bool cancelled, bool success, string message, Guid jobID)
        {
            _chartPage = chartPage;
            _cancelled = cancelled;
            _success = success;
            _message = message;
            _jobID = jobID;
        }

        public IChartPage ChartPage
        {
            get { return _chartPage; }
        }

        public bool Cancelled
        {
            get { return _cancelled; }
        }

        public bool Success
        {
            get { return _success; }
        }

        public string Message
        {
            get { return _message; }
        }

        public Guid JobID
        {
            get { return _jobID; }
        }
    }
}
