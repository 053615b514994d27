using System;

namespace QUARORIO.AddPrinterWizManager
{
    /// <summary>
    /// Names the wizard step that became current.
    /// </summary>
    public class StateEventArgs : EventArgs
    {
        private readonly IWizardState _wizardState;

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
