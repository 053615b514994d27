/*
 * Event data holding a single progress value for an export or import; it is stored as given and
 * can be changed through the setter.
 */
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.ExportImport
{
    [Guid("DFC61DA4-8875-44ef-9B6C-E5882966C510")]
    public class QuarorioExportImportProgressChangedEventArgs : EventArgs
    {
        private int _progress;

        public int Progress
        {
            get { return _progress; }
            set { _progress = value; }
        }

        public QuarorioExportImportProgressChangedEventArgs(int progress)
        {
            _progress = progress;
        }
    }
}
