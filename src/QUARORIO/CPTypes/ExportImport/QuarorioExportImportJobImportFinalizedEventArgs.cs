/*
 * Carries the outcome of a finalized import action to event handlers, namely an error type and an
 * action type. Both are set by the constructor and can be replaced afterwards through public
 * setters.
 */
using System;

namespace QUARORIO.CPTypes.ExportImport
{
    /// <summary>
    /// Manage the finalized imported action Finalize event infos
    /// </summary>
    [global::System.Runtime.InteropServices.Guid("CFB203AC-245B-4A84-811B-538130FDAF3E")]
    public class QuarorioExportImportJobImportFinalizedEventArgs : EventArgs
    {
        private QuarorioExportImportConstantsEnums.QuarorioActionType _actionType;
        /// <summary>
        /// Handlers of one event receive the same args instance, so a change made through a setter
        /// is seen by handlers that run later.
        /// </summary>
        private QuarorioExportImportConstantsEnums.QuarorioExportImportError _errorType;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="errorType">Error type</param>
        /// <param name="actionType">Action type</param>
        public QuarorioExportImportJobImportFinalizedEventArgs(QuarorioExportImportConstantsEnums.QuarorioExportImportError errorType,
                                                          QuarorioExportImportConstantsEnums.QuarorioActionType actionType)
        {
            _errorType = errorType;
            _actionType = actionType;
        }

        public QuarorioExportImportConstantsEnums.QuarorioActionType ActionType
        {
            get { return _actionType; }
            set { _actionType = value; }
        }

        public QuarorioExportImportConstantsEnums.QuarorioExportImportError ErrorType
        {
            get { return _errorType; }
            set { _errorType = value; }
        }
    }
}
