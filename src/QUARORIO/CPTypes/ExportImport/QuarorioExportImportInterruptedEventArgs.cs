/*
 * Event data for an interrupted export or import: a flag saying whether the interruption came from
 * an error, and a message. Both are set once by the constructor and read-only.
 */
using System;
using System.Runtime.InteropServices;


namespace QUARORIO.CPTypes.ExportImport
{
    [Guid("92651F1B-5E19-4B89-9172-1E153D5AC32E")]
    public class QuarorioExportImportInterruptedEventArgs : EventArgs
    {
        private bool _inError;
        private string _message;

        public QuarorioExportImportInterruptedEventArgs(bool inError, string message)
        {
            _inError = inError;
            _message = message;
        }
       
        public bool InError
        {
            get { return _inError; }
        }

        public string Message
        {
            get { return _message; }
        }

    }
}
