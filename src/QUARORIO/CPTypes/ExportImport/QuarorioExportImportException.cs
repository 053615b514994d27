/*
 * Exception for export and import failures that carries an error type and a message of its own.
 */
using System;
using System.Runtime.InteropServices;


namespace QUARORIO.CPTypes.ExportImport
{
    [Guid("81264A91-9F0E-4046-8E70-C443128696EF")]

    public class QuarorioExportImportException : Exception
    {
        private QuarorioExportImportConstantsEnums.QuarorioExportImportError _errorType;
        private string _message;

        public QuarorioExportImportConstantsEnums.QuarorioExportImportError ErrorType
        {
            get { return _errorType; }
            set { _errorType = value; }
        }

        public string ImportExportErrorMessage
        {
            get { return _message; }
            set { _message = value; }
        }

        /// <summary>
        /// The base Exception constructor gets no message, so the text passed here appears only in
        /// ImportExportErrorMessage, not in Message.
        /// </summary>
        public QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError errorType, string message)
        {
            _errorType = errorType;
            _message = message;
        }
    }
}
