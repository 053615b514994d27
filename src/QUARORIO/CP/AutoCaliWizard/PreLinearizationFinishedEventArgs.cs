/*
 * Completion data for the pre-linearisation stage. It passes its canceled, succeeded and optional
 * message values unchanged to FinishedEventArgs and only adds its own type.
 */
using QUARORIO.CP.AutoCaliWizard.Interfaces;

namespace QUARORIO.CP.AutoCaliWizard
{
    public class PreLinearizationFinishedEventArgs : FinishedEventArgs
    {
         public PreLinearizationFinishedEventArgs(bool canceled, bool succeeded)
            :base(canceled, succeeded)
        {
        }

        public PreLinearizationFinishedEventArgs(bool canceled, bool succeeded, string message)
            : base(canceled, succeeded, message)
        { }
    }
}
