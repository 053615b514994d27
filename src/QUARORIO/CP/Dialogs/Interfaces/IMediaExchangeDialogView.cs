/*
 * WinForms view contract for media exchange. Init takes its controller, UpdateViewFromModel takes
 * a model, and ShowDialog returns a DialogResult.
 */
using System.Windows.Forms;

namespace QUARORIO.CP.Dialogs.Interfaces
{
    public interface IMediaExchangeDialogView
    {
        void Init(IMediaExchangeDialogController controller);
        void UpdateViewFromModel(IMediaExchangeDialogModel model);
        DialogResult ShowDialog();
    }
}
