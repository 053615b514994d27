using System;

namespace QUARORIO.AddPrinterWizManager
{
    /// <summary>
    /// Names the wizard step that became current.
    /// </summary>
    public class StateEventArgs : EventArgs
    {
        private readonly IWizardState _wizardState;

        /// <summary>
        /// No step is current (e.g. the wizard could not set up its steps).
        /// </summary>
        public StateEventArgs()
        {
        }

        public StateEventArgs(ref IWizardState wizardState)
        {
            _wizardState = wizardState;
        }

        public IWizardState WizardState
        {
            get { return _wizardState; }
        }
    }
}
