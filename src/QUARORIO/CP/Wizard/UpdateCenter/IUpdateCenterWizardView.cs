/*
 * View side of the wizard, bound to its controller and refreshed from the model.
 */
namespace QUARORIO.CP.Wizard.UpdateCenter
{
    public interface IUpdateCenterWizardView
    {
        void Init(IUpdateCenterWizardController ctrl);

        void UpdateViewFromModel(UpdateCenterWizardModel model);
    }
}
