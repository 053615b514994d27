using System;
using System.Collections.Generic;
using System.IO;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.EntityUpdateSystem;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    /// <summary>
    /// Core engine contract: Init and CleanUp report success as bool, while Export, Import and
    /// Cancel return void. Their results, errors, progress and interruptions arrive through the
    /// events below. Cancel works on a task object. CancelCurrentRemoteJob works on an id and also
    /// removes what is stored at the export location.
    /// </summary>
    public interface IExportImportEngineWf
    {
        #region Properties

        /// <summary>
        /// Gets and sets import folder path
        /// </summary>
        DirectoryInfo ImportFolderPath { get; set; }

        /// <summary>
        /// Gets the version of CP05 (QUARORIO Legacy) where features were added to CP07)
        /// </summary>
        Version CP05Version { get; }

        /// <summary>
        /// Reports whether FTP uploads are still running.
        /// </summary>
        bool HasActiveFtpUploads { get; }

        /// <summary>
        /// Reports whether FTP downloads are still running.
        /// </summary>
        bool HasActiveFtpDownloads { get; }

        #endregion

        #region Events

        /// <summary>
        /// This event is used to notify that error is occured.
        /// </summary>
        event EventHandler<QuarorioExportImportErrorOcuredEventArgs> ErrorOcured;

        /// <summary>
        /// This event informs that new job is created.
        /// </summary>
        event EventHandler<QuarorioExportImportJobCreatedEventArgs> JobCreated;

        /// <summary>
        /// This event informs that job is changed.
        /// </summary>
        event EventHandler<QuarorioExportImportJobChangedEventArgs> JobChanged;
        
        /// <summary>
        /// This event is used to notify that progress is changed.
        /// </summary>
        event EventHandler<QuarorioExportImportProgressChangedEventArgs> ProgressChanged;

        /// <summary>
        /// This event informs that export import job finished.
        /// </summary>
        event EventHandler<QuarorioExportImportJobFinishedEventArgs> JobFinished;

        /// <summary>
        /// This event informs that export import job finalized on server side.
        /// </summary>
        event EventHandler<QuarorioExportImportJobImportFinalizedEventArgs> ImportFinalized;

        /// <summary>
        /// This event is occured if there is no paper spot setpoint avaliable for the imported job.
        /// </summary>
        event EventHandler<EventArgs> DecisionRequired;

        /// <summary>
        /// This event is used to know folder paths from the target quarorio installation (before import).
        /// Source installation folder paths may be different in some places (shared path, other installation drive)
        /// for target installation
        /// </summary>
        event EventHandler<QuarorioFolderPathsFixNeddedEventArgs> FolderPathsFixNedded;

        /// <summary>
        /// Event is fired when export or import operation is interrupted.
        /// </summary>
        event EventHandler<QuarorioExportImportInterruptedEventArgs> ExportImportInterrupted;

        /// <summary>
        /// Raised when an error occurred during FTP job download
        /// </summary>
        event EventHandler<QuarorioExportImportErrorOcuredEventArgs> FtpJobDownloadErrorOccurred;

        /// <summary>
        /// Raised when an error occurred during hotfolder job import
        /// </summary>
        event EventHandler<QuarorioExportImportErrorOcuredEventArgs> JobHotfolderImportErrorOccurred;

        #endregion

        #region Methods

        /// <summary>
        /// QUARORIO ExportImport environment initialization
        /// </summary>
        /// <param name="cpSystem">CPServices reference</param>
        /// <returns>True - if init process is successfull</returns>
        bool Init(IExportImportSystem cpSystem);

        /// <summary>
        /// QUARORIO ExportImport environment deinitialization
        /// </summary>
        /// <returns>True if deinit process is successfull</returns>
        bool CleanUp();

        /// <summary>
        /// Method is used to export job.
        /// </summary>
        /// <param name="job">Job to export</param>
        void Export(IExportImportTask job);

        /// <summary>
        /// Method is used to import job.
        /// </summary>
        /// <param name="job">Job to import</param>
        void Import(IExportImportTask job);

        /// <summary>
        /// Method is used to cancel operation by exportImport control.
        /// </summary>
        /// <param name="job">Job</param>
        void Cancel(IExportImportTask job);

        /// <summary>
        /// Stop job by id and removes it form collection and all resources what are store on export location
        /// </summary>
        /// <param name="id">Job ID</param>
        void CancelCurrentRemoteJob(Guid id);

        /// <summary>
        /// Create IExportImportJob - specializated method for creating jobs
        /// </summary>
        IExportImportJob CreateExportImportJob();

        /// <summary>
        /// Create IExportImportQuarorioSetsSpot
        /// </summary>
        IExportImportSpot CreateExportImportQuarorioSetsSpot();

        /// <summary>
        /// Create IExportImportStrip
        /// </summary>
        IExportImportStrip CreateExportImportStrip();

        /// <summary>
        /// Signals the reset of hotfolder
        /// </summary>
        void ResetHotFolder();

        /// <summary>
        /// Signals the reset of FTP hotfolder
        /// </summary>
        void ResetFtpHotFolder();

        /// <summary>
        /// Method for destinating a changes in manual import UNC from CP library
        /// </summary>
        bool UpdateManualImportFolder(string manualImportFolder);

        #region Upload

        /// <summary>
        /// Ads the upload file to the queue
        /// </summary>
        /// <param name="exportImportTask"></param>
        void UploadTask(IExportImportTask exportImportTask);
        /// <summary>
        /// Stops the upload side, the background process that GetUploadTasks starts. CancelTasks
        /// fails or cancels running tasks, while ClearAllUploadedTasks and
        /// ClearSelectedUploadedTasks only drop entries from the upload collection.
        /// </summary>
        void ShutDownUploadEngine();
        /// <summary>
        /// Stops the download side, the counterpart of ShutDownUploadEngine.
        /// </summary>
        void ShutDownDownloadEngine();

        /// <summary>
        /// Starts a background upload process deamon
        /// </summary>
        void GetUploadTasks();
            
        /// <summary>
        /// Clears the upload collection 
        /// </summary>
        void ClearAllUploadedTasks();

        /// <summary>
        /// Clears the selected uploaded items 
        /// </summary>
        void ClearSelectedUploadedTasks(List<Guid> ids);

        /// <summary>
        /// Fail or cancell selected running tasks
        /// </summary>
        /// <param name="tasksIds"></param>
        void CancelTasks(IList<Guid> tasksIds);

        /// <summary>
        /// Get the upload task by the message id specified
        /// </summary>
        /// <param name="id">message id</param>
        /// <returns>instance of IUploadTask</returns>
        IUploadTask GetUploadTask(Guid id);

        #endregion

        #endregion
    }
}
