/*
 * Event data carrying the message and error kind of an export or import failure; both stay
 * settable after construction.
 */
using System;
using System.Runtime.InteropServices;


namespace QUARORIO.CPTypes.ExportImport
{
    /// <summary>
    /// Gives the class a fixed GUID for COM interop.
    /// </summary>
    [Guid("D8327FF9-0493-49e2-8843-BABA611C2AC7")]
    public class QuarorioExportImportErrorOcuredEventArgs : EventArgs
    {
        private string _message;
        private QuarorioExportImportConstantsEnums.QuarorioExportImportError _errorType;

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

        public QuarorioExportImportErrorOcuredEventArgs(string message, QuarorioExportImportConstantsEnums.QuarorioExportImportError errorType)
        {
            _message = message;
            _errorType = errorType;
        }
    }
}
