/*
 * Overwrite prompt data: source and destination paths plus an OverwriteDialogResult, held in
 * public fields that start at their defaults.
 */
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.ExportImport
{
    [Guid("478A3EAA-2D36-467a-A48D-F1EBC9D88635")]
    public class QuarorioExportImportShowOverwriteDlgEventArgs : EventArgs
    {
        public string RestoreFileFullPath;
        public string DestFileFullPath;
        public OverwriteDialogResult Result;
    }
}
