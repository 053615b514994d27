using System;

namespace QUARORIO.CP.AutoCaliWizard.Interfaces
{
    /// <summary>
    /// Tells how a step of the automatic calibration ended: canceled, succeeded, and a message
    /// for the user.
    /// </summary>
    public class FinishedEventArgs : EventArgs
    {
        public FinishedEventArgs(bool canceled, bool succeeded)
            : this(canceled, succeeded, string.Empty)
        {
        }

        public FinishedEventArgs(bool canceled, bool succeeded, string message)
        {
            Canceled = canceled;
            Succeeded = succeeded;
            Message = message;
        }

        public bool Canceled { get; private set; }

        public bool Succeeded { get; private set; }

        public string Message { get; private set; }
    }
}
