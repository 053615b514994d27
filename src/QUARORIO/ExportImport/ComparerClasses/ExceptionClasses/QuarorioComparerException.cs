/*
 * An exception that records which comparer failed and a message of its own. Both are set once by
 * the constructor and read back through get-only properties.
 */
using System;
using QUARORIO.ExportImport.ComparerClasses.Constants;



namespace QUARORIO.ExportImport.ComparerClasses.ExceptionClasses
{
    public class QuarorioComparerException : Exception
    {
        #region Fields

        /// <summary>
        /// Assigned only in the constructor and exposed without setters, so these values stay fixed
        /// for the exception's lifetime.
        /// </summary>
        QuarorioComparerConstantsEnums.QuarorioComparerExceptionType _exceptionType;
        string _exceptionMessage;

        #endregion

        #region Properties

        public QuarorioComparerConstantsEnums.QuarorioComparerExceptionType ExceptionType
        {
            get { return _exceptionType; }
        }

        public string ExceptionMessage
        {
            get { return _exceptionMessage; }
        }

        #endregion

        #region Constructors

        public QuarorioComparerException(QuarorioComparerConstantsEnums.QuarorioComparerExceptionType exceptionType, string exceptionMessage)
        {
            _exceptionType = exceptionType;
            // The message is not passed to the base Exception, so the inherited Message property
            // does not return this text.
            _exceptionMessage = exceptionMessage;
        }

        #endregion

    }
}
