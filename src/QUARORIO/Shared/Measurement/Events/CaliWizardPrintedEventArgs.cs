using System;

namespace QUARORIO.Shared.Measurement.Events
{
    /// <summary>
    /// EventArgs für den Event CaliWizardPrinted.
    /// </summary>
    public class CaliWizardPrintedEventArgs : EventArgs
    {
        private IChartPage _chartPage;
        private bool _cancelled;
        private bool _success;
        private string _message;

        /// <summary>
        /// Cancelled and Success are independent flags; no combination of them is enforced here.
        /// </summary>
        public CaliWizardPrintedEventArgs(IChartPage chartPage, bool cancelled, bool success, string message)
        {
            _chartPage = chartPage;
            _cancelled = cancelled;
            _success = success;
            _message = message;
        }

        /// <summary>
        /// ChartPage-Objekt, welches gedruckt wurde.
        /// </summary>
        public IChartPage ChartPage
        {
            get
            {
                return _chartPage;
            }
        }
        /// <summary>
        /// Gibt an, ob das Drucken abgebrochen wurde.
        /// </summary>
        public bool Cancelled
        {
            get
            {
                return _cancelled;
            }
        }
        /// <summary>
        /// Gibt an, ob das Drucken erfolgreich war.
        /// </summary>
        public bool Success
        {
            get
            {
                return _success;
            }
        }

        /// <summary>
        /// May be null; it is stored exactly as passed in.
        /// </summary>
        public string Message
        {
            get
            {
                return _message;
            }
        }
    }
}
