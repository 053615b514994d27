using System;

namespace QUARORIO.CPTypes.RemoteProofing
{
    /// <summary>
    /// Sent Email arguments.
    /// </summary>
    public class SentEmailEventArgs : EventArgs
    {
        private string _message;

        private Guid _messageID;

        private Exception _error;

        private string _customErrorMessage;

        /// <summary>
        /// Sent email event arguments.
        /// </summary>
        /// <param name="messageID">Messsage ID.</param>
        /// <param name="message">Message.</param>
        /// <param name="error">Error.</param>
        /// <param name="customErrorMessage">Custom error message.</param>
        public SentEmailEventArgs(Guid messageID, string message, Exception error, string customErrorMessage)
        {
            // Values are stored as passed, with no null checks. There are no setters, so every
            // handler of one event sees the same values.
            _message = message;
            _messageID = messageID;
            // Error and CustomErrorMessage are kept independently, and neither is derived from the
            // other.
            _error = error;
            _customErrorMessage = customErrorMessage;
        }

        #region Public Properties

        /// <summary>
        /// Log message.
        /// </summary>
        public string Message
        {
            get
            {
                return _message;
            }
        }

        /// <summary>
        /// Message ID.
        /// </summary>
        public Guid MessageID
        {
            get
            {
                return _messageID;
            }
        }

        /// <summary>
        /// Error.
        /// </summary>
        public Exception Error
        {
            get
            {
                return _error;
            }
        }

        /// <summary>
        /// Custom error message.
        /// </summary>
        public string CustomErrorMessage
        {
            get
            {
                return _customErrorMessage;
            }
        }

        #endregion
    }
}
