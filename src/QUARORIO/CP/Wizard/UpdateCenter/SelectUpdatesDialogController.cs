/*
 * Controls the dialog for choosing which pending updates to install. Init fills the model either
 * from the file load service or from a given item list. With a given list, it also records each
 * item's selection by ID so that a cancel can restore it. The view reports back through
 * UpdateModelFromView: a filter text produces a filtered list pushed to the view, while a cancel
 * restores the recorded selections. InstallSelectedItems hands the whole item list to the install
 * call.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.FileLoadService;

namespace QUARORIO.CP.Wizard.UpdateCenter
{
    public class SelectUpdatesDialogController : QUARORIO.CP.Controller.DialogController, ISelectUpdatesDialogController, IDialogController
    {
        #region private members

        private SelectUpdatesDialogModel _model;
        private ISelectUpdatesDialogView _view;
        /// <summary>
        /// Selection per item ID as it was at Init; null when items came from the service, so a
        /// cancel then restores nothing.
        /// </summary>
        private Dictionary<Guid, bool> _oldState; 
        #endregion

        #region construction

        public SelectUpdatesDialogController(Controller.ControllerFactory factory)
            : base(factory, DialogAccessLevel.EditRelevant, false)
        {
        }

        #endregion 

        #region ISelectUpdatesDialogController Members

        public void Init(ISelectUpdatesDialogView view, List<QUARORIO.CPTypes.FileLoadService.SelectUpdatesDialogItem> fileUpdateItems = null)
        {
            _view = view;
            _model = new SelectUpdatesDialogModel();
            if (fileUpdateItems == null) {           
                _model.FileUpdateItems = CPSystem.EntityUpdate.FileLoadService.LoadPendingEntityUpdateItems();
            } else {
                // A duplicate item ID makes Add throw ArgumentException.
                _oldState = new Dictionary<Guid, bool>(fileUpdateItems.Count);
                foreach (var item in fileUpdateItems)
	            {
                    _oldState.Add(item.Id, item.IsSelected);
	            }
                _model.FileUpdateItems = fileUpdateItems;
            }

            _view.Init(this);
            _view.UpdateViewFromModel(_model);
        }

        public void InstallSelectedItems() {
            CPSystem.EntityUpdate.FileLoadService.Install(_model.FileUpdateItems);
        }

        public void UpdateModelFromView(SelectUpdatesDialogModel model)
        {
            // A filter request is handled on its own; a Cancel flag in the same model is then
            // ignored.
            if (model.Filter != null)
            {
                FilterList(model);
                return;
            }

            if (model.Cancel && _oldState != null)
            {
                foreach (var item in _model.FileUpdateItems)
                {
                    bool oldStateValue = false;
                    if (_oldState.TryGetValue(item.Id, out oldStateValue))
                    {
                        item.IsSelected = oldStateValue;
                    }
                }
            }
        }

        private void FilterList(SelectUpdatesDialogModel model)
        {
            // The result goes into the view's model object while _model keeps the full list, so
            // each new filter starts from all items again.
            model.FileUpdateItems = new List<SelectUpdatesDialogItem>();
            foreach (SelectUpdatesDialogItem item in _model.FileUpdateItems)
            {
                // Case-insensitive substring match: the filter "abc" matches "XABCY", and an empty
                // filter matches every item because IndexOf then returns 0.
                if (item.EntityName.IndexOf(model.Filter, StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    model.FileUpdateItems.Add(item);
                }
            }

            _view.UpdateViewFromModel(model);
        }
        #endregion
    }
}
