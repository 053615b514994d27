/*
 * Upload engine contract: Init it with an IExportImportSystem, queue work with UploadTask, then
 * query, clear or cancel tasks by Guid, and call ShutDown.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces.ExportImport;

namespace QUARORIO.ExportImport.Interfaces
{
    interface IUploadEngine
    {
        bool HasActiveUploads { get; }

        void Init(IExportImportSystem cpSystem);

        void UploadTask(IExportImportTask exportImportTask);

        void ShutDown();

        void GetUploadTasks();

        void ClearAllUploadedTasks();

        void ClearSelectedUploadedTasks(List<Guid> ids);

        void CancelTasks(IList<Guid> tasksIds);

        IUploadTask GetUploadTask(Guid id);

        /// <summary>
        /// Takes a single Guid, while CancelTasks takes a list of task ids.
        /// </summary>
        void CancelCurrentJob(Guid id);
    }
}
