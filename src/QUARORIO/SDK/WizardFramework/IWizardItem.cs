using System.Windows.Forms;

namespace QUARORIO.SDK.WizardFramework
{
    /// <summary>
    /// One step of a wizard: the page shown for it and what its three buttons mean there. Items
    /// are made by WizardController.CreateWizardItem and linked to each other through it.
    /// </summary>
    public interface IWizardItem
    {
        Control Page { get; }

        WizardButtonContext BackButtonContext { get; set; }

        WizardButtonContext NextButtonContext { get; set; }

        WizardButtonContext CancelButtonContext { get; set; }
    }
}
