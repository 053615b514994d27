/*
 * Event data for an interrupted restore: an error flag and a message, both fixed by the
 * constructor and read-only.
 */
using System;
using BasicTools.Logging;

namespace QUARORIO.CPTypes.ExportImport
{
    public class RestoreInterruptedEventArgs : EventArgs
    {
        private bool _inError;
        private string _message;

        public RestoreInterruptedEventArgs(bool inError, string message)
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
