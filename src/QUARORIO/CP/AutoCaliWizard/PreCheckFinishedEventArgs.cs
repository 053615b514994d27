/*
 * Completion data for the pre-check stage. It adds nothing to FinishedEventArgs, but gives
 * handlers a distinct type to match on.
 */
using QUARORIO.CP.AutoCaliWizard.Interfaces;

namespace QUARORIO.CP.AutoCaliWizard
{
    public class PreCheckFinishedEventArgs : FinishedEventArgs
    {
        public PreCheckFinishedEventArgs(bool canceled, bool succeeded)
            :base(canceled, succeeded)
        {
        }

        public PreCheckFinishedEventArgs(bool canceled, bool succeeded, string message)
            : base(canceled, succeeded, message)
        { }
    }
}
