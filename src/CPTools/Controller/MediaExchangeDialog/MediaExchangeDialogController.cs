/*
 * Mediates between the media exchange dialog view and a model shared with MediaExchangeController.
 * Init binds the view to this controller and draws the model. Afterwards the view reports each
 * user action as a model holding the action and the one affected item in Media[0], and
 * UpdateModelFromView applies it to the shared model before redrawing.
 */
using System.Linq;
using QUARORIO.BasicTypes;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Dialogs.Interfaces;

namespace CPTools.Controller.MediaExchangeDialog
{
    public class MediaExchangeDialogController : IMediaExchangeDialogController
    {
        private IMediaExchangeDialogView _view;
        private IMediaExchangeDialogModel _model;
        private IMediaExchangePrinterDialogView _printerDialogView;

        public MediaExchangeDialogController(IMediaExchangeDialogModel model)
        {
            if(model == null)
            {
                throw new System.ArgumentNullException();
            }
            _model = model;
        }

        public void Init(IMediaExchangeDialogView view, IMediaExchangePrinterDialogView printerDialogView)
        {
            if (view == null || printerDialogView == null)
            {
                throw new System.ArgumentNullException();
            }
            _printerDialogView = printerDialogView;
            _view = view;
            _view.Init(this);
            _view.UpdateViewFromModel(_model);
        }

        public void UpdateModelFromView(IMediaExchangeDialogModel model)
        {
            switch (model.Action)
            {
                case MediaExchangeDialogModel.ViewAction.CheckedChanged:
                    UpdateModel(model);
                    break;
                case MediaExchangeDialogModel.ViewAction.RequestPrinterDialog:
                    SetUpAndShowMediaExchangePrinterDialog(model);
                    break;
                default:
                    return;
            }
        }

        private void UpdateModel(IMediaExchangeDialogModel model)
        {
            // Single throws when no item, or more than one, has that paper type ID. Checking or
            // unchecking a paper type sets every linked printer to the same state; for example,
            // unchecking one paper type unchecks all its printers.
            IMediaExchangeListItem mediaItem = _model.Media.Single(x => x.PaperTypeID == model.Media[0].PaperTypeID);
            mediaItem.Checked = model.Media[0].Checked;
            foreach (var printerListItem in mediaItem.PrinterDialogModel.Printers)
            {
                printerListItem.Checked = mediaItem.Checked;
            }
            _view.UpdateViewFromModel(_model);
        }

        /// <summary>
        /// The printer controller gets the item's own PrinterDialogModel, so printer check changes
        /// go into the shared model as they are made. OK only redraws the main view, and cancel
        /// does not undo those changes.
        /// </summary>
        private void SetUpAndShowMediaExchangePrinterDialog(IMediaExchangeDialogModel model)
        {
            IMediaExchangePrinterDialogController printerController = new MediaExchangePrinterDialogController(
                _model.Media.Single(listItem => listItem.PaperTypeID == model.Media[0].PaperTypeID).PrinterDialogModel);
            printerController.Init(_printerDialogView);
            if (_printerDialogView.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _view.UpdateViewFromModel(_model);
            }
        }
    }
}
