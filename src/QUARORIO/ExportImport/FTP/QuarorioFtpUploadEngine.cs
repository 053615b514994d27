/*
 * Runs remote-site uploads as a two-stage pipeline. An export thread packs each submitted task
 * into a job archive in its own temporary folder, then passes it to an upload thread that sends it
 * by FTP or moves it to a network share. Both stages take task IDs from their own queue under one
 * shared lock and leave the head in place until it is done, so a caller starts a thread only when
 * a queue goes from empty to one item. Status changes go to the task object and to the remote-job
 * database record. Cancellation works by setting a status that each stage rechecks between steps,
 * and finished tasks are pruned by the configured cleanup mode.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using BasicTools;
using BasicTools.Ftp;
using BasicTools.Logging;
using BasicTypes.Emailing;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;
using QUARORIO.CPTypes.RemoteProofing;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.Shared.Tools.Net.Email;
using QUARORIO.Tools;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.ExportImport.FTP
{
    /// <summary>
    /// Owns the in-memory task tables, the two worker threads and one FTP client shared by all
    /// uploads. Uploads run one after another on the upload thread, and each one reconfigures that
    /// client for its own target site.
    /// </summary>
    [Log("RemoteService")]
    class QuarorioFtpUploadEngine : TraceBase<QuarorioFtpUploadEngine>, IFtpUploadEngine
    {
        #region Constants

        /// <summary>
        /// Thread names only make the two worker threads recognisable in a debugger or thread dump;
        /// no logic depends on them.
        /// </summary>
        const string UploadThreadNameConstStr = "UploadEngine-UploadThread";
        const string ExportThreadNameConstStr = "UploadEngine-ExportThread";
        /// <summary>
        /// Folder created under the user temp path. Each task gets a GUID subfolder inside it, and
        /// DeleteTemporaryFile removes that subfolder as a whole.
        /// </summary>
        const string TemporaryExportedJobsDirectoryName = "QUARORIO_Temp_ExportUploadTasks";

        #endregion

        #region Fields

        /// <summary>
        /// Stamped onto each submitted task in UploadTask and listed as a detail line in the
        /// notification email.
        /// </summary>
        private readonly Version _cp05Version;
        private IRemoteSitePool _remoteSitePool;
        /// <summary>
        /// The single lock guarding both queues, both task dictionaries, the current-task fields
        /// and most status writes. The worker steps that read or change these take it.
        /// </summary>
        private readonly object _syncObject = new Object();
        /// <summary>
        /// Task IDs waiting for, or in, the archive stage. The head stays queued while it is
        /// processed and is removed afterwards, so Count &gt; 0 means the export thread is running
        /// or about to run.
        /// </summary>
        private readonly Queue<Guid> _exportQueue;
        /// <summary>
        /// Task IDs waiting for, or in, the transfer stage. As with the export queue, the head is
        /// removed only after its upload, email and event are finished.
        /// </summary>
        private readonly Queue<Guid> _uploadQueue;
        private Thread _exportThread;
        private Thread _uploadThread;
        /// <summary>
        /// Set to false only by ShutDown. Both worker loops test it before each item, so they stop
        /// after the item in progress.
        /// </summary>
        private bool _workingAllowed;
        /// <summary>
        /// All known tasks by ID. This covers tasks submitted in this session and tasks read back
        /// from the database by LoadUploadTasks.
        /// </summary>
        private Dictionary<Guid, FtpUploadTask> _uploadTasks;
        /// <summary>
        /// Export objects keyed by the same ID as their upload task. Entries are added only in
        /// UploadTask, so tasks loaded from the database have none, and GetCurrentUploadJob and
        /// CreateCustomRemoteSite find no job for them.
        /// </summary>
        private readonly Dictionary<Guid, IExportImportTask> _exportTasks;

        /// <summary>
        /// Task the export thread is working on. The export event handlers write status into it,
        /// and it is null when the head ID was not present in both dictionaries.
        /// </summary>
        private FtpUploadTask _currentExportTask;
        /// <summary>
        /// Task the upload thread is working on. It is also read from other threads by the FTP
        /// progress handler, ShutDown, CancelCurrentJob and CancelTasksThread.
        /// </summary>
        private FtpUploadTask _currentUploadTask;

        /// <summary>
        /// Created once in the constructor and reused for every FTP upload; ShutDown disposes it.
        /// </summary>
        private readonly IFtpClient _ftpClient;
        private IExportImportSystem _cpSystem;
        /// <summary>
        /// Rebuilt by SetCredentials before each notification email.
        /// </summary>
        private EmailClient _emailClient;
        private IDbRemoteJob _remoteJob;

        /// <summary>
        /// True while either queue still holds an ID. Because heads are only removed after they
        /// finish, this includes the item a worker is processing right now.
        /// </summary>
        public bool HasActiveUploads
        {
            get
            {
                var res = false;

                lock (_syncObject)
                {
                    res = _exportQueue.Count > 0 || _uploadQueue.Count > 0;
                }

                return res;
            }
        }

        #endregion

        #region IFtpUploadEngine

        /// <summary>
        /// Creates empty tables and subscribes the progress handler once for the engine's lifetime.
        /// Nothing touches the database until Init supplies the system.
        /// </summary>
        public QuarorioFtpUploadEngine(Version cp05Version)
        {
            _cp05Version = cp05Version;
            _exportQueue = new Queue<Guid>();
            _uploadQueue = new Queue<Guid>();
            _uploadTasks = new Dictionary<Guid, FtpUploadTask>();
            _exportTasks = new Dictionary<Guid, IExportImportTask>();
            _workingAllowed = true;

            _ftpClient = new QuarorioFtpClient();
            _ftpClient.FtpProgressChanged += _ftpClient_FtpProgressChanged;
        }

        /// <summary>
        /// Must run before UploadTask, GetUploadTasks or the clear calls, since those use
        /// _remoteJob and the cleanup settings in _cpSystem. It ends by merging the stored remote
        /// jobs into _uploadTasks.
        /// </summary>
        public void Init(IExportImportSystem cpSystem)
        {
            _remoteSitePool = cpSystem.RemoteSitePool;
            _cpSystem = cpSystem;
            _remoteJob = cpSystem.SystemDB.Entities.RemoteJob;
            LoadUploadTasks();
        }

        /// <summary>
        /// Sets the archive path, copies any MxN profiles next to it, registers the task under a
        /// new GUID, saves it and queues it for export. The whole sequence runs under the lock, so
        /// the export thread never sees a half-registered task. The task must be an
        /// IExportImportJob, because CopyDynamicOCProfileForUpload dereferences it through that
        /// interface.
        /// </summary>
        public void UploadTask(IExportImportTask exportImportTask)
        {
            if (exportImportTask == null)
            {
                throw new ArgumentNullException("exportImportTask");
            }

            lock (_syncObject)
            {
                exportImportTask.CP05Version = _cp05Version;

                CreateTemporaryArchivePath(exportImportTask);
                CopyDynamicOCProfileForUpload(exportImportTask);
                // FileName was just set by CreateTemporaryArchivePath, so the upload task's
                // FilePath points at the archive that the export will create inside the task's
                // GUID folder.
                var uploadTask = new FtpUploadTask(Guid.NewGuid(), exportImportTask.RemoteSiteID, exportImportTask.FileName.FullName, exportImportTask.RemoteSiteName);
                _exportTasks.Add(uploadTask.ID, exportImportTask);
                _uploadTasks.Add(uploadTask.ID, uploadTask);
                Trace(TraceLevels.RemoteService, "ExportImport Task full name: " + exportImportTask.FileName.FullName);
                // Pruning happens on each submission, while the lock that PerformTaskCleanup
                // relies on is held.
                PerformTaskCleanup();

                uploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_Initialization_StatusMessage;
                _remoteJob.SaveData(uploadTask);
                _exportQueue.Enqueue(uploadTask.ID);

                // Only the step from an empty queue to one item starts a thread. If items are
                // already queued, the running export thread will reach this one, because it
                // decides to stop only after finding the queue empty under this same lock.
                if (_exportQueue.Count != 1)
                {
                    return;
                }

                StartExportThread();
            }
        }

        /// <summary>
        /// Clearing _workingAllowed first lets both loops stop at their next check. Active tasks
        /// are then recorded as cancelled, and each thread gets up to five seconds before it is
        /// aborted.
        /// </summary>
        public void ShutDown()
        {
            try
            {
                _workingAllowed = false;

                if (_currentUploadTask != null)
                {
                    if (_currentUploadTask.FtpUploadStatus == FtpUploadStatus.Initializing ||
                                                       _currentUploadTask.FtpUploadStatus == FtpUploadStatus.CreatedArchive ||
                                                       _currentUploadTask.FtpUploadStatus == FtpUploadStatus.ConnectingToFtp ||
                                                       _currentUploadTask.FtpUploadStatus == FtpUploadStatus.Uploading)
                    {
                        // Cancelling the transfer lets the upload thread leave its current upload
                        // before the join below.
                        _ftpClient.CancelUpload();

                        _currentUploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_TransfterCanceledByUser_StatusMessage;
                        _currentUploadTask.IsCancelled = true;
                        _remoteJob.UpdateRemoteJob(_currentUploadTask);
                    }
                }

                if (_exportThread != null)
                {
                    // Join(5000) waits at most five seconds. A thread still alive after that is
                    // aborted, which raises ThreadAbortException inside it and ends in that
                    // procedure's catch block.
                    _exportThread.Join(5000);

                    if (_exportThread.IsAlive)
                    {
                        _exportThread.Abort();
                    }
                }

                if (_uploadThread != null)
                {
                    _uploadThread.Join(5000);

                    if (_uploadThread.IsAlive)
                    {
                        _uploadThread.Abort();
                    }
                }

                // Archives already built but not yet sent are deleted. Every task still in an
                // active state is stored as cancelled, so the database records no longer show them
                // as running.
                foreach (var taskGuid in _uploadTasks.Keys)
                {
                    var uploadTask = _uploadTasks[taskGuid];

                    if (uploadTask.FtpUploadStatus == FtpUploadStatus.CreatedArchive)
                    {
                        DeleteTemporaryFile(uploadTask);
                    }

                    if (uploadTask.FtpUploadStatus == FtpUploadStatus.Initializing |
                        uploadTask.FtpUploadStatus == FtpUploadStatus.Uploading |
                        uploadTask.FtpUploadStatus == FtpUploadStatus.CreatedArchive |
                        uploadTask.FtpUploadStatus == FtpUploadStatus.ConnectingToFtp)
                    {
                        uploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_TransfterCanceledByUser_StatusMessage;
                        uploadTask.IsCancelled = true;
                        _remoteJob.UpdateRemoteJob(uploadTask);
                    }
                }

                // The table is emptied only after the loop, because a Dictionary cannot be changed
                // while its keys are being enumerated.
                _uploadTasks.Clear();
                _ftpClient.Dispose();
            }
            catch (Exception ex)
            {
                // An exception at any step is logged, and the remaining shutdown steps are
                // skipped.
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Prunes old tasks synchronously and then reloads stored records into _uploadTasks on a
        /// background thread, so the caller returns before the database read completes.
        /// </summary>
        public void GetUploadTasks()
        {
            try
            {
                lock (_syncObject)
                {
                    PerformTaskCleanup();
                }

                // The reload runs on a background thread, while the cleanup above runs on the
                // calling thread under the lock.
                var thrd = new Thread(SentTasksToClients)
                {
                    CurrentCulture = Thread.CurrentThread.CurrentCulture,
                    CurrentUICulture = Thread.CurrentThread.CurrentUICulture
                };

                thrd.Start();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Only finished tasks (failed, completed or cancelled) are removed, and active ones stay.
        /// IDs are collected first and removed after the loop, because a Dictionary cannot be
        /// changed while it is being enumerated.
        /// </summary>
        public void ClearAllUploadedTasks()
        {
            try
            {
                lock (_syncObject)
                {
                    var taskIdsToUpdate = new List<Guid>();

                    foreach(var keyValueTask in _uploadTasks)
                    {
                        if((keyValueTask.Value.FtpUploadStatus == FtpUploadStatus.UploadFailed) ||
                                    (keyValueTask.Value.FtpUploadStatus == FtpUploadStatus.UploadCompleted) ||
                                    (keyValueTask.Value.FtpUploadStatus == FtpUploadStatus.UploadCancelled))
                            {
                                // Marked Deleted and saved before the record is removed in the
                                // bulk delete below.
                                keyValueTask.Value.FtpUploadStatus = FtpUploadStatus.Deleted;
                                _remoteJob.UpdateRemoteJob(keyValueTask.Value);
                                taskIdsToUpdate.Add(keyValueTask.Key);
                            }
                    }

                    foreach (var taskGuid in taskIdsToUpdate)
                    {
                        _uploadTasks.Remove(taskGuid);
                        // The export object goes too, so no reference to the finished task remains
                        // in memory.
                        _exportTasks.Remove(taskGuid);
                    }

                    if (taskIdsToUpdate.Count > 0)
                    {
                        _remoteJob.DeleteRemoteJobs(taskIdsToUpdate);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Applies the same finished-only filter as ClearAllUploadedTasks, but only to the given
        /// IDs. IDs not held in memory, or still active, stay in the tables.
        /// </summary>
        public void ClearSelectedUploadedTasks(List<Guid> ids)
        {
            try
            {
                lock (_syncObject)
                {
                    var taskIdsToUpdate = new List<Guid>();

                    foreach (var id in ids)
                    {
                        FtpUploadTask uploadTask = null;

                        if (_uploadTasks.TryGetValue(id, out uploadTask))
                        {
                            if ((uploadTask.FtpUploadStatus == FtpUploadStatus.UploadFailed) ||
                                (uploadTask.FtpUploadStatus == FtpUploadStatus.UploadCompleted) ||
                                (uploadTask.FtpUploadStatus == FtpUploadStatus.UploadCancelled))
                            {
                                uploadTask.FtpUploadStatus = FtpUploadStatus.Deleted;
                                taskIdsToUpdate.Add(id);
                            }
                        }
                    }

                    foreach (var taskGuid in taskIdsToUpdate)
                    {
                        _uploadTasks.Remove(taskGuid);
                        _exportTasks.Remove(taskGuid);
                    }

                    if (taskIdsToUpdate.Count > 0)
                    {
                        _remoteJob.DeleteRemoteJobs(taskIdsToUpdate);
                    }
                    else
                    {
                        _remoteJob.DeleteRemoteJobs(ids);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Cancellation runs on a background thread, so the caller does not wait for the lock,
        /// which the worker threads hold during their status updates.
        /// </summary>
        public void CancelTasks(IList<Guid> tasksIds)
        {
            try
            {
                var checkTimeoutingTasksThread = new Thread(CancelTasksThread)
                {
                    CurrentCulture = Thread.CurrentThread.CurrentCulture,
                    CurrentUICulture = Thread.CurrentThread.CurrentUICulture
                };

                checkTimeoutingTasksThread.Start(tasksIds);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Prefers the live in-memory object, whose status and progress the workers keep updating.
        /// An ID not held in memory is read from the database instead.
        /// </summary>
        public IFtpUploadTask GetUploadTask(Guid id)
        {
            if (_uploadTasks.ContainsKey(id)) 
            {
                FtpUploadTask task;
                _uploadTasks.TryGetValue(id, out task);
                return task;
            }
            
            return _remoteJob.GetData(id);
        }

        /// <summary>
        /// Sets the status to UploadCancelled without stopping an FTP transfer in progress. The
        /// export and upload stages recheck this status between steps and stop writing further
        /// status once they see it. When the ID is the current one, both blocks change the same
        /// object, since _currentUploadTask is taken from _uploadTasks.
        /// </summary>
        public void CancelCurrentJob(Guid id)
        {
            if (_currentUploadTask != null)
            {
                if (_currentUploadTask.ID.Equals(id))
                {
                    _currentUploadTask.FtpUploadStatus = FtpUploadStatus.UploadCancelled;                  
                    _currentUploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_TransfterCanceledByUser_StatusMessage;
                    _remoteJob.UpdateRemoteJob(_currentUploadTask); 
                }
            }

            if (_uploadTasks != null && _uploadTasks.ContainsKey(id))
            {
                FtpUploadTask currentUploadTask = null;

                _uploadTasks.TryGetValue(id, out currentUploadTask);
                currentUploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_TransfterCanceledByUser_StatusMessage;
                currentUploadTask.FtpUploadStatus = FtpUploadStatus.UploadCancelled;
                _remoteJob.UpdateRemoteJob(currentUploadTask);
            }
        }

        #endregion

        #region Export/Upload

        /// <summary>
        /// Called with the lock held, from UploadTask and from the export thread's catch block. The
        /// new thread copies the caller's culture, so localized status text and formatted values
        /// match the caller.
        /// </summary>
        private void StartExportThread()
        {
            _exportThread = new Thread(FtpUploadEngineExportProcedure)
            {
                CurrentCulture = Thread.CurrentThread.CurrentCulture,
                CurrentUICulture = Thread.CurrentThread.CurrentUICulture,
                Name = ExportThreadNameConstStr
            };

            _exportThread.Start();
        }

        /// <summary>
        /// Loop for the archive stage. It peeks the head ID and builds the archive outside the
        /// lock. Then, under the lock, it dequeues the ID and either passes it to the upload queue
        /// or deletes its temporary files. It exits when the queue is empty or _workingAllowed is
        /// cleared.
        /// </summary>
        private void FtpUploadEngineExportProcedure()
        {
            var doRunLoop = true;

            try
            {
                while (_workingAllowed & doRunLoop)
                {
                    Trace(TraceLevels.RemoteService, "ftp: into FtpUploadEngineExportProcedure - working");

                    IExportImportTask task = null;
                    Guid taskGuid;
                    var doExport = false;

                    lock (_syncObject)
                    {
                        // Peek, not Dequeue: the head stays queued during the export, so
                        // UploadTask sees a count above one and does not start a second export
                        // thread.
                        taskGuid = _exportQueue.Peek();
                        // An ID not present in both tables is skipped without an export.
                        // _currentExportTask becomes null, so no folder is deleted for it
                        // afterwards.
                        if (_exportTasks.ContainsKey(taskGuid) && _uploadTasks.ContainsKey(taskGuid))
                        {
                            task = _exportTasks[taskGuid];
                            _currentExportTask = _uploadTasks[taskGuid];

                            // A task cancelled while waiting in the queue is not exported.
                            // exportResult then stays false, and the else branch below deletes its
                            // folder.
                            if (_currentExportTask.FtpUploadStatus != FtpUploadStatus.UploadCancelled)
                            {
                                doExport = true;
                                _currentExportTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_CreatingArchive_StatusMessage;
                                _remoteJob.UpdateRemoteJob(_currentExportTask);
                            }
                        }
                        else
                        {
                            _currentExportTask = null;
                        }
                    }

                    var exportResult = false;

                    if (doExport == true)
                    {
                        // Export runs outside the lock, so other calls and the event handlers,
                        // which take the lock themselves, are not blocked for its whole duration.
                        exportResult = Export(task);
                    }

                    lock (_syncObject)
                    {
                        if (_exportQueue.Contains(taskGuid))
                        {
                            // Removes the head that was peeked at the top of this iteration.
                            _exportQueue.Dequeue();
                        }

                        // The stop decision is made under the same lock as UploadTask's enqueue,
                        // so an ID that arrives is either seen by this loop or triggers a new
                        // thread.
                        if (_exportQueue.Count == 0)
                            doRunLoop = false;

                        var cancelRequest = false;

                        if (_currentExportTask != null && _currentExportTask.FtpUploadStatus == FtpUploadStatus.UploadCancelled)
                        {
                            cancelRequest = true;
                        }

                        // Successful, uncancelled archives move to the upload stage. The upload
                        // thread is started only when this leaves exactly one ID in the upload
                        // queue, the same rule as on the export side.
                        if (exportResult && cancelRequest == false)
                        {
                            _uploadQueue.Enqueue(taskGuid);

                            if (_uploadQueue.Count == 1)
                            {
                                _uploadThread = new Thread(FtpUploadEngineUploadProcedure)
                                {
                                    CurrentCulture = Thread.CurrentThread.CurrentCulture,
                                    CurrentUICulture = Thread.CurrentThread.CurrentUICulture,
                                    Name = UploadThreadNameConstStr
                                };

                                _uploadThread.Start();
                            }
                        }
                        else
                        {
                            // Failed or cancelled exports have their GUID folder removed here. The
                            // inner lock is on the object already held, which Monitor allows on
                            // the same thread.
                            lock (_syncObject)
                            {
                                if (_currentExportTask != null)
                                {
                                    DeleteTemporaryFile(_currentExportTask);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An error in the loop ends the export thread. The head task is removed from the
                // queue, and a new thread is started for anything still queued.
                Logging.LogException(ex);
                lock (_syncObject)
                {
                    if (_currentExportTask != null)
                    {
                        DeleteTemporaryFile(_currentExportTask);
                    }

                    if (_currentExportTask != null && _exportQueue.Count > 0 && _exportQueue.Peek() == _currentExportTask.ID)
                    {
                        _exportQueue.Dequeue();
                    }

                    if (_workingAllowed && _exportQueue.Count > 0)
                    {
                        StartExportThread();
                    }
                }
            }
        }

        /// <summary>
        /// Loop for the transfer stage. Each pass peeks the head, runs Upload unless the task is
        /// cancelled, sends the notification and writes the application event, then dequeues. An
        /// exception ends the thread after deleting the archive of the task in progress.
        /// </summary>
        private void FtpUploadEngineUploadProcedure()
        {
            var doRunLoop = true;

            try
            {
                while (_workingAllowed & doRunLoop)
                {
                    Trace(TraceLevels.RemoteService, "ftp: into FtpUploadEngineUploadProcedure - working");

                    var doUpload = false;

                    lock (_syncObject)
                    {
                        var taskGuid = _uploadQueue.Peek();
                        if (_uploadTasks.ContainsKey(taskGuid))
                        {
                            _currentUploadTask = _uploadTasks[taskGuid];
                            // A task cancelled while queued is skipped. doUpload is false, so no
                            // email or event is written, and the task is still dequeued below.
                            doUpload = _currentUploadTask.FtpUploadStatus != FtpUploadStatus.UploadCancelled;
                        }
                        else
                        {
                            _currentUploadTask = null;
                        }
                    }

                    var uploadResult = false;

                    if (doUpload == true)
                    {
                        Trace(TraceLevels.RemoteService, "ftp: doUpload is " + doUpload);
                        uploadResult = Upload();

                        var cancelRequest = false;

                        lock (_syncObject)
                        {
                            // Upload can return true while leaving another status in place, for
                            // example when it stops on a cancel, so the email requires both the
                            // true result and an UploadCompleted status.
                            cancelRequest = _currentUploadTask.FtpUploadStatus == FtpUploadStatus.UploadCompleted;
                        }

                        if (uploadResult && cancelRequest)
                        {
                            SendUploadJobNotificationEmail();
                        }

                        var needsPassword = false;

                        // The application event is written for each attempted upload, whether it
                        // succeeded or failed. A task without a known export object gives no job
                        // and only a log line.
                        var job = GetCurrentUploadJob(out needsPassword);
                        if (job != null)
                        {
                            _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Resources.RemoteSite,
                                GenerateAppEventMessage(job, uploadResult));
                        }
                        else
                        {
                            Logging.LogMessage("FtpUploadEngineUploadProcedure: No job");
                        }
                    }

                    lock (_syncObject)
                    {
                        // Dequeued only after the whole item is done, which keeps the count at one
                        // or more while Upload runs, so no second upload thread is started.
                        _uploadQueue.Dequeue();

                        if (_uploadQueue.Count == 0)
                            doRunLoop = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                lock (_syncObject)
                {
                    if (_currentUploadTask != null)
                    {
                        DeleteTemporaryFile(_currentUploadTask);
                    }
                }
            }
        }

        /// <summary>
        ///  Returns the import/export job corresponding to the current upload task tracked by the QuarorioFtpUploadEngine.
        /// </summary>
        private IJob GetCurrentUploadJob(out bool needsPassword)
        {
            IJob job = null;

            needsPassword = false;            

            // Only tasks submitted in this session are in _exportTasks, and only IExportImportJob
            // objects carry a job. Any other case returns null with needsPassword false.
            if(_currentUploadTask != null && _exportTasks.ContainsKey(_currentUploadTask.ID))
            {
                var exportImportJob = _exportTasks[_currentUploadTask.ID] as IExportImportJob;
                if(exportImportJob != null)
                {
                    job = exportImportJob.ImportExportJob;
                    needsPassword = exportImportJob.UsePasswordProtection;
                }
            }

            return job;
        }

        /// <summary>
        /// Creates a notification email and adds it to the queue which sends it.
        /// </summary>
        private void SendUploadJobNotificationEmail()
        {
            try
            {
                var remoteSite = _remoteSitePool.GetRemoteSite(_currentUploadTask.RemoteSiteID);

                if (remoteSite != null)
                {
                    // Nothing is sent unless the site exists and the SMTP server, the sender
                    // address and the site's To address are all non-empty.
                    if (!string.IsNullOrEmpty(_cpSystem.CP05EmailSettings.SmtpServer) &&
                        !string.IsNullOrEmpty(_cpSystem.CP05EmailSettings.SenderEmailAddress) &&
                        !string.IsNullOrEmpty(remoteSite.EmailTo))
                    {
                        var needsPassword = false;
                        var job = GetCurrentUploadJob(out needsPassword);
                        var spliter = new[] { ';', ',' };

                        var templatePath = DetermineTemplateFilePath("CP05GenericEmailTemplate");
                        var sender = _cpSystem.CP05EmailSettings.SenderEmailAddress;
                        string to = remoteSite.EmailTo;
                        string cc = remoteSite.EmailCc;
                        string bcc = remoteSite.EmailBcc;
                        string[] toLst = {};
                        string[] ccLst = { };
                        string[] bccLst = { };
                        var subject = GenerateSubject(job);
                        var xmlXslt = PrepareEmailTemplateXml(job, remoteSite, needsPassword);

                        // An empty Bcc becomes null, so the split below is skipped and bccLst
                        // stays the empty array.
                        if (string.IsNullOrEmpty(remoteSite.EmailBcc))
                        {
                            bcc = null;
                        }

                        // The sender is always copied in. An empty Cc becomes just the sender, and
                        // a Cc that lacks the sender gets ", " and the sender appended: Cc "A"
                        // with sender "S" becomes "A, S".
                        if (string.IsNullOrEmpty(cc))
                        {
                            cc += _cpSystem.CP05EmailSettings.SenderEmailAddress;
                        }
                        else if (!cc.Contains(_cpSystem.CP05EmailSettings.SenderEmailAddress) &&
                                 !string.IsNullOrEmpty(_cpSystem.CP05EmailSettings.SenderEmailAddress))
                        {
                            cc = cc + ", " + _cpSystem.CP05EmailSettings.SenderEmailAddress;
                        }

                        // To, Cc and Bcc are split on both ';' and ','.
                        toLst = to.Split(spliter);
                        ccLst = cc.Split(spliter);
                        if(!string.IsNullOrEmpty(bcc))
                        {
                            bccLst = bcc.Split(spliter);
                        }

                        SetCredentials();

                        // A non-empty return value is treated as error text. A failure event is
                        // written, and the exception thrown is caught below and logged, so the
                        // upload result is unaffected.
                        var errors = _emailClient.SendMailAsync(job.ID, sender, toLst, ccLst, bccLst,
                            subject,
                            templatePath, xmlXslt);

                        if(!string.IsNullOrEmpty(errors))
                        {
                            _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Resources.ApplicationEventSource_Email, Resources.ApplicationEvent_FtpUploadEmail_SendingFailed);
                            throw new Exception(errors);
                        }
                        else
                        {
                            _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Resources.ApplicationEventSource_Email, Resources.ApplicationEvent_FtpUploadEmail_Sent);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Adds "&lt;name&gt;-p&lt;page&gt;", using the page text returned by IncrementPageNumber;
        /// a null image adds nothing.
        /// </summary>
        private void AddPageNumber(ref List<string> images, IImage image)
        {
            if (image == null)
            {
                return;
            }
            string pageNum = Tools.QuarorioImagePageNumberHelper.IncrementPageNumber(image.PageNumber);
            string page = string.Format("{0}-p{1}", image.Name, pageNum);
            images.Add(page);
        }

        /// <summary>
        /// Counts case-insensitive, culture-invariant matches of the path among all images. Two or
        /// more matches, the image itself included, mean several pages share one file; three images
        /// from the same file give a count of 3 and true.
        /// </summary>
        private bool CheckForMultipageFile(string imageFileName, IList<IImage> images)
        {
            bool isMultipageFile = false;
            int counter = 0;
            int imageCount = images.Count;
            for (int i = 0; i < imageCount; i++)
            {
                int retVal = string.Compare(imageFileName, images[i].FilePathName, true, CultureInfo.InvariantCulture);
                if (retVal == 0)
                {
                    counter++;
                }
            }
            if (counter > 1)
            {
                isMultipageFile = true;
            }

            return isMultipageFile;
        }

        /// <summary>
        /// The job name falls back to the archive file name when the job has no file path, so an
        /// archive path ending in MyJob.job gives MyJob.
        /// </summary>
        private string GenerateAppEventMessage(IJob job, bool jobSuccess)
        {
            string images = GetImageListText(job);

            var jobName = string.IsNullOrEmpty(job.FilePathName)
                ? Path.GetFileNameWithoutExtension(_currentUploadTask.FilePath)
                : Path.GetFileNameWithoutExtension(job.FilePathName);

            return Resources.RemoteSiteUploadMessageFormat(
                jobSuccess ? Resources.RemoteSiteResultSuccess : Resources.RemoteSiteResultFail, jobName,
                images);
        }

        /// <summary>
        /// The subject is the formatted subject text, a period, the Images label and the same image
        /// text used for the application event.
        /// </summary>
        private string GenerateSubject(IJob job)
        {
            string res = string.Empty; ;
            string jobName = string.IsNullOrEmpty(job.FilePathName) ?
                    Path.GetFileNameWithoutExtension(_currentUploadTask.FilePath) : Path.GetFileNameWithoutExtension(job.FilePathName);

            res = string.Format(QuarorioExportImportResource.QuarorioExportImportJob_GetExportEmailSubject_JobEmailExportSubject, _cpSystem.ProductInfo.ProductCaption, jobName);

            res = res + "." + Resources.Images + GetImageListText(job);

            return res;
        }

        private string GetImageListText(IJob job)
        {
            List<string> imageLst = GetImageNamesFromJob(job);

            // An empty list gives an empty image text.
            string images = imageLst.Count > 0 ? imageLst[0] : string.Empty;

            // At most the first three names are listed, with And_Others added when there are more.
            // For five names: name 1, then names 2 and 3 through SeparatedListValuesFormat, then
            // And_Others. For two names only names 1 and 2 appear.
            int min = imageLst.Count < 3 ? imageLst.Count : 3;
            for (var i = 1; i < min; i++)
            {
                images += Resources.SeparatedListValuesFormat(imageLst[i]);
            }

            if (imageLst.Count > 3)
            {
                images += Resources.And_Others;
            }

            return images;
        }

        /// <summary>
        /// Images whose file holds several pages get a page suffix so each page stays
        /// distinguishable, while single-file images keep their plain name.
        /// </summary>
        private List<string> GetImageNamesFromJob(IJob job)
        {
            List<string> imageNames = new List<string>();
            List<IImage> images = GetImagesFromJob(job);
            for (int i = 0; i < images.Count; i++)
            {
                if (!CheckForMultipageFile(images[i].FilePathName, images))
                {
                    imageNames.Add(images[i].Name);
                }
                else
                {
                    AddPageNumber(ref imageNames, images[i]);
                }
            }
            return imageNames;
        }

        /// <summary>
        /// Looks only one level down: the job's top-level frames and the images directly inside
        /// them. Other elements are skipped.
        /// </summary>
        private static List<IImage> GetImagesFromJob(IJob job)
        {
            var images = new List<IImage>();

            foreach (IJobElement jm in job.ReadOnlyChildsList)
            {
                var frame = jm as IFrame;

                if (frame == null)
                    continue;

                foreach (IJobElement fm in frame.ReadOnlyChildsList)
                {
                    var image = fm as IImage;

                    if (image != null)
                        images.Add(image);
                }
            }

            return images;
        }

        /// <summary>
        /// Builds the XML that the XSLT template turns into the email body. The job name comes from
        /// job.Name or the archive file name with ".job" removed, and the file location is rebuilt
        /// from the site settings.
        /// </summary>
        private string PrepareEmailTemplateXml(IJob job, IGMGRemoteSite remoteSite, bool needsPassword)
        {
            var jobName = string.Empty;

            if (!string.IsNullOrEmpty(job.Name))
            {
                jobName = job.Name;
            }
            else
            {
                jobName = Path.GetFileName(_currentUploadTask.FilePath);
            }

            // Replace removes every ".job" occurrence in the name, so "MyJob.job" becomes "MyJob".
            if (jobName.Contains(".job"))
                jobName = jobName.Replace(".job", "");

            var passwordRequired = string.Empty;
            if (needsPassword) passwordRequired = QuarorioExportImportResource.PrepareEmailTemplateXml_PasswordRequired_Yes;
            else passwordRequired = QuarorioExportImportResource.PrepareEmailTemplateXml_PasswordRequired_No;

            string fileLocation;
            if (remoteSite.AutomaticTransferType == AutomaticTransferType.Ftp)
            {
                var prefix = string.Empty;
                var prefix2 = string.Empty;

                if (!remoteSite.FtpServerUrl.StartsWith("ftp://"))
                {
                    prefix2 = "ftp://";
                }

                if (!remoteSite.FtpTargetDirectory.StartsWith("/"))
                {
                    prefix = "/";
                }

                fileLocation = prefix2 + remoteSite.FtpServerUrl + prefix + remoteSite.FtpTargetDirectory + "/" + jobName + ".job";
            }
            else
            {
                var prefix = string.Empty;

                if (!remoteSite.NetworkLocation.StartsWith(@"\\"))
                {
                    prefix = @"\\";
                }

                fileLocation = prefix + remoteSite.NetworkLocation + @"\" + jobName + ".job";
            }

            var xmlXslt = new EmailSerializationClass
            {
                Intro = string.Format(QuarorioExportImportResource.QuarorioExportImportEmail_Intro, _cpSystem.ProductInfo.ProductCaption),
                Eventname = string.Format(QuarorioExportImportResource.QuarorioExportImportJob_PrepareEmailTemplateXml_JobExportFirstLineEmailText, _cpSystem.CP05EmailSettings.SenderEmailAddress),
                Disclaimerexplanation = string.Format(QuarorioExportImportResource.QuarorioExportImportEmail_Disclaimerexplanation, _cpSystem.ProductInfo.ProductCaption),
                Disclaimeraction = string.Format(QuarorioExportImportResource.QuarorioExportImportEmail_Disclaimeraction, _cpSystem.ProductInfo.ProductCaption),
                CompanyWebAdress = _cpSystem.ProductInfo.CompanyWebAddress,
                CompanyWebLogo = _cpSystem.ProductInfo.CompanyWebLogo
            };

            var xslt = new EmailDetailsSerializationClass();

            xslt.Details.Add(new EmailDetailSerializationClass(QuarorioExportImportResource.PrepareEmailTemplateXml_Job_JobName, jobName));
            // DateTime.Now.ToString() formats with the current culture, which this thread took
            // from the thread that started it.
            xslt.Details.Add(new EmailDetailSerializationClass(QuarorioExportImportResource.PrepareEmailTemplateXml_Common_ExportImportDate, DateTime.Now.ToString()));
            xslt.Details.Add(new EmailDetailSerializationClass(QuarorioExportImportResource.PrepareEmailTemplateXml_Common_FileLocation, fileLocation, true));
            xslt.Details.Add(new EmailDetailSerializationClass(QuarorioExportImportResource.PasswordProtection, passwordRequired));            
            xslt.Details.Add(new EmailDetailSerializationClass(QuarorioExportImportResource.QuarorioExportImportEmail_CPVersion, _cp05Version.ToString()));

            xmlXslt.EventDetails.Add(xslt);

            return xmlXslt.GetXml();
        }

        /// <summary>
        /// Resolves &lt;suite app data&gt;\Email Templates\&lt;name&gt;.xslt. ChangeExtension adds
        /// the extension because the name passed in has none.
        /// </summary>
        private string DetermineTemplateFilePath(string templateFileName)
        {
            const string emailTemplatesFolderName = "Email Templates";
            return Path.Combine(Path.Combine(BasicTools.SoftwareSuiteEnvironment.GetAppDataPathForSuite(), emailTemplatesFolderName), Path.ChangeExtension(templateFileName, ".xslt"));
        }

        /// <summary>
        /// The two conditions overlap. If one of user name and password is set and the other is
        /// empty, both blocks run and the credentialed client built second is kept. With both empty
        /// only the plain client is built; with both set only the credentialed one.
        /// </summary>
        private void SetCredentials()
        {
            if (string.IsNullOrEmpty(_cpSystem.CP05EmailSettings.UserName) | string.IsNullOrEmpty(_cpSystem.CP05EmailSettings.Password))
            {
                _emailClient = new EmailClient(_cpSystem.CP05EmailSettings.SmtpServer, _cpSystem.CP05EmailSettings.SmtpPort, _cpSystem.CP05EmailSettings.UseSSL);
            }

            if (!string.IsNullOrEmpty(_cpSystem.CP05EmailSettings.UserName) | !string.IsNullOrEmpty(_cpSystem.CP05EmailSettings.Password))
            {
                _emailClient = new EmailClient(_cpSystem.CP05EmailSettings.SmtpServer, _cpSystem.CP05EmailSettings.SmtpPort, _cpSystem.CP05EmailSettings.UserName, _cpSystem.CP05EmailSettings.Password, _cpSystem.CP05EmailSettings.UseSSL);
            }
        }

        /// <summary>
        /// Subscribes the four status handlers only for this call and removes them in finally, so
        /// events from one task never update another task's record. Any exception becomes a false
        /// result.
        /// </summary>
        private bool Export(IExportImportTask exportImportTask)
        {
            var res = true;

            try
            {
                exportImportTask.ErrorOcured += uploadTask_ErrorOcured;
                exportImportTask.ExportImportInterrupted += uploadTask_ExportImportInterrupted;
                exportImportTask.JobChanged += uploadTask_JobChanged;
                exportImportTask.JobFinished += uploadTask_JobFinished;

                res = exportImportTask.Export();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                res = false;
            }
            finally
            {
                try
                {
                    exportImportTask.ErrorOcured -= uploadTask_ErrorOcured;
                    exportImportTask.ExportImportInterrupted -= uploadTask_ExportImportInterrupted;
                    exportImportTask.JobChanged -= uploadTask_JobChanged;
                    exportImportTask.JobFinished -= uploadTask_JobFinished;
                }
                catch { }
            }

            return res;
        }

        /// <summary>
        /// Sends the archive of _currentUploadTask and returns true on success. The target comes
        /// from the site pool, or from the first image's process definition when the task has no
        /// site ID. Each status write rechecks UploadCancelled under the lock, because
        /// CancelCurrentJob can change the status from another thread, and a cancelled task gets no
        /// further status writes.
        /// </summary>
        private bool Upload()
        {
            var res = true;

            try
            {
                Trace(TraceLevels.RemoteService, "ftp: into Upload");

                IGMGRemoteSite remoteSite = null;
                // Guid.Empty marks a task without a configured site; its target is then built from
                // the job's process definition.
                if(_currentUploadTask.RemoteSiteID != Guid.Empty)
                {
                    remoteSite = _remoteSitePool.GetRemoteSite(_currentUploadTask.RemoteSiteID);
                }
                else
                {
                    remoteSite = CreateCustomRemoteSite();
                }

                if (remoteSite != null)
                {
                    if (remoteSite.AutomaticTransferType == AutomaticTransferType.Ftp)
                    {
                        var messageFormated  = string.Empty;
                        var cancelRequest = false;

                        lock (_syncObject)
                        {
                            cancelRequest = _currentUploadTask.FtpUploadStatus == FtpUploadStatus.UploadCancelled;

                            if (!cancelRequest)
                            {
                                _currentUploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_ConnectingToFtp_StatusMessage;
                                _currentUploadTask.FtpUploadStatus = FtpUploadStatus.ConnectingToFtp;
                                _remoteJob.UpdateRemoteJob(_currentUploadTask);
                            }
                        }

                        // Returns true without contacting the server. The upload thread still
                        // sends no email, because the status is UploadCancelled.
                        if (cancelRequest)
                        {

                            Trace(TraceLevels.Warning, "ftp: stop Upload");

                            return res;
                        }

                        // The shared client is reconfigured for each upload, so its host and
                        // credentials belong to the current task's site.
                        _ftpClient.Host = remoteSite.FtpServerUrl;
                        _ftpClient.Port = remoteSite.FtpPort;
                        _ftpClient.UserName = remoteSite.FtpUserName;
                        _ftpClient.Password = remoteSite.FtpPassword;

                        bool? directoryExists;

                        // DirectoryExists reports a failed check through its return value and a
                        // formatted message. The answer itself comes back in directoryExists.
                        res = _ftpClient.DirectoryExists(remoteSite.FtpTargetDirectory, out directoryExists, out messageFormated);
                        if (!res)
                        {
                            lock (_syncObject)
                            {
                                cancelRequest = _currentUploadTask.FtpUploadStatus == FtpUploadStatus.UploadCancelled;

                                if (!cancelRequest)
                                {
                                    _currentUploadTask.Message = string.Format(QuarorioExportImportResource.QuarorioFtpTaskStatus_TransferFailed_StatusMessage, messageFormated);
                                    _currentUploadTask.FtpUploadStatus = FtpUploadStatus.UploadFailed;
                                    _remoteJob.UpdateRemoteJob(_currentUploadTask);
                                }
                            }
                        }

                        var fileExists = false;

                        string[] fileList = null;
                        // The file list is fetched only when the directory exists. Otherwise
                        // fileList stays null and the upload goes ahead without a name check.
                        if (res && !cancelRequest && directoryExists.Value)
                        {
                            res = _ftpClient.GetFileList(remoteSite.FtpTargetDirectory, out fileList, out messageFormated);
                            if (!res)
                            {
                                lock (_syncObject)
                                {
                                    cancelRequest = _currentUploadTask.FtpUploadStatus == FtpUploadStatus.UploadCancelled;

                                    if (!cancelRequest)
                                    {
                                        _currentUploadTask.Message = string.Format(QuarorioExportImportResource.QuarorioFtpTaskStatus_TransferFailed_StatusMessage, messageFormated);
                                        _currentUploadTask.FtpUploadStatus = FtpUploadStatus.UploadFailed;
                                        _remoteJob.UpdateRemoteJob(_currentUploadTask);
                                    }
                                }
                            }
                        }

                        if (res && !cancelRequest)
                        {
                            if (fileList != null)
                            {
                                // A file with the same name on the server fails the task with the
                                // identical-file message instead of overwriting it. The comparison
                                // is exact and case-sensitive.
                                foreach (var file in fileList)
                                {
                                    if (file == Path.GetFileName(_currentUploadTask.FilePath))
                                    {
                                        res = false;
                                        fileExists = true;
                                        break;
                                    }
                                }
                            }

                            if (res && !cancelRequest && !fileExists)
                            {
                                lock (_syncObject)
                                {
                                    cancelRequest = _currentUploadTask.FtpUploadStatus == FtpUploadStatus.UploadCancelled;

                                    if (!cancelRequest)
                                    {
                                        _currentUploadTask.FtpUploadStatus = FtpUploadStatus.Uploading;
                                        _remoteJob.UpdateRemoteJob(_currentUploadTask);
                                    }
                                }

                                if (!cancelRequest)
                                {
                                    string formatedFtpMessage;
                                    // Progress events raised during this call reach
                                    // _ftpClient_FtpProgressChanged, which writes percent and
                                    // speed into the same task.
                                    if (_ftpClient.Upload(_currentUploadTask.FilePath, remoteSite.FtpTargetDirectory, out formatedFtpMessage))
                                    {
                                        lock (_syncObject)
                                        {
                                            cancelRequest = _currentUploadTask.FtpUploadStatus == FtpUploadStatus.UploadCancelled;

                                            if (!cancelRequest)
                                            {
                                                _currentUploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_TransferCompleted_StatusMessage;
                                                _currentUploadTask.CompletedTime = DateTime.Now;
                                                _currentUploadTask.FtpUploadStatus = FtpUploadStatus.UploadCompleted;
                                                _remoteJob.UpdateRemoteJob(_currentUploadTask);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        lock (_syncObject)
                                        {
                                            res = false;
                                            cancelRequest = _currentUploadTask.FtpUploadStatus == FtpUploadStatus.UploadCancelled;

                                            if (!cancelRequest)
                                            {
                                                _currentUploadTask.Message = string.Format(QuarorioExportImportResource.QuarorioFtpTaskStatus_TransferFailed_StatusMessage, formatedFtpMessage);
                                                _currentUploadTask.FtpUploadStatus = FtpUploadStatus.UploadFailed;
                                                Trace(TraceLevels.Error, "ftp: FtpUploadStatus " + _currentUploadTask.FtpUploadStatus);
                                                _remoteJob.UpdateRemoteJob(_currentUploadTask);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Reached when a same-named file was found above, since res and
                                // cancelRequest were already checked by the enclosing condition.
                                res = false;
                                cancelRequest = _currentUploadTask.FtpUploadStatus == FtpUploadStatus.UploadCancelled;

                                if (!cancelRequest)
                                {
                                    _currentUploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_IdenticalFile_StatusMessage;
                                    _currentUploadTask.FtpUploadStatus = FtpUploadStatus.UploadFailed;
                                    Trace(TraceLevels.Error, "ftp: FtpUploadStatus " + _currentUploadTask.FtpUploadStatus);
                                    _remoteJob.UpdateRemoteJob(_currentUploadTask);
                                }
                            }
                        }
                    }
                    else
                    {
                        var cancelRequest = false;
                        lock (_syncObject)
                        {
                            cancelRequest = _currentUploadTask.FtpUploadStatus == FtpUploadStatus.UploadCancelled;

                            if (!cancelRequest)
                            {
                                _currentUploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_CopyingToNetwork_StatusMessage;
                                // The network branch reuses ConnectingToFtp and later Uploading as
                                // its status values, paired with the copying-to-network message.
                                _currentUploadTask.FtpUploadStatus = FtpUploadStatus.ConnectingToFtp;
                                _remoteJob.UpdateRemoteJob(_currentUploadTask);
                            }
                        }

                        // GetUniqueFilename returns a target path with no existing file at the
                        // time of the call. If the name had to change, the local archive is
                        // renamed first, so the move lands under that name and the stored FilePath
                        // stays accurate.
                        var networkFileName = Path.GetFileName(_currentUploadTask.FilePath);
                        var fileName = GetUniqueFilename(Path.Combine(remoteSite.NetworkLocation, networkFileName));
                        var onlyFileName = Path.GetFileName(fileName);

                        if (networkFileName != onlyFileName)
                        {
                            var onlyDirPath = Path.GetDirectoryName(_currentUploadTask.FilePath);
                            File.Move(_currentUploadTask.FilePath, Path.Combine(onlyDirPath, onlyFileName));
                            _currentUploadTask.FilePath = Path.Combine(onlyDirPath, onlyFileName);                        
                            _remoteJob.UpdateRemoteJob(_currentUploadTask);
                        }

                        if (!File.Exists(fileName))
                        {
                            try
                            {
                                lock (_syncObject)
                                {
                                    cancelRequest = _currentUploadTask.FtpUploadStatus == FtpUploadStatus.UploadCancelled;

                                    if (!cancelRequest)
                                    {
                                        _currentUploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_CopyingToNetwork_StatusMessage;
                                        _currentUploadTask.FtpUploadStatus = FtpUploadStatus.Uploading;
                                        Trace(TraceLevels.RemoteService, "ftp: FtpUploadStatus " + _currentUploadTask.FtpUploadStatus);
                                        _remoteJob.UpdateRemoteJob(_currentUploadTask);
                                    }
                                }

                                if (!cancelRequest)
                                {
                                    // File.Move carries the archive to the share and throws if the
                                    // target has appeared in the meantime. The catch below turns
                                    // that into a failed status.
                                    File.Move(_currentUploadTask.FilePath, fileName);
                                }
                            }
                            catch (Exception ex)
                            {
                                res = false;
                                cancelRequest = _currentUploadTask.FtpUploadStatus == FtpUploadStatus.UploadCancelled;

                                if (!cancelRequest)
                                {
                                    _currentUploadTask.Message = string.Format(QuarorioExportImportResource.QuarorioFtpTaskStatus_TransferFailed_StatusMessage, ex.Message);
                                    _currentUploadTask.FtpUploadStatus = FtpUploadStatus.UploadFailed;
                                    Trace(TraceLevels.Error, "ftp: FtpUploadStatus " + _currentUploadTask.FtpUploadStatus);
                                    _remoteJob.UpdateRemoteJob(_currentUploadTask);
                                }
                            }

                            // Completed is recorded only if the move did not throw and no cancel
                            // arrived.
                            if (res && !cancelRequest)
                            {
                                cancelRequest = _currentUploadTask.FtpUploadStatus == FtpUploadStatus.UploadCancelled;

                                if (!cancelRequest)
                                {
                                    _currentUploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_TransferCompleted_StatusMessage;
                                    _currentUploadTask.CompletedTime = DateTime.Now;
                                    _currentUploadTask.FtpUploadStatus = FtpUploadStatus.UploadCompleted;
                                    Trace(TraceLevels.RemoteService, "ftp: FtpUploadStatus " + _currentUploadTask.FtpUploadStatus);
                                    _remoteJob.UpdateRemoteJob(_currentUploadTask);
                                }
                            }
                        }
                        else
                        {
                            res = false;
                            cancelRequest = _currentUploadTask.FtpUploadStatus == FtpUploadStatus.UploadCancelled;

                            if (!cancelRequest)
                            {                               
                                _currentUploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_IdenticalFile_StatusMessage;
                                _currentUploadTask.FtpUploadStatus = FtpUploadStatus.UploadFailed;
                                _remoteJob.UpdateRemoteJob(_currentUploadTask);
                            }
                        }
                    }
                }
                else
                {
                    // No site was found or built, so the task fails with the unexpected
                    // remote-site message.
                    lock (_syncObject)
                    {
                        res = false;
                        var cancelRequest = _currentUploadTask.FtpUploadStatus == FtpUploadStatus.UploadCancelled;

                        if (!cancelRequest)
                        {
                            _currentUploadTask.Message = string.Format(QuarorioExportImportResource.QuarorioFtpTaskStatus_TransferFailed_StatusMessage, QuarorioExportImportResource.QuarorioFtpTaskStatus_RemoteSiteDataUnexpectedError_StatusMessage);
                            _currentUploadTask.FtpUploadStatus = FtpUploadStatus.UploadFailed;
                            _remoteJob.UpdateRemoteJob(_currentUploadTask);
                        }
                    }
                }

                // Runs after either transfer branch, success or failure, so the task's GUID folder
                // is removed from the temp path.
                lock (_syncObject)
                {
                    if (_currentUploadTask != null)
                    {
                        DeleteTemporaryFile(_currentUploadTask);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace(TraceLevels.Error, "ftp: Exception occured " + ex.Message);
                Logging.LogException(ex);
                res = false;
                // Marking the task failed and deleting its folder have their own try, so a second
                // error here cannot escape into the upload thread's loop.
                try
                {
                    lock (_syncObject)
                    {
                        if (_currentUploadTask != null)
                        {
                            _currentUploadTask.Message = string.Format(QuarorioExportImportResource.QuarorioFtpTaskStatus_TransferFailed_StatusMessage, ex.Message);
                            _currentUploadTask.FtpUploadStatus = FtpUploadStatus.UploadFailed;
                            _remoteJob.UpdateRemoteJob(_currentUploadTask);
                            DeleteTemporaryFile(_currentUploadTask);
                        }
                    }
                }
                catch { }
            }

            return res;
        }

        /// <summary>
        /// Changes the name until no file exists at that path. A name ending in "_" gets "1". A
        /// name with at least two underscores whose last part is a number gets that number plus
        /// one. Any other name gets "_1": my_job_3.job becomes my_job_4.job, and MyJob.job becomes
        /// MyJob_1.job.
        /// </summary>
        private string GetUniqueFilename(string filepath)
        {
            var fileName = filepath;

            while (File.Exists(fileName))
            {
                var onlyFileName = Path.GetFileNameWithoutExtension(fileName);
                var fileExtension = Path.GetExtension(fileName);

                if (onlyFileName.EndsWith("_"))
                {
                    onlyFileName = string.Format("{0}1{1}", onlyFileName, fileExtension);
                    fileName = Path.Combine(Path.GetDirectoryName(fileName), onlyFileName);
                }
                else
                {
                    var split = onlyFileName.Split('_');
                    if (split.Length > 2)
                    {
                        int fileNumber = 0;
                        if (int.TryParse(split[split.Length - 1], out fileNumber))
                        {
                            onlyFileName = string.Join("_", split, 0, split.Length - 1);
                            onlyFileName = string.Format("{0}_{1}{2}", onlyFileName, fileNumber + 1, fileExtension);
                            fileName = Path.Combine(Path.GetDirectoryName(fileName), onlyFileName);
                        }
                        else
                        {
                            // Joining all parts rebuilds the name unchanged before "_1" is
                            // appended.
                            onlyFileName = string.Join("_", split, 0, split.Length);
                            onlyFileName = string.Format("{0}_1{1}", onlyFileName, fileExtension);
                            fileName = Path.Combine(Path.GetDirectoryName(fileName), onlyFileName);
                        }
                    }
                    else
                    {
                        onlyFileName = string.Join("_", split, 0, split.Length);
                        onlyFileName = string.Format("{0}_1{1}", onlyFileName, fileExtension);
                        fileName = Path.Combine(Path.GetDirectoryName(fileName), onlyFileName);
                    }
                }
            }

            return fileName;
        }

        /// <summary>
        /// Uses the process-definition remote-site settings of the first image found in a frame,
        /// and only when that definition asks for remote-proofing export. FTP settings are used
        /// when both server URL and user name are set; otherwise a network location is used if
        /// given; otherwise null is returned and Upload fails the task.
        /// </summary>
        private IGMGRemoteSite CreateCustomRemoteSite()
        {
            IGMGRemoteSite remoteSite = null;
            IImage firstImage = null; 

            // A task without an export object gives no image, so null is returned.
            if(_exportTasks.ContainsKey(_currentUploadTask.ID))
            {
                foreach(var jobElement in (_exportTasks[_currentUploadTask.ID] as IExportImportJob).ImportExportJob.ReadOnlyChildsList)
                {
                    if(jobElement is IFrame)
                    {
                        foreach (var imageJobElement in (jobElement as IFrame).ReadOnlyChildsList)
                        {
                            if (imageJobElement is IImage)
                            {
                                firstImage = (IImage)imageJobElement;
                                break;
                            }
                        }
                    }

                    if (firstImage != null)
                        break;
                }
            }

            if (firstImage != null && firstImage.SourceImageDescription != null && firstImage.SourceImageDescription.ProcessDefinition != null &&
                firstImage.SourceImageDescription.ProcessDefinition.RemoteSite != null && firstImage.SourceImageDescription.ProcessDefinition.RemoteSite.ExportJobForRemoteProofing)
            {
                if (!string.IsNullOrEmpty(firstImage.SourceImageDescription.ProcessDefinition.RemoteSite.FtpServerUrl) &&
                    !string.IsNullOrEmpty(firstImage.SourceImageDescription.ProcessDefinition.RemoteSite.FtpUserName))
                {
                    remoteSite = new QUARORIORemoteSite();
                    remoteSite.AutomaticTransferType = AutomaticTransferType.Ftp;
                    remoteSite.FtpServerUrl = firstImage.SourceImageDescription.ProcessDefinition.RemoteSite.FtpServerUrl;

                    // A port of 0 counts as unset, and the new site keeps its own default port.
                    if(firstImage.SourceImageDescription.ProcessDefinition.RemoteSite.FtpPort != 0)
                    {
                        remoteSite.FtpPort = firstImage.SourceImageDescription.ProcessDefinition.RemoteSite.FtpPort;
                    }

                    remoteSite.FtpTargetDirectory = !string.IsNullOrEmpty(firstImage.SourceImageDescription.ProcessDefinition.RemoteSite.FtpTargetDirectory)
                                                        ? firstImage.SourceImageDescription.ProcessDefinition.RemoteSite.FtpTargetDirectory
                                                        : string.Empty;

                    remoteSite.FtpUserName = firstImage.SourceImageDescription.ProcessDefinition.RemoteSite.FtpUserName;
                    remoteSite.FtpPassword = !string.IsNullOrEmpty(firstImage.SourceImageDescription.ProcessDefinition.RemoteSite.FtpPassword)
                                                ? firstImage.SourceImageDescription.ProcessDefinition.RemoteSite.FtpPassword
                                                : string.Empty;
                    remoteSite.TargetPrinterName = !string.IsNullOrEmpty(firstImage.SourceImageDescription.ProcessDefinition.RemoteSite.TargetPrinter)
                                                        ? firstImage.SourceImageDescription.ProcessDefinition.RemoteSite.TargetPrinter
                                                        : string.Empty;
                }
                else if(!string.IsNullOrEmpty(firstImage.SourceImageDescription.ProcessDefinition.RemoteSite.NetworkLocation))
                {
                    remoteSite = new QUARORIORemoteSite();
                    remoteSite.AutomaticTransferType = AutomaticTransferType.LocalNetwork;
                    remoteSite.NetworkLocation = firstImage.SourceImageDescription.ProcessDefinition.RemoteSite.NetworkLocation;
                    remoteSite.TargetPrinterName = !string.IsNullOrEmpty(firstImage.SourceImageDescription.ProcessDefinition.RemoteSite.TargetPrinter)
                                                        ? firstImage.SourceImageDescription.ProcessDefinition.RemoteSite.TargetPrinter
                                                        : string.Empty;
                }
            }

            return remoteSite;
        }
        /// <summary>
        /// Raised by the export task while Export runs. On success the status becomes
        /// CreatedArchive and FileSize is filled in. On an error type it becomes UploadFailed and
        /// the folder is deleted. A cancelled task only has its folder deleted.
        /// </summary>
        private void uploadTask_JobFinished(object sender, QuarorioExportImportJobFinishedEventArgs e)
        {
            try
            {
                if (_currentExportTask != null)
                {
                    var cancelRequest = _currentExportTask.FtpUploadStatus == FtpUploadStatus.UploadCancelled;

                    if(!cancelRequest)
                    {
                        if (e.ErrorType == QuarorioExportImportConstantsEnums.QuarorioExportImportError.NoError)
                        {
                            Trace(TraceLevels.RemoteService, "ftp: uploadTask_JobFinished ");

                            _currentExportTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_CreateArchiveFinished_StatusMessage;
                            _currentExportTask.LogMessages.Add(e.Message);
                            _currentExportTask.FtpUploadStatus = FtpUploadStatus.CreatedArchive;

                            if (File.Exists(_currentExportTask.FilePath))
                            {
                                // Length / 1024 is integer division done before the cast, so sizes
                                // are whole kilobytes rounded down: 5000 bytes give 4.
                                _currentExportTask.FileSize = (double)(new FileInfo(_currentExportTask.FilePath).Length / 1024);
                            }

                            lock (_syncObject)
                            {
                                _remoteJob.UpdateRemoteJob(_currentExportTask);
                            }
                        }
                        else
                        {
                            _currentExportTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_CreateArchiveFailed_StatusMessage;
                            _currentExportTask.LogMessages.Add(e.Message);
                            _currentExportTask.FtpUploadStatus = FtpUploadStatus.UploadFailed;

                            lock (_syncObject)
                            {
                                _remoteJob.UpdateRemoteJob(_currentExportTask);
                            }

                            lock (_syncObject)
                            {
                                DeleteTemporaryFile(_currentExportTask);
                            }
                        }
                    }
                    else
                    {
                        lock (_syncObject)
                        {
                            DeleteTemporaryFile(_currentExportTask);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Appends each progress message to the task log and saves it. Once the task is cancelled,
        /// each further change event deletes its folder instead.
        /// </summary>
        private void uploadTask_JobChanged(object sender, QuarorioExportImportJobChangedEventArgs e)
        {
            try
            {
                if (_currentExportTask != null)
                {
                    var cancelRequest = _currentExportTask.FtpUploadStatus == FtpUploadStatus.UploadCancelled;
                    if (!cancelRequest)
                    {
                        _currentExportTask.LogMessages.Add(e.Message);

                        lock (_syncObject)
                        {
                            _remoteJob.UpdateRemoteJob(_currentExportTask);
                        }
                    }
                    else
                    {
                        lock (_syncObject)
                        {
                            DeleteTemporaryFile(_currentExportTask);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// An interruption marks the archive as failed and deletes its folder; for a cancelled task
        /// only the folder is deleted.
        /// </summary>
        private void uploadTask_ExportImportInterrupted(object sender, QuarorioExportImportInterruptedEventArgs e)
        {
            try
            {
                if (_currentExportTask != null)
                {
                    var cancelRequest = _currentExportTask.FtpUploadStatus == FtpUploadStatus.UploadCancelled;
                    if (!cancelRequest)
                    {
                        _currentExportTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_CreateArchiveFailed_StatusMessage;
                        _currentExportTask.LogMessages.Add(e.Message);
                        _currentExportTask.FtpUploadStatus = FtpUploadStatus.UploadFailed;

                        lock (_syncObject)
                        {
                            _remoteJob.UpdateRemoteJob(_currentExportTask);
                        }

                        lock (_syncObject)
                        {
                            DeleteTemporaryFile(_currentExportTask);
                        }
                    }
                    else
                    {
                        lock (_syncObject)
                        {
                            DeleteTemporaryFile(_currentExportTask);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Errors are handled like interruptions: the task is marked UploadFailed with the message
        /// logged, and its folder is deleted.
        /// </summary>
        private void uploadTask_ErrorOcured(object sender, QuarorioExportImportErrorOcuredEventArgs e)
        {
            try
            {
                if (_currentExportTask != null)
                {
                    var cancelRequest = _currentExportTask.FtpUploadStatus == FtpUploadStatus.UploadCancelled;

                    if (!cancelRequest)
                    {
                        _currentExportTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_CreateArchiveFailed_StatusMessage;
                        _currentExportTask.LogMessages.Add(e.Message);
                        _currentExportTask.FtpUploadStatus = FtpUploadStatus.UploadFailed;

                        lock (_syncObject)
                        {
                            _remoteJob.UpdateRemoteJob(_currentExportTask);
                        }

                        lock (_syncObject)
                        {
                            DeleteTemporaryFile(_currentExportTask);
                        }
                    }
                    else
                    {
                        lock (_syncObject)
                        {
                            DeleteTemporaryFile(_currentExportTask);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// A speed of -1 leaves message and speed unchanged while the percent is still updated. The
        /// record is saved only while the task is not cancelled.
        /// </summary>
        private void _ftpClient_FtpProgressChanged(object sender, QuarorioFtpProgressChangedEventArgs e)
        {
            try
            {
                _currentUploadTask.ProgressPercent = e.Percent;

                if (e.Speed != -1)
                {
                    _currentUploadTask.Message = string.Format(QuarorioExportImportResource.QuarorioFtpTaskStatus_Uploading_StatusMessage, e.Speed.ToString());
                    _currentUploadTask.UploadSpeed = e.Speed;
                }

                lock (_syncObject)
                {
                    var cancelRequest = _currentUploadTask.FtpUploadStatus == FtpUploadStatus.UploadCancelled;
                    if (!cancelRequest)
                    {
                        _remoteJob.UpdateRemoteJob(_currentUploadTask);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        #endregion

        #region Background Threads Procedures

        /// <summary>
        /// Reloads under the lock, so the merge into _uploadTasks cannot interleave with the
        /// workers or the clear calls.
        /// </summary>
        private void SentTasksToClients()
        {
            lock (_syncObject)
            {
                LoadUploadTasks();
            }
        }

        /// <summary>
        /// For each ID, this stops the FTP transfer when it is the task being uploaded, deletes an
        /// archive already built, and records active tasks with IsCancelled set. Tasks not held in
        /// memory are read from the database, and a fresh FtpUploadTask with the same ID, site,
        /// path and address is saved. FtpUploadStatus itself is left as it was.
        /// </summary>
        private void CancelTasksThread(Object tasksIdsObject)
        {
            try        
            {
                var tasksIds = tasksIdsObject as IList<Guid>;

                if (tasksIds != null && tasksIds.Count > 0)
                {
                    lock (_syncObject)
                    {
                        foreach (var taskGuid in tasksIds)
                        {
                            if ((_currentUploadTask != null) && (_currentUploadTask.ID == taskGuid))
                            {
                                _ftpClient.CancelUpload();
                            }

                            if (_uploadTasks.ContainsKey(taskGuid))
                            {
                                var uploadTask = _uploadTasks[taskGuid];

                                if (uploadTask.FtpUploadStatus == FtpUploadStatus.CreatedArchive)
                                {
                                    DeleteTemporaryFile(uploadTask);
                                }

                                if (uploadTask.FtpUploadStatus == FtpUploadStatus.Initializing |
                                     uploadTask.FtpUploadStatus == FtpUploadStatus.Uploading |
                                      uploadTask.FtpUploadStatus == FtpUploadStatus.CreatedArchive |
                                      uploadTask.FtpUploadStatus == FtpUploadStatus.ConnectingToFtp)
                                {
                                    uploadTask.IsCancelled = true;
                                    _remoteJob.UpdateRemoteJob(uploadTask);
                                }
                            }
                            else
                            {
                                var uploadTask = _remoteJob.GetData(taskGuid);

                                if (uploadTask.FtpUploadStatus == FtpUploadStatus.CreatedArchive)
                                {
                                    DeleteTemporaryFile(uploadTask as FtpUploadTask);
                                }

                                if (uploadTask.FtpUploadStatus == FtpUploadStatus.Initializing |
                                     uploadTask.FtpUploadStatus == FtpUploadStatus.Uploading |
                                      uploadTask.FtpUploadStatus == FtpUploadStatus.CreatedArchive |
                                      uploadTask.FtpUploadStatus == FtpUploadStatus.ConnectingToFtp)
                                {
                                    var task = new FtpUploadTask(uploadTask.ID, uploadTask.RemoteSiteID, uploadTask.FilePath, uploadTask.TargetAddress);
                                    task.IsCancelled = true;
                                    _remoteJob.UpdateRemoteJob(task);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        #endregion

        #region Utility

        /// <summary>
        /// True only for a non-null IFrame that FrameTool accepts as an image frame.
        /// </summary>
        public bool IsImageFrame(IJobElement jobElement)
        {
            if (jobElement == null)
            {
                return false;
            }

            if (!(jobElement is IFrame))
            {
                return false;
            }

            return FrameTool.IsImageFrame((jobElement as IFrame));
        }

        /// <summary>
        /// Only the job's top-level elements are checked.
        /// </summary>
        public List<IJobElement> GetImageFrames(IJob job)
        {
            List<IJobElement> imageFrames = new List<IJobElement>();
            foreach (IJobElement jobElement in job.ReadOnlyChildsList)
            {
                if (IsImageFrame(jobElement))
                {
                    imageFrames.Add(jobElement);
                }
            }
            return imageFrames;
        }

        /// <summary>
        /// Returns the first IImage directly inside the frame, or null when the element is not an
        /// image frame or holds no image.
        /// </summary>
        public IImage GetImageFromFrame(IJobElement frame)
        {
            if (!IsImageFrame(frame))
            {
                return null;
            }
            foreach (IJobElement elem in frame.ReadOnlyChildsList)
            {
                if (elem is IImage)
                {
                    return (elem as IImage);
                }
            }
            return null;
        }

        /// <summary>
        /// For each image frame with an MxN separation, copies the contone profile into the task's
        /// output folder and points the profile at the copy. The dot-proof profile is copied only
        /// when there is no contone profile. OutputFolder must already be set, so UploadTask calls
        /// CreateTemporaryArchivePath first.
        /// </summary>
        private void CopyDynamicOCProfileForUpload(IExportImportTask exportImportTask)
        {
            var exportImportJob = exportImportTask as IExportImportJob;

            var imageFrames = GetImageFrames(exportImportJob.ImportExportJob);
            if (imageFrames != null)
            {
                foreach (var frame in imageFrames)
                {
                    var image = GetImageFromFrame(frame);
                    if(image != null && image.ColorProcess.TypeOfProfile == ProfileType.QuarorioMxNColorSeparation)
                    {
                        // The as cast gives null for a profile that does not implement IMXN, and
                        // that image is skipped.
                        var mxn = image.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.QuarorioMxNColorSeparation) as IMXN;
                        if(mxn != null)
                        {
                            if (!string.IsNullOrEmpty(mxn.ContoneProfile))
                            {
                                var contoneName = Path.GetFileName(mxn.ContoneProfile);
                                contoneName = Path.Combine(exportImportTask.OutputFolder, contoneName);

                                try
                                {
                                    // File.Copy without overwrite throws when the folder already
                                    // holds a file of that name, such as a second image using the
                                    // same profile file. That copy is logged, and that image keeps
                                    // its original path.
                                    File.Copy(mxn.ContoneProfile, contoneName);
                                    mxn.ContoneProfile = contoneName;
                                }
                                catch(Exception ex)
                                {
                                    Logging.LogException(ex);
                                }
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(mxn.DotProofProfile))
                                {
                                    var dotProofName = Path.GetFileName(mxn.DotProofProfile);
                                    dotProofName = Path.Combine(exportImportTask.OutputFolder, dotProofName);

                                    try
                                    {
                                        File.Copy(mxn.DotProofProfile, dotProofName);
                                        mxn.DotProofProfile = dotProofName;
                                    }
                                    catch (Exception ex)
                                    {
                                        Logging.LogException(ex);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Computes a unique path for a package contaning the pathway for a job that has to be sent to a remote site.
        /// The task is updated with the path information.
        /// </summary>
        private void CreateTemporaryArchivePath(IExportImportTask exportImportTask)
        {
            // A new guid folder per task means two jobs with the same name never share an output
            // folder. For example, <temp>\QUARORIO_Temp_ExportUploadTasks\<guid>\MyJob.job.
            var exportOrderGuid = Guid.NewGuid().ToString();
            // Default name when the job has none; the archive is then Job_.job.
            var jobName = "Job_";

            var basePath = Path.Combine(Path.GetTempPath(), TemporaryExportedJobsDirectoryName);

            try
            {
                var exportImportJob = exportImportTask as IExportImportJob;
                if (exportImportJob != null && !string.IsNullOrEmpty(exportImportJob.ImportExportJob.Name))
                {
                    jobName = exportImportJob.ImportExportJob.Name;
                }

                if (!Directory.Exists(basePath))
                {
                    Directory.CreateDirectory(basePath);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }

            var outputFolder = Path.Combine(basePath, exportOrderGuid);
            // ChangeExtension replaces whatever follows the last dot in the job name, so a job
            // named Proof.v2 gives Proof.job and MyJob gives MyJob.job.
            var outputJobFileName = Path.ChangeExtension(Path.Combine(outputFolder, jobName), "job");

            try
            {
                // Errors here and in the block above are only logged. The task then still carries
                // the computed path, and the export reports any later failure.
                exportImportTask.FileName = new FileInfo(outputJobFileName);
                exportImportTask.OutputFolder = outputFolder;

                if (!Directory.Exists(outputFolder))
                {
                    Directory.CreateDirectory(outputFolder);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Deletes the archive and then its whole containing folder recursively, which is the
        /// task's GUID folder and any profiles copied into it. A null task is ignored, and errors
        /// are only logged.
        /// </summary>
        private void DeleteTemporaryFile(FtpUploadTask ftpUploadTask)
        {
            try
            {
                if (ftpUploadTask != null)
                {
                    if (File.Exists(ftpUploadTask.FilePath))
                    {
                        File.Delete(ftpUploadTask.FilePath);
                    }

                    var folder = Path.GetDirectoryName(ftpUploadTask.FilePath);
                    if (Directory.Exists(folder))
                    {
                        Directory.Delete(folder, true);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Errors are logged rather than thrown.
        /// </summary>
        private void TryDeleteFile(string filePath)
        {
            try
            {
                 File.Delete(filePath);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Callers hold the lock. Tasks whose CompletedTime equals DateTime.MaxValue are never
        /// pruned. Timespan mode removes tasks completed before now minus the configured span;
        /// MaximumCount mode removes the earliest completed tasks until at most CleanupCountValue
        /// remain. Pruned IDs are deleted from the database in one call, and _exportTasks is left
        /// as it is.
        /// </summary>
        private void PerformTaskCleanup()
        {
            var taskIdsToUpdate = new List<Guid>();

            var cleanupMode = _cpSystem.SystemDefaults.JobCleanupMode;

            switch (cleanupMode)
            {
                case JobCleanupMode.Timespan:

                    var timespanUnit = _cpSystem.SystemDefaults.CleanupTimeUnit;
                    TimeSpan stale;

                    switch (timespanUnit)
                    {
                        case DayTimeUnit.Second:
                            stale = new TimeSpan(0, 0, 0, _cpSystem.SystemDefaults.CleanupTimeValue);
                            break;

                        case DayTimeUnit.Minute:
                            stale = new TimeSpan(0, 0, _cpSystem.SystemDefaults.CleanupTimeValue, 0);
                            break;

                        case DayTimeUnit.Hour:
                            stale = new TimeSpan(0, _cpSystem.SystemDefaults.CleanupTimeValue, 0, 0);
                            break;

                        case DayTimeUnit.Day:
                            stale = new TimeSpan(_cpSystem.SystemDefaults.CleanupTimeValue, 0, 0, 0);
                            break;

                        // An unknown unit gives a zero span, which makes every task with a
                        // CompletedTime in the past eligible.
                        default:
                            stale = new TimeSpan();
                            break;
                    }

                    // Example: unit Hour, value 2, now 12:00. A task completed at 9:00 is older
                    // than 10:00 and is removed, while one completed at 11:00 stays. ToList takes
                    // a snapshot, so removing from _uploadTasks inside the loop is allowed.
                    foreach (var uploadTaskValue in (from x in _uploadTasks where x.Value.CompletedTime != DateTime.MaxValue select x).ToList().Where(x => x.Value.CompletedTime.CompareTo(DateTime.Now.Subtract(stale)) < 0).ToList())
                    {
                        uploadTaskValue.Value.FtpUploadStatus = FtpUploadStatus.Deleted;
                        _uploadTasks.Remove(uploadTaskValue.Key);
                        taskIdsToUpdate.Add(uploadTaskValue.Key);
                    }

                    break;

                case JobCleanupMode.MaximumCount:
                    // With five qualifying tasks and a limit of three, the loop runs twice and
                    // removes the two with the earliest CompletedTime, one per pass.
                    while (_uploadTasks.Where(x => x.Value.CompletedTime != DateTime.MaxValue).ToList().Count > _cpSystem.SystemDefaults.CleanupCountValue)
                    {
                        var firstElem = _uploadTasks.First(x => x.Value.CompletedTime == _uploadTasks.Where(y => y.Value.CompletedTime != DateTime.MaxValue).Min(z => z.Value.CompletedTime));
                        firstElem.Value.FtpUploadStatus = FtpUploadStatus.Deleted;
                        _uploadTasks.Remove(firstElem.Key);
                        taskIdsToUpdate.Add(firstElem.Key);
                    }

                    break;

                case JobCleanupMode.Never:
                    break;
            }

            if(taskIdsToUpdate.Count > 0)
            {
                _remoteJob.DeleteRemoteJobs(taskIdsToUpdate);
            }
        }

        /// <summary>
        /// Adds only IDs not already held, so live objects that the worker threads are updating are
        /// never replaced by copies read from the database.
        /// </summary>
        private void LoadUploadTasks()
        {
            var uploadJobArray = _remoteJob.GetAllRemoteJobs();

            foreach(var uploadJob in uploadJobArray)
            {
                if(!_uploadTasks.ContainsKey(uploadJob.ID))
                {
                    _uploadTasks.Add(uploadJob.ID, uploadJob as FtpUploadTask);
                }
            }
        }

        #endregion
    }
}
