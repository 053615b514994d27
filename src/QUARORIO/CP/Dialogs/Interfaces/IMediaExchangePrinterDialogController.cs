/*
 * Pairs with a view through Init and copies the view's state into a model on request.
 */
using QUARORIO.CP.Printer;

namespace QUARORIO.CP.Dialogs.Interfaces
{
    public interface IMediaExchangePrinterDialogController
    {
        void Init(IMediaExchangePrinterDialogView view);
        void UpdateModelFromView(IMediaExchangePrinterDialogModel model);
    }
}
