/*
 * Carries an error category and a message as event data. Both values are set once by the
 * constructor and are only read back through getter-only properties.
 */
using System;

namespace QUARORIO.ExportImport.EventArguments
{
    /// <summary>
    /// ErrorOccurredEventArgs
    /// </summary>
    public class ErrorOccurredEventArgs : EventArgs
    {
        private QuarorioErrorType _errorType;
        private string _errorMessage;

        /// <summary>
        /// ErrorOccurredEventArgs
        /// </summary>
        public ErrorOccurredEventArgs(QuarorioErrorType errorType, string errorMessage)
        {
            // Neither argument is checked, so a null message is stored and ErrorMessage returns
            // null.
            _errorType = errorType;
            _errorMessage = errorMessage;
        }

        /// <summary>
        /// ErrorType
        /// </summary>
        public QuarorioErrorType ErrorType
        {
            get { return _errorType; }
        }

        /// <summary>
        /// ErrorMessage
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
        }

    }

}
