/*
 * Controller half of a view-model pair for picking updates. Init binds the view and an optional
 * item list that is null by default. UpdateModelFromView copies the choices into the model.
 */
using System.Collections.Generic;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CPTypes.FileLoadService;

namespace QUARORIO.CP.Wizard.UpdateCenter
{
    public interface ISelectUpdatesDialogController : IDialogController
    {
        void Init(ISelectUpdatesDialogView view, List<SelectUpdatesDialogItem> fileUpdateItems = null);

        void UpdateModelFromView(SelectUpdatesDialogModel model);
    }
}
