/*
 * View half: Init receives the controller, and UpdateViewFromModel refreshes the display from the
 * model.
 */
namespace QUARORIO.CP.Wizard.UpdateCenter
{
    public interface ISelectUpdatesDialogView
    {
        void Init(ISelectUpdatesDialogController controller);

        void UpdateViewFromModel(SelectUpdatesDialogModel model);
    }
}
