/*
 * Bound to its controller by Init and refreshed from an ISystemActivationModel.
 */
namespace QUARORIO.CP.Dialogs.Interfaces
{
    public interface ISystemActivationDialogView
    {
        void Init(ISystemActivationDialogController controller);
        void UpdateViewFromModel(ISystemActivationModel model);
    }
}
