/*
 * Event data for a finished export or import job: a message, an error kind and a flag telling
 * whether the job was canceled.
 */
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.ExportImport
{
    /// <summary>
    /// Gives the class a fixed GUID for COM interop.
    /// </summary>
    [Guid("69EC8D22-BE6F-4e64-AFF6-70C709CB160E")]
    public class QuarorioExportImportJobFinishedEventArgs : EventArgs
    {
        private string _message;
        private QuarorioExportImportConstantsEnums.QuarorioExportImportError _errorType;
        private bool _wasCanceled; 

        public bool WasCanceled
        {
            get { return _wasCanceled; }
            set { _wasCanceled = value; }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        public QuarorioExportImportConstantsEnums.QuarorioExportImportError ErrorType
        {
            get { return _errorType; }
            set { _errorType = value; }
        }


        public QuarorioExportImportJobFinishedEventArgs(string message, QuarorioExportImportConstantsEnums.QuarorioExportImportError errorType)
        {
            _message = message;
            _errorType = errorType;
            // The constructor cannot mark a job as canceled, so a canceled job has to be flagged
            // through WasCanceled after construction.
            _wasCanceled = false;
        }
    }
}
