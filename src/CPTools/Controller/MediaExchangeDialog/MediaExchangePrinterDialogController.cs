/*
 * Keeps one paper type's printer list in step with the printer dialog. Init binds and draws the
 * view, and each report from the view carries one printer in Printers[0], whose Checked state is
 * copied onto the matching printer in the model.
 */
using System;
using System.Linq;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CPTypes.Interfaces.Dialog;

namespace CPTools.Controller.MediaExchangeDialog
{
    public class MediaExchangePrinterDialogController : IMediaExchangePrinterDialogController
    {
        private IMediaExchangePrinterDialogView _view;
        private IMediaExchangePrinterDialogModel _model;

        public MediaExchangePrinterDialogController(IMediaExchangePrinterDialogModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException();
            }
            _model = model;
        }

        public void Init(IMediaExchangePrinterDialogView view)
        {
            if (view == null)
            {
                throw new ArgumentNullException();
            }
            _view = view;
            _view.Init(this);
            _view.UpdateViewFromModel(_model);
        }

        public void UpdateModelFromView(IMediaExchangePrinterDialogModel model)
        {
            // Single throws if the printer ID matches none of the printers in the model, or
            // several of them.
            Guid id = model.Printers[0].PrinterID;
            _model.Printers.Single(printer => printer.PrinterID == id).Checked = model.Printers[0].Checked;
        }
    }
}
