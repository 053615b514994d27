using System;

namespace QUARORIO.Shared.Measurement.Events
{
    /// <summary>
    /// Summary description for QuarorioCaliWizardPrintingEndedEventArgs.
    /// </summary>
    public class QuarorioCaliWizardPrintingEndedEventArgs : EventArgs
    {
        private bool _success;
        private string _message;

        /// <summary>
        /// Create the object
        /// </summary>
        /// <param name="success">work processed successfully</param>
        public QuarorioCaliWizardPrintingEndedEventArgs(bool success, string message)
        {
            _success = success;
            _message = message;
        }


        /// <summary>
        /// if cancelled false else true
        /// </summary>
        public bool Success
        {
            get
            {
                return _success;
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
