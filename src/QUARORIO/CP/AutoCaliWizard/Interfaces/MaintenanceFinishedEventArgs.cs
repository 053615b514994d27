namespace QUARORIO.CP.AutoCaliWizard.Interfaces
{
    /// <summary>
    /// Event arguments sent when a maintenance step has finished.
    /// </summary>
    public class MaintenanceFinishedEventArgs : FinishedEventArgs
    {
        /// <summary>
        /// Creates the arguments without a message.
        /// </summary>
        public MaintenanceFinishedEventArgs(bool canceled, bool succeeded)
            : base(canceled, succeeded)
        {
        }

        /// <summary>
        /// Creates the arguments with a message, for example to say why the maintenance failed.
        /// </summary>
        public MaintenanceFinishedEventArgs(bool canceled, bool succeeded, string message)
            : base(canceled, succeeded, message)
        {
        }
    }
}
