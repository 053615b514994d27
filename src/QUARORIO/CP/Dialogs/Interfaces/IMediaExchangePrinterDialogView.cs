/*
 * Bound to a controller by Init, refreshed from a model, then shown modally to obtain a
 * DialogResult.
 */
using System.Windows.Forms;

namespace QUARORIO.CP.Dialogs.Interfaces
{
    public interface IMediaExchangePrinterDialogView
    {
void Init(IMediaExchangePrinterDialogController controller);
        void UpdateViewFromModel(IMediaExchangePrinterDialogModel model);
        DialogResult ShowDialog();
    }
}
