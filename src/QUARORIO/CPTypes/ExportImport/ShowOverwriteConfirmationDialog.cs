/*
 * Callback asked whether a restored file may overwrite a destination file; the answer comes back
 * through the ref DialogResult.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace QUARORIO.CPTypes.ExportImport
{
    [Guid("867D8A2F-920C-4e2e-A51F-5B2C0E94AF32")]
    public delegate void ShowOverwriteConfirmationDialog(string restoredFileFullName, string destFileFullName, ref DialogResult result);
}
