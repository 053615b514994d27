/*
 * Carries a progress value and a message to progress event handlers; the constructor sets both, no
 * range is enforced on the progress value, and handlers can overwrite either afterwards.
 */
using System;
using System.Windows.Forms;
using BasicTools.Logging;

namespace QUARORIO.CPTypes.Cutting
{
    public class ProgressChangedEventArgs : EventArgs
    {
        private string _message;
        private int _progress;

        public int Progress
        {
            get { return _progress; }
            set { _progress = value; }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        public ProgressChangedEventArgs(int progress, string message)
        {
            _progress = progress;
            _message = message;
        }
    }
}
