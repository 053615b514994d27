using System;

namespace QUARORIO.SDK.WizardFramework
{
    /// <summary>
    /// Carries the step that has just become the current one.
    /// </summary>
    public class WizardItemEventArgs : EventArgs
    {
        public WizardItemEventArgs(IWizardItem wizardItem)
        {
            WizardItem = wizardItem;
        }

        public IWizardItem WizardItem { get; private set; }
    }
}
