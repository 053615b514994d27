/*
 * Controller side of the media exchange dialog. Init receives the main view and the printer view,
 * and UpdateModelFromView takes a model.
 */
namespace QUARORIO.CP.Dialogs.Interfaces
{
    public interface IMediaExchangeDialogController
    {
        void Init(IMediaExchangeDialogView view,IMediaExchangePrinterDialogView printerDialogView);
        void UpdateModelFromView(IMediaExchangeDialogModel model);
    }
}
