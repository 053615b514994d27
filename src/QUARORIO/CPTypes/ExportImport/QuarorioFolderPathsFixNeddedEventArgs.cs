/*
 * Event data listing folder paths that cannot be restored as they are. RestoreCancelled starts
 * false and is settable. The list reference is fixed, but its items can still be changed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.ExportImport
{
    [Guid("617191A3-67F4-499D-B747-B3EFD88BD070")]
    public class QuarorioFolderPathsFixNeddedEventArgs : EventArgs
    {
        private bool _restoreCancelled;
        private List<QuarorioUnrestorableFolderPathItem> _unrestorableFolders;

        public QuarorioFolderPathsFixNeddedEventArgs(List<QuarorioUnrestorableFolderPathItem> unrestorableFolders)
        {
            _restoreCancelled = false;
            _unrestorableFolders = unrestorableFolders;
        }

        public bool RestoreCancelled
        {
            get { return _restoreCancelled; }
            set { _restoreCancelled = value; }
        }

        public List<QuarorioUnrestorableFolderPathItem> UnrestorableFolders
        {
            get { return _unrestorableFolders; }
        }
    }
}
