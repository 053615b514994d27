/*
 * Wraps an array of files as event data; the constructor sets it and Files only reads it back.
 */
using System;
using System.IO;

namespace QUARORIO.ExportImport.EventArguments
{
    /// <summary>
    /// NewFileReceivedEventArgs
    /// </summary>
    public class NewFileReceivedEventArgs : EventArgs
    {
        private FileInfo[] _files;

        /// <summary>
        /// NewFileReceivedEventArgs
        /// </summary>
        public NewFileReceivedEventArgs(FileInfo[] files)
        {
            // Only the array reference is stored, so later changes to the caller's array show
            // through Files.
            _files = files;
        }

        public FileInfo[] Files
        {
            get { return _files; }
        }
    }

}
