/*
 * Serializable event arguments carrying a chart page index and an integer progress value, with an
 * optional message.
 */
using System;

namespace CPRemoteTypes
{
    [Serializable]
    public class PrintProgressRemoteEventArgs : EventArgs
    {
        private int _progress;
        private string _message;
        private int _idx = -1;

        /// <summary>
        /// This constructor leaves Message null. Unlike PrintFinishRemoteEventArgs, this class
        /// never turns a null or empty message into string.Empty.
        /// </summary>
        public PrintProgressRemoteEventArgs(int idx, int progress)
        {
            _idx = idx;
            _progress = progress;
        }

        public PrintProgressRemoteEventArgs(int idx, int progress, string message)
        {
            _idx = idx;
            _progress = progress;
            _message = message;
        }

        public int ChartPageIndex
        {
            get { return _idx; }
            set { _idx = value; }
        }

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
    }
}
