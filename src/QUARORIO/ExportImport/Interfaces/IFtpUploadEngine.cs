/*
 * Declares the members an upload engine exposes: setup from an export/import system, queuing a
 * task, shutdown, and Guid-keyed lookup, cancellation and clearing of its upload tasks.
 */
using System.Collections.Generic;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using System;

namespace QUARORIO.ExportImport.Interfaces
{
    internal interface IFtpUploadEngine
    {
        #region Properties
        bool HasActiveUploads { get; }

        #endregion
        void Init(IExportImportSystem cpSystem);

        void UploadTask(IExportImportTask exportImportTask);
        void ShutDown();
        void GetUploadTasks();
        void ClearAllUploadedTasks();
        void ClearSelectedUploadedTasks(List<Guid> ids);
        void CancelTasks(IList<Guid> tasksIds);
        IFtpUploadTask GetUploadTask(Guid id);

        /// <summary>
        /// Takes one Guid, whereas CancelTasks takes a list of them.
        /// </summary>
        void CancelCurrentJob(Guid id);
    }
}
