/*
 * Serializable event arguments reporting how printing of one chart page ended: its index, whether
 * it was canceled, whether it succeeded, and a message.
 */
using System;

namespace CPRemoteTypes
{
    [Serializable]
    public class PrintFinishRemoteEventArgs : EventArgs
    {
        private bool _canceled;
        private bool _success;
        private int _idx = -1;
        private string _msg = string.Empty;

        public PrintFinishRemoteEventArgs(int idx, bool canceled, bool success, string msg)
        {
            _idx = idx;
            _canceled = canceled;
            _success = success;
            // Null or empty messages are kept as string.Empty, both here and in the Message
            // setter, so Message never returns null.
            if (!string.IsNullOrEmpty(msg))
                _msg = msg;
        }

        public int ChartPageIndex
        {
            get { return _idx; }
            set { _idx = value; }
        }

        public bool Canceled
        {
            get { return _canceled; }
            set { _canceled = value; }
        }

        public bool Success
        {
            get { return _success; }
            set { _success = value; }
        }

        public string Message
        {
            get { return _msg; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    _msg = string.Empty;
                    return;
                }
                _msg = value;
            }
        }
    }
}
