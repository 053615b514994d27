/*
 * Init hands the controller its view, model, default entities selector and sender;
 * UpdateModelFromView later copies view state into a model.
 */
using QUARORIO.CPTypes.Interfaces.Controller.Dialogs;

namespace QUARORIO.CP.Dialogs.Interfaces
{
    public interface ISystemActivationDialogController : IDialogController
    {
        void Init(ISystemActivationDialogView view,
                  ISystemActivationModel model,
                  IDefaultEntitiesSelector defaultEntitiesSelector,
                  object sender);

        void UpdateModelFromView(ISystemActivationModel model);
    }
}
