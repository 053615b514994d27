/*
 * Dialog that lists entity references with a title, a message and buttons; IsInit tells whether it
 * has been initialized.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Windows.Forms;
using QUARORIO.CPTypes.EntityChange;

namespace QUARORIO.CPTypes.Interfaces.Dialog
{
    public interface IQuarorioShowReferencesDialog
    {
        void Init(string dialogTitle, string infoMessage, List<EntityReferenceList> references,
            MessageBoxButtons buttons);

        DialogResult ShowDialog(IWin32Window owner);
        bool IsInit();
    }
}
