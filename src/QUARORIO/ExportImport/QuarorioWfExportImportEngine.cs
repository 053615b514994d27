/*
 * Runs export and import tasks, feeds files that land in watched folders into automatic imports,
 * and forwards calls to an upload engine. Init stores the system and creates the upload engine,
 * and the task factories, the FTP folder setup and all upload calls depend on it having run.
 * Export and Import start a background thread per task. For the task's lifetime, the engine
 * subscribes to the task's events and re-raises them as its own. The two hot-folder listeners hand
 * new files to ImportReceivedFiles, which imports them one at a time under a lock and without a
 * user decision. CleanUp stops the listeners and both engines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.ExportImport.EndOfLifeHandling;
using QUARORIO.ExportImport.EventArguments;
using QUARORIO.ExportImport.FTP;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.Shared.Tools.ExportImportTool;
using BasicTools.Logging;

namespace QUARORIO.ExportImport
{
    /// <summary>
    /// Runs export and import tasks (each on a thread of its own) and hands their events on; it
    /// also watches the import hot folder and the folder the FTP download engine fills, imports
    /// the files that arrive there, and holds the upload engine for the remote sites.
    /// </summary>
    public class QuarorioWfExportImportEngine : IExportImportEngineWf
    {
        private readonly Version _cp05Version;
        /// <summary>
        /// Single instances shared by every task this engine and its subclasses create.
        /// </summary>
        private readonly IExportImportEntityTool _exportImportTool = new ExportImportEntityTool();
        private readonly IRemovedEntitiesHandler _removedEntitiesHandler = new RemovedEntitiesHandler();
        /// <summary>
        /// Locked once per received file, so the imports started by either listener run one after
        /// another.
        /// </summary>
        private readonly object _syncObject = new object();
        /// <summary>
        /// Set by Init; read by the task factories, CreateOpenColorCheck and ResetFtpHotFolder.
        /// </summary>
        private IExportImportSystem _system;
        /// <summary>
        /// Created in Init; every upload method dereferences it directly, so Init must have run
        /// first.
        /// </summary>
        private QuarorioUploadEngine _uploadEngine;
        /// <summary>
        /// The download engine and both listeners are replaced by the Reset methods and released by
        /// CleanUp; null means not running.
        /// </summary>
        private QuarorioFtpDownloadEngine _ftpDownloadEngine;
        private QuarorioHotFolderListener _hotFolderListener;
        private QuarorioHotFolderListener _ftpHotFolderListener;

        public QuarorioWfExportImportEngine(Version cp05Version)
        {
            _cp05Version = cp05Version;
        }

        #region Properties

        /// <summary>
        /// While null, ResetHotFolder starts no listener; UpdateManualImportFolder sets it only for
        /// a folder that could be restored.
        /// </summary>
        public DirectoryInfo ImportFolderPath { get; set; }

        public Version CP05Version
        {
            get { return _cp05Version; }
        }

        public bool HasActiveFtpUploads
        {
            // Both flags report false while the engine field is null, as before Init or after
            // ShutDownDownloadEngine has cleared the download engine.
            get { return _uploadEngine != null && _uploadEngine.HasActiveUploads; }
        }

        public bool HasActiveFtpDownloads
        {
            get { return _ftpDownloadEngine != null && _ftpDownloadEngine.HasActiveDownloads; }
        }

        protected IExportImportSystem System
        {
            get { return _system; }
        }

        protected IExportImportEntityTool ExportImportTool
        {
            get { return _exportImportTool; }
        }

        protected IRemovedEntitiesHandler RemovedEntitiesHandler
        {
            get { return _removedEntitiesHandler; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Task events are re-raised with the task as sender; errors, whether from a task, a
        /// listener or a task thread, are raised with the engine as sender.
        /// </summary>
        public event EventHandler<QuarorioExportImportErrorOcuredEventArgs> ErrorOcured;
        public event EventHandler<QuarorioExportImportJobCreatedEventArgs> JobCreated;
        public event EventHandler<QuarorioExportImportJobChangedEventArgs> JobChanged;
        public event EventHandler<QuarorioExportImportProgressChangedEventArgs> ProgressChanged;
        public event EventHandler<QuarorioExportImportJobFinishedEventArgs> JobFinished;
        public event EventHandler<QuarorioExportImportJobImportFinalizedEventArgs> ImportFinalized;
        public event EventHandler<EventArgs> DecisionRequired;
        public event EventHandler<QuarorioFolderPathsFixNeddedEventArgs> FolderPathsFixNedded;
        public event EventHandler<QuarorioExportImportInterruptedEventArgs> ExportImportInterrupted;
        public event EventHandler<QuarorioExportImportErrorOcuredEventArgs> FtpJobDownloadErrorOccurred;
        public event EventHandler<QuarorioExportImportErrorOcuredEventArgs> JobHotfolderImportErrorOccurred;

        #endregion

        #region Init and clean up

        public bool Init(IExportImportSystem cpSystem)
        {
            // The system is kept even when creating the upload engine fails; the failure is logged
            // and reported as false.
            _system = cpSystem;
            try
            {
                _uploadEngine = new QuarorioUploadEngine(_cp05Version);
                _uploadEngine.Init(cpSystem);
                return true;
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                return false;
            }
        }

        public bool CleanUp()
        {
            // Listeners are stopped first, so no new received-file import starts while the
            // download and upload engines shut down; CleanUp always reports true.
            StopListener(ref _hotFolderListener);
            StopListener(ref _ftpHotFolderListener);
            ShutDownDownloadEngine();
            ShutDownUploadEngine();
            return true;
        }

        #endregion

        #region Tasks

        public IExportImportJob CreateExportImportJob()
        {
            // Each job gets a fresh container and check but shares the engine's tool and
            // removed-entities handler.
            return new QuarorioExportImportJob(_system, new QuarorioExportImportContainer(), _exportImportTool, _removedEntitiesHandler, CreateOpenColorCheck());
        }

        public IExportImportSpot CreateExportImportQuarorioSetsSpot()
        {
            return new ExportImportEntities.QuarorioExportImportQuarorioSetsSpot(_system, new QuarorioExportImportContainer(), _exportImportTool, _removedEntitiesHandler);
        }

        public IExportImportStrip CreateExportImportStrip()
        {
            return new QuarorioExportImportStrip(_system, new QuarorioExportImportContainer(), _exportImportTool, _removedEntitiesHandler);
        }

        protected IQuarorioExportImportOpenColorCheck CreateOpenColorCheck()
        {
            // The cast requires the system given to Init to implement IWorkflowSystem, else it
            // throws.
            return new QuarorioExportImportOpenColorCheck(new QuarorioExportImportOpenColorServerConnCheck(), ((IWorkflowSystem)_system).OpenColorService);
        }

        public void Export(IExportImportTask job)
        {
            // Returns as soon as the thread has started. The outcome reaches callers only through
            // the forwarded events, since Run drops the bool the task returns.
            Run(job, () => job.Export());
        }

        public void Import(IExportImportTask job)
        {
            Run(job, () => job.Import());
        }

        public void Cancel(IExportImportTask job)
        {
            // Only asks the task to abort; the thread is left to end on its own.
            job.Abort();
        }

        /// <summary>
        /// Runs the task on a thread of its own, with its events handed on as events of the
        /// engine until it has finished.
        /// </summary>
        private void Run(IExportImportTask job, Func<bool> work)
        {
            // Handlers are attached before the thread starts, so no event raised by the work is
            // missed.
            Attach(job);
            Thread thread = new Thread(() =>
            {
                try
                {
                    // Any exception is logged and raised as a GeneralException error. The finally
                    // detaches the handlers however the work ends, so a finished task no longer
                    // forwards events.
                    work();
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                    OnError(ErrorOcured, new QuarorioExportImportErrorOcuredEventArgs(ex.Message, QuarorioExportImportConstantsEnums.QuarorioExportImportError.GeneralException));
                }
                finally
                {
                    Detach(job);
                }
            });
            // A background thread does not keep the process alive at shutdown, and ExecutingTread
            // is set before Start, so it is in place when the work begins.
            thread.IsBackground = true;
            job.ExecutingTread = thread;
            thread.Start();
        }

        private void Attach(IExportImportTask job)
        {
            // Must subscribe exactly the handlers Detach removes; a handler added only here would
            // keep forwarding events after the task ends.
            job.ErrorOcured += Task_ErrorOcured;
            job.JobChanged += Task_JobChanged;
            job.ProgressChanged += Task_ProgressChanged;
            job.JobFinished += Task_JobFinished;
            job.ImportFinalized += Task_ImportFinalized;
            job.DecisionRequired += Task_DecisionRequired;
            job.FolderPathsFixNedded += Task_FolderPathsFixNedded;
            job.ExportImportInterrupted += Task_ExportImportInterrupted;
        }

        private void Detach(IExportImportTask job)
        {
            job.ErrorOcured -= Task_ErrorOcured;
            job.JobChanged -= Task_JobChanged;
            job.ProgressChanged -= Task_ProgressChanged;
            job.JobFinished -= Task_JobFinished;
            job.ImportFinalized -= Task_ImportFinalized;
            job.DecisionRequired -= Task_DecisionRequired;
            job.FolderPathsFixNedded -= Task_FolderPathsFixNedded;
            job.ExportImportInterrupted -= Task_ExportImportInterrupted;
        }

        /// <summary>
        /// Goes through OnError, so the engine, not the task, becomes the sender.
        /// </summary>
        private void Task_ErrorOcured(object sender, QuarorioExportImportErrorOcuredEventArgs e) { OnError(ErrorOcured, e); }

        private void Task_JobChanged(object sender, QuarorioExportImportJobChangedEventArgs e) { Raise(JobChanged, sender, e); }

        private void Task_ProgressChanged(object sender, QuarorioExportImportProgressChangedEventArgs e) { Raise(ProgressChanged, sender, e); }

        private void Task_JobFinished(object sender, QuarorioExportImportJobFinishedEventArgs e) { Raise(JobFinished, sender, e); }

        private void Task_ImportFinalized(object sender, QuarorioExportImportJobImportFinalizedEventArgs e) { Raise(ImportFinalized, sender, e); }

        private void Task_DecisionRequired(object sender, EventArgs e) { Raise(DecisionRequired, sender, e); }

        private void Task_FolderPathsFixNedded(object sender, QuarorioFolderPathsFixNeddedEventArgs e) { Raise(FolderPathsFixNedded, sender, e); }

        private void Task_ExportImportInterrupted(object sender, QuarorioExportImportInterruptedEventArgs e) { Raise(ExportImportInterrupted, sender, e); }

        /// <summary>
        /// The handler is a parameter, so it is the delegate captured at the call; a subscriber
        /// leaving on another thread after the null check cannot make the call fail.
        /// </summary>
        private static void Raise<T>(EventHandler<T> handler, object sender, T e) where T : EventArgs
        {
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private void OnError(EventHandler<QuarorioExportImportErrorOcuredEventArgs> handler, QuarorioExportImportErrorOcuredEventArgs e)
        {
            Raise(handler, this, e);
        }

        #endregion

        #region Hot folders

        /// <summary>Watches the import folder anew.</summary>
        public void ResetHotFolder()
        {
            // The old listener is stopped first, so at most one listener watches the import
            // folder.
            StopListener(ref _hotFolderListener);
            if (ImportFolderPath != null)
            {
                _hotFolderListener = StartListener(ImportFolderPath, HotFolder_NewFileReceived, HotFolder_ErrorOccurred);
            }
        }

        /// <summary>Starts the FTP download engine and the watch of the folder it fills anew.</summary>
        public void ResetFtpHotFolder()
        {
            StopListener(ref _ftpHotFolderListener);
            ShutDownDownloadEngine();

            // Without settings or a download path, the method returns with the FTP engine and its
            // listener both stopped.
            if (_system == null || _system.CP05ReceivingProofJobsSettings == null || _system.CP05ReceivingProofJobsSettings.FtpDownloadHotFolderPath == null)
            {
                return;
            }

            // The cast needs the system to implement IWorkflowSystem.
            _ftpDownloadEngine = new QuarorioFtpDownloadEngine(_system.CP05ReceivingProofJobsSettings, ((IWorkflowSystem)_system).SystemDB.DBCommon);
            _ftpDownloadEngine.ErrorOccurred += FtpDownload_ErrorOccurred;
            // Errors from the download engine and from the listener on its folder both go to
            // FtpDownload_ErrorOccurred and are raised as DownloadFtpEngineErrorOccurred.
            _ftpDownloadEngine.StartService();

            _ftpHotFolderListener = StartListener(_system.CP05ReceivingProofJobsSettings.FtpDownloadHotFolderPath, FtpHotFolder_NewFileReceived, FtpDownload_ErrorOccurred);
        }

        public bool UpdateManualImportFolder(string manualImportFolder)
        {
            // Example: for null or empty input, or a folder RestoreFolder reports false for, the
            // method returns false and leaves ImportFolderPath and the running listener as they
            // were.
            if (string.IsNullOrEmpty(manualImportFolder) || !CommonHelpers.CommonHelpers.RestoreFolder(new DirectoryInfo(manualImportFolder)))
            {
                return false;
            }

            ImportFolderPath = new DirectoryInfo(manualImportFolder);
            ResetHotFolder();
            return true;
        }

        private static QuarorioHotFolderListener StartListener(DirectoryInfo folder, EventHandler<NewFileReceivedEventArgs> newFile, EventHandler<ErrorOccurredEventArgs> error)
        {
            // Handlers are attached before StartService, so the first file or error is not missed.
            QuarorioHotFolderListener listener = new QuarorioHotFolderListener(folder);
            listener.NewFileReceived += newFile;
            listener.ErrorOccurred += error;
            listener.StartService();
            return listener;
        }

        private static void StopListener(ref QuarorioHotFolderListener listener)
        {
            // The field is passed by ref so it is set to null, and a second call on a cleared
            // field does nothing.
            if (listener != null)
            {
                listener.TerminateService();
                listener.Dispose();
                listener = null;
            }
        }

        private void HotFolder_NewFileReceived(object sender, NewFileReceivedEventArgs e)
        {
            ImportReceivedFiles(e.Files, QuarorioExportImportConstantsEnums.QuarorioActionType.AutomaticImport, JobHotfolderImportErrorOccurred);
        }

        private void FtpHotFolder_NewFileReceived(object sender, NewFileReceivedEventArgs e)
        {
            ImportReceivedFiles(e.Files, QuarorioExportImportConstantsEnums.QuarorioActionType.AutomaticFtpDownloadImport, FtpJobDownloadErrorOccurred);
        }

        private void HotFolder_ErrorOccurred(object sender, ErrorOccurredEventArgs e)
        {
            OnError(JobHotfolderImportErrorOccurred, new QuarorioExportImportErrorOcuredEventArgs(e.ErrorMessage, QuarorioExportImportConstantsEnums.QuarorioExportImportError.ImportHotFolderListenerErrorOccurred));
        }

        private void FtpDownload_ErrorOccurred(object sender, ErrorOccurredEventArgs e)
        {
            OnError(FtpJobDownloadErrorOccurred, new QuarorioExportImportErrorOcuredEventArgs(e.ErrorMessage, QuarorioExportImportConstantsEnums.QuarorioExportImportError.DownloadFtpEngineErrorOccurred));
        }

        /// <summary>
        /// Imports each job file that arrived: what can be imported is saved, the file is then
        /// removed from the folder; errors are reported through errorEvent.
        /// </summary>
        private void ImportReceivedFiles(FileInfo[] files, QuarorioExportImportConstantsEnums.QuarorioActionType actionType, EventHandler<QuarorioExportImportErrorOcuredEventArgs> errorEvent)
        {
            foreach (FileInfo file in files)
            {
                // The lock is taken per file, not for the whole batch, so imports from both
                // listeners can interleave only between files.
                lock (_syncObject)
                {
                    IExportImportJob job = CreateExportImportJob();
                    job.FileName = file;
                    job.ActionType = actionType;
                    // JobCreated is raised before the import, so subscribers see the job before
                    // its forwarded events.
                    Raise(JobCreated, this, new QuarorioExportImportJobCreatedEventArgs(job, actionType));

                    QuarorioExportImportJobFinishedEventArgs finished;
                    Attach(job);
                    try
                    {
                        // Unlike Run, the import here runs synchronously on the calling thread.
                        if (job.Import(out finished))
                        {
                            // Every result that can be imported is chosen automatically; identical
                            // items, whose ImportPossible is false, are skipped.
                            foreach (IQuarorioImportCompareResult result in job.QuarorioImportCompareResults.Where(r => r.ImportPossible))
                            {
                                result.DoImport = true;
                            }
                            job.DeserializeSaveInColorProof();
                            // The file is deleted only after the save; on a failed import or an
                            // exception it stays in the folder.
                            file.Delete();
                        }
                        else
                        {
                            OnError(errorEvent, new QuarorioExportImportErrorOcuredEventArgs(finished.Message, finished.ErrorType));
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex);
                        OnError(errorEvent, new QuarorioExportImportErrorOcuredEventArgs(ex.Message, QuarorioExportImportConstantsEnums.QuarorioExportImportError.GeneralException));
                    }
                    finally
                    {
                        // Runs for every outcome, so each job's handlers are removed and its
                        // temporary resources released; a failing file does not stop the later
                        // ones.
                        Detach(job);
                        job.CleanTempResources();
                    }
                }
            }
        }

        #endregion

        #region Upload

        public void CancelCurrentRemoteJob(Guid id)
        {
            // This and the other upload methods forward to the engine created in Init.
            _uploadEngine.CancelCurrentJob(id);
        }

        public void UploadTask(IExportImportTask exportImportTask)
        {
            _uploadEngine.UploadTask(exportImportTask);
        }

        public void ShutDownUploadEngine()
        {
            // Does nothing when Init never created the engine.
            if (_uploadEngine != null)
            {
                _uploadEngine.ShutDown();
            }
        }

        public void ShutDownDownloadEngine()
        {
            if (_ftpDownloadEngine != null)
            {
                // The handler is removed before termination, so no error from the stopping engine
                // is forwarded; the field is then cleared, so HasActiveFtpDownloads reports false
                // afterwards.
                _ftpDownloadEngine.ErrorOccurred -= FtpDownload_ErrorOccurred;
                _ftpDownloadEngine.TerminateService();
                _ftpDownloadEngine.Dispose();
                _ftpDownloadEngine = null;
            }
        }

        public void GetUploadTasks()
        {
            _uploadEngine.GetUploadTasks();
        }

        public void ClearAllUploadedTasks()
        {
            _uploadEngine.ClearAllUploadedTasks();
        }

        public void ClearSelectedUploadedTasks(List<Guid> ids)
        {
            _uploadEngine.ClearSelectedUploadedTasks(ids);
        }

        public void CancelTasks(IList<Guid> tasksIds)
        {
            _uploadEngine.CancelTasks(tasksIds);
        }

        public IUploadTask GetUploadTask(Guid id)
        {
            return _uploadEngine.GetUploadTask(id);
        }

        #endregion
    }
}
