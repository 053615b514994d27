namespace QUARORIO.CP.ToolBox
{
    using System;

    /// <summary>
    /// Event data for messages sent to the UI
    /// </summary>
    public class MessageEventArgs : EventArgs
    {
        /// <summary>
        /// Exposed through the property spelled Mesasage. Callers must use that name.
        /// </summary>
        private string _message;
        private bool _isError;

        /// <summary>
        /// Gets or sets the message text
        /// </summary>
        public string Mesasage
        {
            get
            {
                return _message;
            }

            set
            {
                _message = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the message reports an error
        /// </summary>
        public bool IsError
        {
            get
            {
                return _isError;
            }

            set
            {
                _isError = value;
            }
        }

        /// <summary>
        /// Leaves IsError false, so the message is treated as information.
        /// </summary>
        public MessageEventArgs(string message)
        {
            _message = message;
        }

        public MessageEventArgs(string message, bool isError)
        {
            _message = message;
            _isError = isError;
        }
    }
}
