/*
 * Event data sent when an export or import task is created, pairing the task with the action type
 * it was created for. Both come from the constructor and can be reassigned through their setters.
 */
using System;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.Interfaces.ExportImport;

namespace QUARORIO.CPTypes.ExportImport
{
    [Guid("10E09BCC-E6A1-44b9-BB95-41B23CDF1DAA")]
    public class QuarorioExportImportJobCreatedEventArgs : EventArgs
    {
        private IExportImportTask _exportImportTask;
        private QuarorioExportImportConstantsEnums.QuarorioActionType _actionType;

        public QuarorioExportImportConstantsEnums.QuarorioActionType ActionType
        {
            get { return _actionType; }
            set { _actionType = value; }
        }

        public IExportImportTask ExportImportTask
        {
            get { return _exportImportTask; }
            set { _exportImportTask = value; }
        }

        public QuarorioExportImportJobCreatedEventArgs(IExportImportTask exportImportTask, QuarorioExportImportConstantsEnums.QuarorioActionType actionType)
        {
            _exportImportTask = exportImportTask;
            _actionType = actionType;
        }
    }
}
