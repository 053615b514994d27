/*
 * Event data that hands one FTP upload task to change handlers; the task is set at construction
 * and can only be read afterwards.
 */
using System;
using QUARORIO.CPTypes.Interfaces.ExportImport;

namespace QUARORIO.CPTypes.ExportImport
{
    public class FtpUploadTaskChangedEventArgs : EventArgs
    {
        private readonly IFtpUploadTask _ftpUploadTask;
        public FtpUploadTaskChangedEventArgs(IFtpUploadTask ftpUploadTask)
        {
            _ftpUploadTask = ftpUploadTask;
        }

        public IFtpUploadTask FtpUploadTask
        {
            get { return _ftpUploadTask; }
        }
    }
}
