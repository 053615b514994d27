/*
 * Printer dialog that is given its controller through Init and shown modally over an owner window.
 */
using QUARORIO.CP.Controller;
using System.Windows.Forms;

namespace QUARORIO.CPTypes.Interfaces.Dialog
{
    public interface IPrinterDialog
    {
        void Init(IPrinterDialogController controller);
        DialogResult ShowDialog(IWin32Window owner);
    }
}
