using System.ComponentModel;

using QUARORIO.Shared.Measurement;

namespace QUARORIO.Dialogs.CaliWizard.CaliCreationWizard
{
    /// <summary>
    /// Base of the pages of the calibration creation wizard: a wizard page whose controller is the
    /// calibration creation wizard controller.
    /// </summary>
    public class CaliCreationWizardPageBase : BaseCaliWizardStep
    {
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ICaliCreationWizardController CaliWizard
        {
            get { return (ICaliCreationWizardController)base.CaliWizard; }
            set { base.CaliWizard = value; }
        }
    }
}
