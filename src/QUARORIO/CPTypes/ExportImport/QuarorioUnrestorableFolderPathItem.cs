/*
 * Pairs an old folder path with a new one. Both start empty, but the constructor overwrites them
 * with its arguments, so a null argument leaves that path null. Both stay settable afterwards.
 */
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.ExportImport
{
    [Guid("9045510E-F5B4-40A3-B21D-6D6E03781D54")]
    public class QuarorioUnrestorableFolderPathItem
    {
        private string _oldFolderPath = string.Empty;
        private string _newFolderPath = string.Empty;

        public string OldFolderPath
        {
            get { return _oldFolderPath; }
            set { _oldFolderPath = value; }
        }

        public string NewFolderPath
        {
            get { return _newFolderPath; }
            set { _newFolderPath = value; }
        }


        public QuarorioUnrestorableFolderPathItem(string oldFolderpath, string newFolderPath)
        {
            _newFolderPath = newFolderPath;
            _oldFolderPath = oldFolderpath;
        }


    }
}
