/*
 * Runs a two-stage background pipeline that builds a job archive for each queued export task and
 * then delivers it to a remote destination. UploadTask registers a task under _syncObject and
 * queues its id. A dedicated export thread builds archives one at a time and passes each
 * successful id to the upload queue. The upload queue's own thread sends the file by FTP, through
 * _amazonClient to a flow, or by moving it into a network folder. Both maps and both queues share
 * one Guid per task, and every status change is saved through _remoteJob. Init must run before
 * UploadTask, because it sets _cpSystem, _remoteSitePool and _remoteJob.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.Db;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using BasicTools.Ftp;
using BasicTools;
using System.Threading;
using System.IO;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using System.Globalization;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;
using QUARORIO.CPTypes.RemoteProofing;
using QUARORIO.CPTypes.Amazon.Tools;
using QUARORIO.ServiceTools;
using QUARORIO.CPTypes.Amazon.Tools.AmazonData;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Shared.Tools.Net.Email;
using BasicTools.Logging;
using BasicTypes.Emailing;

namespace QUARORIO.ExportImport.FTP
{
    [Log("RemoteService")]
    class QuarorioUploadEngine : TraceBase<QuarorioUploadEngine>, IUploadEngine
    {
        #region Constructors

        /// <summary>
        /// Creates the empty queues, the two task maps and both transfer clients. The clients are
        /// created once and reused for every task. Nothing is loaded and no thread is started here:
        /// Init loads stored tasks and UploadTask starts the worker threads.
        /// </summary>
        public QuarorioUploadEngine(Version cp05Version)
        {
            _cp05Version = cp05Version;
            _exportQueue = new Queue<Guid>();
            _uploadQueue = new Queue<Guid>();
            _uploadTasks = new Dictionary<Guid, UploadTask>();
            _exportTasks = new Dictionary<Guid, QUARORIO.CPTypes.Interfaces.ExportImport.IExportImportTask>();

            // The worker loops test this flag before each item. ShutDown clears it, so each loop
            // leaves after the item it is handling.
            _workingAllowed = true;

            _ftpClient = new QuarorioFtpClient();
            // FTP progress arrives in the FTP client's own event arguments, so the lambda copies
            // Percent and Speed into a QuarorioProgressChangedEventArgs. Both clients then share
            // the single _client_progressChanged handler.
            _ftpClient.FtpProgressChanged += (s, e) => _client_progressChanged(s, new QuarorioProgressChangedEventArgs(e.Percent, e.Speed));

            _amazonClient = new AmazonOrderClient();
            _amazonClient.ProgressChanged += _client_progressChanged;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Reports work in progress, not just waiting work. An id stays at the head of its queue
        /// until its export or upload has finished, so the task being processed still counts.
        /// Example: with one task uploading and nothing else queued, _uploadQueue.Count is 1, so
        /// the result is true.
        /// </summary>
        public bool HasActiveUploads
        {
            get
            {
                var hasActiveUploads = false;
                // The export thread dequeues an id and enqueues it for upload inside one locked
                // block. Reading both counts under the same lock means a task moving between the
                // two queues is never seen in neither of them.
                lock (_syncObject)
                {
                    hasActiveUploads = _exportQueue.Count > 0 || _uploadQueue.Count > 0;
                }

                return hasActiveUploads;
            }
        }

        /// <summary>
        /// Binds the engine to the system. Remote sites, email settings, defaults and the database
        /// all come from cpSystem, and stored tasks are read back so that tasks from earlier runs
        /// appear in _uploadTasks.
        /// </summary>
        public void Init(IExportImportSystem cpSystem)
        {
            _remoteSitePool = cpSystem.RemoteSitePool;
            _cpSystem = cpSystem;
            _amazonClient.Init(new PoolStatusMonitor(), _cpSystem, _cp05Version);
            // The direct cast requires cpSystem to also implement IWorkflowSystem. Otherwise an
            // InvalidCastException is thrown and _remoteJob stays unset.
            _remoteJob = ((IWorkflowSystem)(cpSystem)).SystemDB.Entities.RemoteJob;
            // Worker threads are started only from UploadTask, so when Init is called first no
            // worker is running yet. This is why this load runs without the lock that
            // SentTasksToClients takes.
            LoadUploadTasks();
        }

        /// <summary>
        /// Registers one export task and queues it. The archive is built and uploaded later on the
        /// worker threads, so this method returns as soon as the task is stored and queued. A null
        /// task throws ArgumentNullException before anything changes.
        /// </summary>
        public void UploadTask(IExportImportTask exportImportTask)
        {
            if (exportImportTask == null)
            {
                throw new ArgumentNullException("exportImportTask");
            }

            lock (_syncObject)
            {
                // The order of these three calls matters. CreateTemporaryArchivePath sets FileName
                // and OutputFolder, CopyDynamicOCProfileForUpload copies profiles into that
                // OutputFolder, and the UploadTask built below reads FileName.FullName as its
                // archive path.
                exportImportTask.CP05Version = _cp05Version;
                CreateTemporaryArchivePath(exportImportTask);
                CopyDynamicOCProfileForUpload(exportImportTask);

                string versionStr = string.Empty;
                var imageNames = new List<string>();
                var standardNames = new List<string>();

                // imageNames and standardNames come back as parallel lists, one entry per image,
                // and are stored on the task so the cloud upload can pass them on with the
                // archive.
                GetVersionFromExportImportTask(exportImportTask, out versionStr, ref imageNames, ref standardNames);

                // A fresh Guid identifies the task from here on, not any id from the export task.
                // It keys both maps, both queues and the stored row.
                UploadTask newTask = new UploadTask(Guid.NewGuid(), exportImportTask.RemoteSiteID, exportImportTask.FileName.FullName, exportImportTask.RemoteSiteName,
                                                    versionStr, imageNames, standardNames);

                // Both maps use the same key. GetCurrentUploadJob and CreateCustomRemoteSite rely
                // on this to find the export job from an UploadTask.
                _exportTasks.Add(newTask.ID, exportImportTask);
                _uploadTasks.Add(newTask.ID, newTask);
                Trace(TraceLevels.Verbose, "ExportImport Task full name: " + exportImportTask.FileName.FullName);

                // Cleanup runs before the new task is saved. The new task still has no completion
                // time, so it is never removed here.
                PerformTaskCleanup();

                newTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_Initialization_StatusMessage;
                // The row is saved before the id is queued. The worker threads cannot see the id
                // before this point, so their later UpdateRemoteJob calls always refer to a task
                // already in storage.
                _remoteJob.SaveData(newTask);

                _exportQueue.Enqueue(newTask.ID);
                // The export thread is started only when this task is the first in the queue.
                // While that thread runs, the task it is working on stays at the head of the
                // queue, so the count stays at one or more and no second export thread is started.
                if (_exportQueue.Count == 1)
                {
                    _exportThread = new Thread(UploadEngineExportProcedure);
                    // The worker thread takes over the caller's culture, so resource texts and the
                    // numbers and dates it formats later follow the caller's culture.
                    _exportThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                    _exportThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                    _exportThread.Name = ExportThreadNameConstStr;
                    _exportThread.Start();
                }
            }
        }

        /// <summary>
        /// Reads the job's frames and collects, for each image, its name and its color process's
        /// StandardName in two parallel lists, plus one version build string. Example: frame F1
        /// with images a and b, followed by frame F2 with no image, gives imageNames [a, b], the
        /// two matching standard names, and F1's VersionBuild.
        /// </summary>
        private void GetVersionFromExportImportTask(IExportImportTask exportImportTask, out string versionStr, ref List<string> imageNames, ref List<string> standardNames)
        {
            versionStr = string.Empty;
            // The lists are cleared first, so whatever the caller passed in is replaced, never
            // appended to.
            imageNames.Clear();
            standardNames.Clear();
            // Returns with empty outputs when the job has no ImportExportJob.
            IExportImportJob exportImportJob = exportImportTask as IExportImportJob;

            if (exportImportJob.ImportExportJob == null)
            {
                return;
            }

            // Only the direct children of each top-level frame are examined. Elements nested
            // deeper are not searched.
            foreach (IFrame frame in exportImportJob.ImportExportJob.ReadOnlyChildsList)
            {
                foreach (IJobElement currentChild in frame.ReadOnlyChildsList)
                {
                    // Only IImage children add entries. A frame whose children are all other
                    // element types changes neither the lists nor the version string.
                    if (currentChild is IImage)
                    {
                        // The version string ends up as the build of the last frame that contains
                        // an image.
                        versionStr = frame.VersionBuild;
                        var image = currentChild as IImage;
                        imageNames.Add(image.Name);
                        standardNames.Add(image.ColorProcess.StandardName);
                    }
                }
            }
        }

        /// <summary>
        /// Stops the engine. It cancels the transfer in progress, waits briefly for both worker
        /// threads, marks every unfinished task as cancelled in storage and disposes both clients.
        /// Any exception stops the remaining steps and is only logged.
        /// </summary>
        public void ShutDown()
        {
            try
            {
                _workingAllowed = false;
                
                // Both clients are cancelled, because ShutDown does not check which transfer type
                // the running task uses.
                if (_currentUploadTask != null)
                {
                    if (_currentUploadTask.UploadStatus == UploadStatus.Initialization || _currentUploadTask.UploadStatus == UploadStatus.ArchivePrepared || _currentUploadTask.UploadStatus == UploadStatus.PrepareForUpload || _currentUploadTask.UploadStatus == UploadStatus.Uploading)
                    {
                        _ftpClient.CancelUpload();
                        _amazonClient.CancelUpload();
                        _currentUploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_TransfterCanceledByUser_StatusMessage;    
                        _currentUploadTask.IsCancelled = true;
                        _remoteJob.UpdateRemoteJob(_currentUploadTask);
                    }
                }

                // The joins run after _workingAllowed is cleared, so a worker that finishes its
                // current item within the wait exits on its own.
                if (_exportThread != null)
                {
                    // Each worker thread gets up to 5 seconds to finish before it is aborted.
                    _exportThread.Join(5000);
                    if (_exportThread.IsAlive)
                    {
                        // On the .NET Framework, Abort raises a ThreadAbortException in the
                        // worker. The worker's catch block logs it and deletes the current task's
                        // temporary folder before the thread ends.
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

                // Remaining unfinished tasks are stored as cancelled, so they do not show as still
                // running after the restart.
                foreach (Guid id in _uploadTasks.Keys)
                {
                    UploadTask task = _uploadTasks[id];
                    // An archive that was built but never uploaded is deleted now, because no
                    // later step will pick it up.
                    if (task.UploadStatus == UploadStatus.ArchivePrepared)
                    {
                        DeleteTemporaryFile(task);
                    }

                    // These are the four unfinished states. Completed, Error, CanceledByUser and
                    // Deleted tasks keep their stored state.
                    if (task.UploadStatus == UploadStatus.Initialization || task.UploadStatus == UploadStatus.PrepareForUpload || task.UploadStatus == UploadStatus.ArchivePrepared || task.UploadStatus == UploadStatus.Uploading)
                    {
                        task.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_TransfterCanceledByUser_StatusMessage;
                        task.IsCancelled = true;
                        _remoteJob.UpdateRemoteJob(task);
                    }
                }

                // Only the in-memory list is cleared. The rows just saved stay in storage and are
                // read back by the next Init.
                _uploadTasks.Clear();
                ((IDisposable)_ftpClient).Dispose();
                // The clients are disposed last, after the threads have had their chance to stop,
                // so a running transfer is not cut off before its cancel has been sent.
                _amazonClient.Dispose();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Applies the cleanup rule on the calling thread, then reloads stored tasks into
        /// _uploadTasks on a separate thread. The method returns before the reload finishes and
        /// passes nothing back to the caller.
        /// </summary>
        public void GetUploadTasks()
        {
            try
            {
                PerformTaskCleanup();

                // Like the worker threads, the reload thread copies the caller's culture. It is
                // left unnamed.
                Thread sendTasksThread = new Thread(SentTasksToClients);
                sendTasksThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                sendTasksThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                sendTasksThread.Start();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Removes every finished task, meaning Error, CanceledByUser or Completed, from both
        /// memory and storage. Tasks still in progress are left alone. Each finished task is first
        /// saved with status Deleted, and then all are deleted from storage in one call.
        /// </summary>
        public void ClearAllUploadedTasks()
        {
            try
            {
                lock (_syncObject)
                {
                    // The ids are collected first, because removing entries from a Dictionary
                    // while enumerating it throws InvalidOperationException.
                    List<Guid> clearedTasks = new List<Guid>();
                    foreach (KeyValuePair<Guid, UploadTask> uploadTasks in _uploadTasks)
                    {
                        if (uploadTasks.Value.UploadStatus == UploadStatus.Error || uploadTasks.Value.UploadStatus == UploadStatus.CanceledByUser || uploadTasks.Value.UploadStatus == UploadStatus.Completed)
                        {
                            uploadTasks.Value.UploadStatus = UploadStatus.Deleted;
                            _remoteJob.UpdateRemoteJob(uploadTasks.Value);
                            clearedTasks.Add(uploadTasks.Key);
                        }
                    }

                    foreach (Guid id in clearedTasks)
                    {
                        _uploadTasks.Remove(id);
                        // The export map entry is dropped too, so the job object is no longer
                        // referenced by the engine.
                        _exportTasks.Remove(id);
                    }
                    
                    // With no finished task, no delete call is made at all.
                    if (clearedTasks.Count > 0)
                    {
                        _remoteJob.DeleteRemoteJobs(clearedTasks);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Clears the given ids using the same finished-state filter as ClearAllUploadedTasks.
        /// Unlike that method, the Deleted status is set only in memory and is not saved before the
        /// rows are deleted. A null list throws inside the try and is only logged.
        /// </summary>
        public void ClearSelectedUploadedTasks(List<Guid> ids)
        {
            try
            {
                lock (_syncObject)
                {
                    List<Guid> clearedTasks = new List<Guid>();
                    foreach (Guid id in ids)
                    {
                        UploadTask task =null;
                        if (_uploadTasks.TryGetValue(id, out task))
                        {
                            // Ids that are unknown in memory, or whose task is still running, are
                            // skipped here.
                            if (task.UploadStatus == UploadStatus.Error || task.UploadStatus == UploadStatus.CanceledByUser || task.UploadStatus == UploadStatus.Completed)
                            {
                                task.UploadStatus = UploadStatus.Deleted;
                                clearedTasks.Add(id);
                            }
                        }
                    }

                    foreach (Guid id in clearedTasks)
                    {
                        _uploadTasks.Remove(id);
                        _exportTasks.Remove(id);
                    }

                    // When at least one id was cleared, only those ids are deleted from storage.
                    // Example: ids [a, b], where a is a finished task in memory and b exists only
                    // in storage, deletes just a.
                    if (clearedTasks.Count > 0)
                    {
                        _remoteJob.DeleteRemoteJobs(clearedTasks);
                    }
                    else
                    {
                        // When none of the given ids could be cleared from memory, the ids are
                        // passed to the database delete as they are. This covers tasks that exist
                        // only in storage.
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
        /// Returns at once. The cancel work runs on a new thread in CancelTasksThread, which
        /// handles the whole list under one lock.
        /// </summary>
        public void CancelTasks(IList<Guid> tasksIds)
        {
            try
            {
                Thread thread = new Thread(CancelTasksThread);
                thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                // Start with an argument passes tasksIds as the object parameter of
                // CancelTasksThread.
                thread.Start(tasksIds);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Prefers the in-memory task, which holds the latest status and progress, over the stored
        /// copy.
        /// </summary>
        public IUploadTask GetUploadTask(Guid id)
        {
            // Tasks not held in memory are read from the database.
            if (_uploadTasks.ContainsKey(id))
            {
                UploadTask task;
                _uploadTasks.TryGetValue(id, out task);
                return task;
            }
            // Tasks removed from memory, or created in an earlier run and not loaded, are answered
            // from storage.
            return _remoteJob.GetData(id);
        }

        /// <summary>
        /// Marks the task cancelled by setting CanceledByUser, which the running export and upload
        /// steps re-check before writing each new status. It does not call CancelUpload, so bytes
        /// already being sent keep flowing until the transfer step returns.
        /// </summary>
        public void CancelCurrentJob(Guid id)
        {
            if (_currentUploadTask != null)
            {
                if (_currentUploadTask.ID.Equals(id))
                {
                    _currentUploadTask.UploadStatus = UploadStatus.CanceledByUser;
                    _currentUploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_TransfterCanceledByUser_StatusMessage;
                    _remoteJob.UpdateRemoteJob(_currentUploadTask);
                }
            }

            // _currentUploadTask is normally the same object as the one held in _uploadTasks. For
            // the running task, both blocks therefore update and save the same object.
            if (_uploadTasks != null && _uploadTasks.ContainsKey(id))
            {
                UploadTask task = null;
                _uploadTasks.TryGetValue(id, out task);
                task.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_TransfterCanceledByUser_StatusMessage;
                task.UploadStatus = UploadStatus.CanceledByUser;
                _remoteJob.UpdateRemoteJob(task);
            }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Processes the export queue head by head. For each id it builds the archive through
        /// Export, then moves each successful, uncancelled id to the upload queue and starts the
        /// upload thread when needed. The loop ends when the queue is empty or when ShutDown clears
        /// _workingAllowed.
        /// </summary>
        private void UploadEngineExportProcedure()
        {
            bool run = true;
            try
            {
                // run is set to false only inside the lock, after the last id is dequeued. This
                // keeps the end of the loop in step with UploadTask's decision to start a new
                // thread.
                while (_workingAllowed && run)
                {
                    Trace(TraceLevels.Verbose, "into UploadEngineExportProcedure - working");

                    var doExport = false;
                    IExportImportTask exportImportTask = null;
                    Guid id;
                    bool exportResult = false;

                    lock (_syncObject)
                    {
                        // Peek rather than Dequeue keeps the id in the queue while the export
                        // runs. This is what stops UploadTask from starting another export thread
                        // meanwhile. The id is removed only after the export has finished.
                        id = _exportQueue.Peek();
                        // An id missing from either map is skipped. Nothing is exported, and the
                        // id is simply dequeued below.
                        if (_exportTasks.ContainsKey(id) && _uploadTasks.ContainsKey(id))
                        {
                            exportImportTask = _exportTasks[id];
                            _currentExportTask = _uploadTasks[id];
                            // A task cancelled while it waited is not exported. It falls through
                            // to the cleanup below.
                            if (_currentExportTask.UploadStatus != UploadStatus.CanceledByUser)
                            {
                                doExport = true;
                                _currentExportTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_CreatingArchive_StatusMessage;
                                // The creating-archive message is saved before Export starts, so
                                // readers of storage see the task leave its initial state.
                                _remoteJob.UpdateRemoteJob(_currentExportTask);
                            }
                        }
                        else
                        {
                            _currentExportTask = null;
                        }
                    }

                    if (doExport)
                    {
                        // Export runs outside the lock, so UploadTask, the cancel methods and the
                        // upload thread are not blocked while the archive is built.
                        exportResult = Export(exportImportTask);
                    }

                    lock (_syncObject)
                    {
                        // The task may already have been cleared from the maps, so the head is
                        // dequeued only when the id is still in the queue.
                        if (_exportQueue.Contains(id))
                        {
                            // Only this thread dequeues from _exportQueue, and new ids are added
                            // at the tail. The head removed here is therefore this id.
                            _exportQueue.Dequeue();
                        }

                        // The loop ends once the queue is drained. A task queued after this point
                        // starts a new thread, because the count goes back to one.
                        if (_exportQueue.Count == 0)
                        {
                            run = false;
                        }

                        // When the head was skipped, _currentExportTask is null. wasCancelled then
                        // stays false and exportResult is false, which leads to the branch that
                        // has nothing to delete.
                        bool wasCancelled = false;
                        if (_currentExportTask != null && _currentExportTask.UploadStatus == UploadStatus.CanceledByUser)
                        {
                            wasCancelled = true;
                        }

                        // A task that fails or is cancelled during export never reaches the upload
                        // queue, and its temporary archive is deleted instead.
                        if (exportResult && !wasCancelled)
                        {
                            // The id moves to the upload queue inside the same lock that removed
                            // it from the export queue, so HasActiveUploads never sees a gap
                            // between the two.
                            _uploadQueue.Enqueue(id);
                            // The upload thread follows the same rule as the export thread. It is
                            // started only when the upload queue goes from empty to one entry.
                            if (_uploadQueue.Count == 1)
                            {
                                _uploadThread = new Thread(UploadEngineUploadProcedure);
                                _uploadThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                                _uploadThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                                _uploadThread.Name = UploadThreadNameConstStr;
                                _uploadThread.Start();
                            }
                        }
                        else
                        {
                            // Taking _syncObject again on the same thread does not block, because
                            // a C# lock can be re-entered by the thread that already holds it.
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
            catch (Exception exc)
            {
                // An exception ends the export loop and this thread. The current task's temporary
                // folder is removed.
                Logging.LogException(exc);
                lock (_syncObject)
                {
                    if (_currentExportTask != null)
                    {
                        DeleteTemporaryFile(_currentExportTask);
                    }
                }
            }
        }

        /// <summary>
        /// Processes the upload queue head by head. Upload sends the archive. On success a
        /// notification email is sent, and whatever the result an application event is written if
        /// the job is still known. The loop ends when the queue empties or when _workingAllowed is
        /// cleared.
        /// </summary>
        private void UploadEngineUploadProcedure()
        {
            var run = true;
            try
            {
                while (_workingAllowed && run)
                {
                    Trace(TraceLevels.Verbose, "into UploadEngineUploadProcedure - working");
                    var doUpload = false;
                    Guid id;
                    lock (_syncObject)
                    {
                        id = _uploadQueue.Peek();
                        if (_uploadTasks.ContainsKey(id))
                        {
                            _currentUploadTask = _uploadTasks[id];
                            // A task cancelled while it waited is skipped. Upload, the email and
                            // the event are not run for it.
                            doUpload = !(_currentUploadTask.UploadStatus == UploadStatus.CanceledByUser);
                        }
                        else
                        {
                            _currentUploadTask = null;
                        }
                    }

                    var uploadResult = false;
                    if (doUpload)
                    {
                        Trace(TraceLevels.Verbose, "doUpload is " + doUpload);

                        // Upload runs outside the lock. Meanwhile, transfer progress events and
                        // cancel calls from other threads update _currentUploadTask.
                        uploadResult = Upload();
                        
                        bool jobCompletedSuccessfully;
                        lock (_syncObject)
                        {
                            // The status is read under the lock because a cancel on another thread
                            // can change it after Upload returns. The email is sent only when the
                            // task really ended as Completed.
                            jobCompletedSuccessfully = _currentUploadTask.UploadStatus == UploadStatus.Completed;
                        }

                        if (uploadResult && jobCompletedSuccessfully)
                        {
                            SendUploadJobNotificationEmail();
                        }

                        bool needsPassword;
                        // job is null when the task's export entry has been removed, for example
                        // by ClearAllUploadedTasks after the upload ended. In that case only a log
                        // line is written. needsPassword is not used here.
                        IJob job = GetCurrentUploadJob(out needsPassword);
                        if (job != null)
                        {
                            // The event is written for success and failure alike. uploadResult
                            // only selects the success or failure wording in
                            // GenerateAppEventMessage.
                            _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Localized.Resources.Properties.Resources.RemoteSite, GenerateAppEventMessage(job, uploadResult));
                        }
                        else
                        {
                            Logging.LogMessage("UploadEngineUploadProcedure: No job");
                        }
                    }
                    
                    lock (_syncObject)
                    {
                        // The id is dequeued only after upload, email and event logging are done,
                        // so no second upload thread starts while this one is working.
                        _uploadQueue.Dequeue();
                        // Once this was the last id, the loop ends. A task that reaches the upload
                        // queue later makes the count one again and starts a new upload thread.
                        if (_uploadQueue.Count == 0)
                        {
                            run = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception ends the upload loop and this thread, after the current task's
                // temporary folder is removed.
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
        /// Finds the job behind the task being uploaded by looking up its export task. It returns
        /// null, with needsPassword false, when there is no current task, when the export entry is
        /// gone, or when that entry is not an IExportImportJob.
        /// </summary>
        private IJob GetCurrentUploadJob(out bool needsPassword)
        {
            IJob job = null;
            needsPassword = false;

            if (_currentUploadTask != null && _exportTasks.ContainsKey(_currentUploadTask.ID))
            {
                var exportImportJob = _exportTasks[_currentUploadTask.ID] as IExportImportJob;

                if (exportImportJob != null)
                {
                    job = exportImportJob.ImportExportJob;
                    needsPassword = exportImportJob.UsePasswordProtection;
                }
            }

            return job;
        }

        /// <summary>
        /// Sends the finished-upload notice to the remote site's recipients, using OAuth when it is
        /// valid and the SMTP settings otherwise. Every failure, including a non-empty result from
        /// the email client, ends in the catch below and is only logged, so the upload still counts
        /// as successful.
        /// </summary>
        private void SendUploadJobNotificationEmail()
        {
            try
            {
                // The site is looked up in the pool by RemoteSiteID. A site built by
                // CreateCustomRemoteSite for an empty id is not kept anywhere, so it is not used
                // here.
                IGMGRemoteSite remoteSite = _remoteSitePool.GetRemoteSite(_currentUploadTask.RemoteSiteID);

                // When there is no OAuth object, both null-conditional chains below yield null.
                // The provider test is then true, because null differs from None, but null == true
                // is false, so isV2Authorised is false. Example: SmtpServer set,
                // SenderEmailAddress empty and no valid OAuth means no email is sent. A valid
                // OAuth token with EmailTo set sends even without SMTP settings.
                if (remoteSite != null)
                {
                    //get email provide from oauth object
                    var oAuth = _cpSystem.CP05EmailSettings?.oAuth;
                    // The OAuth path counts only when the provider is known and the token is
                    // valid. With it, the sender address is taken from the OAuth user data instead
                    // of the settings.
                    var isV2Authorised = oAuth?.tokenResponse?.Provider != EmailProviders.None && oAuth?.IsJwtValid == true;

                    // An email is sent only when either SMTP server and sender are configured or
                    // OAuth is valid, and the site has a recipient.
                    if (((!string.IsNullOrEmpty(_cpSystem.CP05EmailSettings.SmtpServer) && !string.IsNullOrEmpty(_cpSystem.CP05EmailSettings.SenderEmailAddress))
                        || isV2Authorised) && !string.IsNullOrEmpty(remoteSite.EmailTo))
                    {
                        bool needsPassword;
                        IJob job = GetCurrentUploadJob(out needsPassword);
                        char[] splitArray = { ';', ',' };
                        // The template is an XSLT file in the suite's app-data folder. See
                        // DetermineTemplateFilePath.
                        var templateFileFullName = DetermineTemplateFilePath("CP05GenericEmailTemplate");
                        // Under OAuth, the sender is the signed-in user's address. The CC handling
                        // below still adds the configured SenderEmailAddress.
                        var emailFrom = isV2Authorised ? oAuth.GetUserData().Email : _cpSystem.CP05EmailSettings.SenderEmailAddress;

                        var emailTo = remoteSite.EmailTo;
                        var emailCc = remoteSite.EmailCc;
                        var emailBcc = remoteSite.EmailBcc;

                        var emailToList = new string[0];
                        var emailCcList = new string[0];
                        var emailBccList = new string[0];

                        var subject = GenerateSubject(job);

                        var emailContent = PrepareEmailTemplateXml(job, remoteSite, needsPassword);
                        // An empty BCC becomes null, so the split below is skipped and
                        // emailBccList stays an empty array.
                        if (string.IsNullOrEmpty(remoteSite.EmailBcc))
                        {
                            emailBcc = null;
                        }

                        // The sender is added to CC when CC is empty, or when it is not already
                        // listed in CC and is not empty.
                        if (string.IsNullOrEmpty(emailCc))
                        {
                            //SMTP server is sometimes rejecting emails when the sender is not included in the CC.
                            emailCc += _cpSystem.CP05EmailSettings.SenderEmailAddress;
                        }
                        else if (!emailCc.Contains(_cpSystem.CP05EmailSettings.SenderEmailAddress) && !string.IsNullOrEmpty(_cpSystem.CP05EmailSettings.SenderEmailAddress))
                        {
                            emailCc += ", " + _cpSystem.CP05EmailSettings.SenderEmailAddress;
                        }

                        // Recipient lists may be separated by ";" or ",".
                        emailToList = emailTo.Split(splitArray);
                        emailCcList = emailCc.Split(splitArray);
                        if (!string.IsNullOrEmpty(emailBcc))
                        {
                            emailBccList = emailBcc.Split(splitArray);
                        }

                        // A new EmailClient is built from the current settings before every send,
                        // so changed settings apply to the next email.
                        SetCredentials();

                        // A non-empty return value means sending failed. It is logged as an
                        // application event and then thrown into the catch below.
                        var message = _emailClient.SendMailAsync(job.ID, emailFrom, emailToList, emailCcList, emailBccList, subject, templateFileFullName, emailContent);


                        //if there is an error, we need to write it to the database so it can be logged on windows event log
                        if (!String.IsNullOrEmpty(message))
                        {
                            _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Localized.Resources.Properties.Resources.ApplicationEventSource_Email, Localized.Resources.Properties.Resources.ApplicationEvent_FtpUploadEmail_SendingFailed);
                            // Throwing here routes the failure text to the catch below, which logs
                            // it. The event written just before records the failure as an
                            // application event.
                            throw new Exception(message);
                        }
                        else
                        {
                            // A successful send is recorded as an application event too, under the
                            // same email event source.
                            _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Localized.Resources.Properties.Resources.ApplicationEventSource_Email, Localized.Resources.Properties.Resources.ApplicationEvent_FtpUploadEmail_Sent);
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
        /// Appends "name-pN" to images, where the page text comes from
        /// QuarorioImagePageNumberHelper.IncrementPageNumber applied to image.PageNumber. A null
        /// image adds nothing.
        /// </summary>
        private void AddPageNumber(ref List<string> images, IImage image)
        {
            if (image == null) return;

            string pageStr = QUARORIO.Tools.QuarorioImagePageNumberHelper.IncrementPageNumber(image.PageNumber);

            string imageDescriptor = string.Format("{0}-p{1}", image.Name, pageStr);
            images.Add(imageDescriptor);
        }

        /// <summary>
        /// Counts how many images in the list share imageFileName, ignoring case, and reports
        /// multipage when the count is more than one. As called from GetImageNamesFromJob, the
        /// image being checked is in the list itself and counts once. Example: paths A.tif, a.TIF
        /// and B.tif give 2 for A.tif, so true, and 1 for B.tif, so false.
        /// </summary>
        private bool CheckForMultipageFile(string imageFileName, IList<IImage>images)
        {
            bool isMultipageFile = false;

            int counter = 0;

            for (int i = 0, total = images.Count; i < total; ++i)
            {
                // Paths are compared without regard to case. A file counts as multipage when the
                // same path appears more than once among the job's images.
                if (string.Compare(imageFileName, images[i].FilePathName, true, CultureInfo.InvariantCulture) == 0)
                {
                    ++counter;
                }
            }

            if (counter > 1)
            {
                isMultipageFile = true;
            }

            return isMultipageFile;
        }

        /// <summary>
        /// Builds the application event text from the success or failure wording, the job file name
        /// and up to three image names. Example: names a, b, c and d give a, then b and c each
        /// passed through SeparatedListValuesFormat, then And_Others.
        /// </summary>
        private string GenerateAppEventMessage(IJob job, bool jobSuccess)
        {
            var imagesNames = GetImageNamesFromJob(job);

            // This assumes the job has at least one image. At most three names are listed, and
            // "and others" is added when there are more than three.
            string imagesString = imagesNames[0];
            // Example: two names give a count of 2, so only b is appended after a and no
            // And_Others follows.
            int imagesCount = imagesNames.Count < 3 ? imagesNames.Count : 3;

            for (int i = 1; i < imagesCount; ++i)
            {
                imagesString += Localized.Resources.Properties.Resources.SeparatedListValuesFormat(imagesNames[i]);
            }

            if (imagesNames.Count > 3)
            {
                imagesString += Localized.Resources.Properties.Resources.And_Others;
            }

            // The job's own file path is preferred. Without one, the archive path is used.
            // Example: C:\Jobs\Proof.job gives Proof.
            var jobFileName = string.IsNullOrEmpty(job.FilePathName) ?
                              Path.GetFileNameWithoutExtension(_currentUploadTask.FilePath) : Path.GetFileNameWithoutExtension(job.FilePathName);

            return Localized.Resources.Properties.Resources.RemoteSiteUploadMessageFormat(jobSuccess ? Localized.Resources.Properties.Resources.RemoteSiteResultSuccess : Localized.Resources.Properties.Resources.RemoteSiteResultFail, jobFileName, imagesString);
        }

        /// <summary>
        /// Builds the email subject from the product caption and the job file name, then appends
        /// the image list by the same three-name rule as the application event message.
        /// </summary>
        private string GenerateSubject(IJob job)
        {
            var jobFileName = string.IsNullOrEmpty(job.FilePathName) ?
                Path.GetFileNameWithoutExtension(_currentUploadTask.FilePath) : Path.GetFileNameWithoutExtension(job.FilePathName);
            string subject = string.Format(QuarorioExportImportResource.QuarorioExportImportJob_GetExportEmailSubject_JobEmailExportSubject,
                _cpSystem.ProductInfo.ProductCaption, jobFileName);

            var imagesNames = GetImageNamesFromJob(job);

            // The subject lists image names by the same rule as the application event message: at
            // most three, then "and others".
            string imagesString = imagesNames[0];
            int imagesCount = imagesNames.Count < 3 ? imagesNames.Count : 3;

            for (int i = 1; i < imagesCount; ++i)
            {
                imagesString += Localized.Resources.Properties.Resources.SeparatedListValuesFormat(imagesNames[i]);
            }

            if (imagesNames.Count > 3)
            {
                imagesString += Localized.Resources.Properties.Resources.And_Others;
            }

            subject += "." + Localized.Resources.Properties.Resources.Images + imagesString;
            return subject;
        }

        /// <summary>
        /// Returns one display name per image, in job order, using "name-pN" only for images whose
        /// file holds several pages. Example: file p.tif holding two images and file x.tif holding
        /// one give two page-tagged names for p.tif and the plain name for x.
        /// </summary>
        private List<string> GetImageNamesFromJob(IJob job)
        {
            List<string> imagesList = new List<string>();

            var imagesTemp = GetImagesFromJob(job);

            for (int i = 0; i < imagesTemp.Count; ++i)
            {
                // Images from a multipage file are shown as "name-pN", so pages of one file can be
                // told apart.
                if (CheckForMultipageFile(imagesTemp[i].FilePathName, imagesTemp))
                {
                    AddPageNumber(ref imagesList, imagesTemp[i]);
                }
                else
                {
                    imagesList.Add(imagesTemp[i].Name);
                }
            }

            return imagesList;
        }

        /// <summary>
        /// Collects the images that are direct children of the job's top-level frames, in order.
        /// Top-level elements that are not frames are skipped, and deeper levels are not searched.
        /// </summary>
        private static List<IImage> GetImagesFromJob(IJob job)
        {
            var imagesList = new List<IImage>();
            
            foreach (IJobElement child in job.ReadOnlyChildsList)
            {
                var frame = child as IFrame;

                if (frame == null)
                {
                    continue;
                }

                //collect all images
                foreach (IJobElement jobElement in frame.ReadOnlyChildsList)
                {
                    IImage image = jobElement as IImage;

                    if (image != null)
                    {
                        imagesList.Add(image);
                    }
                }
            }

            return imagesList;
        }

        /// <summary>
        /// Builds the XML data for the email template. It holds the intro, disclaimer texts and
        /// company web details from the product info, plus one detail group listing job name,
        /// export date, file location, password flag and version. The file location is rebuilt from
        /// the remote site settings.
        /// </summary>
        private string PrepareEmailTemplateXml(IJob job, IGMGRemoteSite remoteSite, bool needsPassword)
        {
            string jobName = string.Empty;
            string passwordRequired = string.Empty;
            string fileLocation = string.Empty;

            if (!string.IsNullOrEmpty(job.Name))
            {
                jobName = job.Name;
            }
            else
            {
                // Without a job name, the archive file name is used with its extension. The ".job"
                // is then removed below, so Proof.job becomes Proof.
                jobName = Path.GetFileName(_currentUploadTask.FilePath);
            }

            // Every ".job" in the name is removed, because ".job" is appended again when the file
            // location is built.
            if (jobName.Contains(".job"))
            {
                jobName = jobName.Replace(".job", "");
            }

            if (needsPassword)
            {
                passwordRequired = QuarorioExportImportResource.PrepareEmailTemplateXml_PasswordRequired_Yes;
            }
            else
            {
                passwordRequired = QuarorioExportImportResource.PrepareEmailTemplateXml_PasswordRequired_No;
            }

            // For a flow site, the location is just the flow name.
            if (remoteSite.AutomaticTransferType == AutomaticTransferType.Flow)
            {
                fileLocation = "Flow: " + remoteSite.Flow;
            }
            else if (remoteSite.AutomaticTransferType == AutomaticTransferType.Ftp)
            {
                string targetDirectoryStart = string.Empty;
                string serverPath = string.Empty;

                if (!remoteSite.FtpServerUrl.StartsWith("ftp://"))
                {
                    serverPath = "ftp://";
                }

                if (!remoteSite.FtpTargetDirectory.StartsWith("/"))
                {
                    targetDirectoryStart = "/";
                }

                fileLocation = serverPath + remoteSite.FtpServerUrl + targetDirectoryStart + remoteSite.FtpTargetDirectory+ "/" + jobName + ".job";
            }
            else
            {
                string pathStart = string.Empty;
                // A UNC prefix is added only when the network location does not already start with
                // one.
                if (!remoteSite.NetworkLocation.StartsWith(@"\\"))
                {
                    pathStart = @"\\";
                }

                // This branch covers every transfer type other than Flow and Ftp. Example:
                // NetworkLocation srv\share with job Proof gives \\srv\share\Proof.job.
                fileLocation = pathStart + remoteSite.NetworkLocation + @"\" + jobName + ".job";
            }

            EmailSerializationClass emailData = new EmailSerializationClass()
            {
                Intro = string.Format(QUARORIO.ExportImport.QuarorioExportImportResource.QuarorioExportImportEmail_Intro, _cpSystem.ProductInfo.ProductCaption),
                Eventname = string.Format(QuarorioExportImportResource.QuarorioExportImportJob_PrepareEmailTemplateXml_JobExportFirstLineEmailText, _cpSystem.CP05EmailSettings.SenderEmailAddress),
                Disclaimerexplanation = string.Format(QUARORIO.ExportImport.QuarorioExportImportResource.QuarorioExportImportEmail_Disclaimerexplanation, _cpSystem.ProductInfo.ProductCaption),
                Disclaimeraction = string.Format(QUARORIO.ExportImport.QuarorioExportImportResource.QuarorioExportImportEmail_Disclaimeraction, _cpSystem.ProductInfo.ProductCaption),
                CompanyWebAdress = _cpSystem.ProductInfo.CompanyWebAddress,
                CompanyWebLogo = _cpSystem.ProductInfo.CompanyWebLogo
            };

            EmailDetailsSerializationClass eventDetails = new EmailDetailsSerializationClass();
            eventDetails.Details.Add(new EmailDetailSerializationClass(QuarorioExportImportResource.PrepareEmailTemplateXml_Job_JobName, jobName));
            // DateTime.Now.ToString uses the current thread's culture. The upload thread took that
            // culture over, through the export thread, from the thread that called UploadTask.
            eventDetails.Details.Add(new EmailDetailSerializationClass(QuarorioExportImportResource.PrepareEmailTemplateXml_Common_ExportImportDate, DateTime.Now.ToString()));
            eventDetails.Details.Add(new EmailDetailSerializationClass(QuarorioExportImportResource.PrepareEmailTemplateXml_Common_FileLocation, fileLocation, true));
            eventDetails.Details.Add(new EmailDetailSerializationClass(QuarorioExportImportResource.PasswordProtection, passwordRequired));
            // _cp05Version is the version given to the constructor, the same one stamped on every
            // task.
            eventDetails.Details.Add(new EmailDetailSerializationClass(QuarorioExportImportResource.QuarorioExportImportEmail_CPVersion, _cp05Version.ToString()));
            emailData.EventDetails.Add(eventDetails);

            return emailData.GetXml();
        }

        /// <summary>
        /// Example: "CP05GenericEmailTemplate" becomes the suite's app-data folder, then Email
        /// Templates, then CP05GenericEmailTemplate.xslt. ChangeExtension adds .xslt because the
        /// name has no extension.
        /// </summary>
        private string DetermineTemplateFilePath(string templateFileName)
        {
            string templateFolder = "Email Templates";
            return Path.Combine(Path.Combine(BasicTools.SoftwareSuiteEnvironment.GetAppDataPathForSuite(), templateFolder), Path.ChangeExtension(templateFileName, ".xslt"));
        }

        private void SetCredentials()
        {
            // The non-short-circuit "|" evaluates both sides. When only one of user name and
            // password is set, both branches run and the second client, the one with credentials,
            // is the one kept.
            if (string.IsNullOrEmpty(_cpSystem.CP05EmailSettings.UserName) | string.IsNullOrEmpty(_cpSystem.CP05EmailSettings.Password))
            {
                // Taken alone, this branch runs when both user name and password are empty. It
                // gives a client built without login arguments.
                _emailClient = new EmailClient(_cpSystem.CP05EmailSettings.oAuth ,_cpSystem.CP05EmailSettings.SmtpServer, _cpSystem.CP05EmailSettings.SmtpPort, _cpSystem.CP05EmailSettings.UseSSL);
            }

            if (!string.IsNullOrEmpty(_cpSystem.CP05EmailSettings.UserName) | !string.IsNullOrEmpty(_cpSystem.CP05EmailSettings.Password))
            {
                // Taken alone, this branch runs when both values are set. The OAuth settings are
                // passed to either constructor.
                _emailClient = new EmailClient(_cpSystem.CP05EmailSettings.oAuth, _cpSystem.CP05EmailSettings.SmtpServer, _cpSystem.CP05EmailSettings.SmtpPort, _cpSystem.CP05EmailSettings.UserName, _cpSystem.CP05EmailSettings.Password, _cpSystem.CP05EmailSettings.UseSSL);
            }

        }  

        /// <summary>
        /// Builds the archive by calling the task's Export with the engine's handlers attached, so
        /// events raised during export update _currentExportTask. Any exception counts as failure:
        /// it is logged and false is returned.
        /// </summary>
        private bool Export(IExportImportTask exportImportTask)
        {
            bool exportResult = true;
            try
            {
                exportImportTask.ErrorOcured += new EventHandler<QuarorioExportImportErrorOcuredEventArgs>(uploadTask_ErrorOcured);
                exportImportTask.ExportImportInterrupted += new EventHandler<QuarorioExportImportInterruptedEventArgs>(uploadTask_ExportImportInterrupted);
                exportImportTask.JobProgressMessage += new EventHandler<QuarorioExportImportJobChangedEventArgs>(uploadTask_ExportImportProgress);
                exportImportTask.JobChanged += new EventHandler<QuarorioExportImportJobChangedEventArgs>(uploadTask_JobChanged);
                exportImportTask.JobFinished += new EventHandler<QuarorioExportImportJobFinishedEventArgs>(uploadTask_JobFinished);

                // The handlers attached above may already have set an Error or ArchivePrepared
                // status by the time this returns. The export loop uses only the returned bool and
                // the cancel flag.
                exportResult = exportImportTask.Export();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                exportResult = false;
            }
            finally
            {
                try
                {
                    // The handlers are always detached, even after a failed export, so a reused
                    // task does not call back into this engine.
                    exportImportTask.ErrorOcured -= new EventHandler<QuarorioExportImportErrorOcuredEventArgs>(uploadTask_ErrorOcured);
                    // Removing a newly created delegate works because delegates compare equal when
                    // they point at the same method on the same object.
                    exportImportTask.ExportImportInterrupted -= new EventHandler<QuarorioExportImportInterruptedEventArgs>(uploadTask_ExportImportInterrupted);
                    exportImportTask.JobProgressMessage -= new EventHandler<QuarorioExportImportJobChangedEventArgs>(uploadTask_ExportImportProgress);
                    exportImportTask.JobChanged -= new EventHandler<QuarorioExportImportJobChangedEventArgs>(uploadTask_JobChanged);
                    exportImportTask.JobFinished -= new EventHandler<QuarorioExportImportJobFinishedEventArgs>(uploadTask_JobFinished);
                }
                catch
                {
                }
            }

            return exportResult;
        }

        /// <summary>
        /// Delivers _currentUploadTask's archive to its remote site and records each step as a task
        /// status. The site comes from the pool, or is built from the job when RemoteSiteID is
        /// empty, and its AutomaticTransferType selects the cloud flow, FTP or network-folder path.
        /// It returns false on any failure. A task cancelled part way can still return true, which
        /// is why the caller also checks for Completed.
        /// </summary>
        private bool Upload()
        {
            // errorMessage is filled by the transfer clients through out and ref parameters and
            // becomes part of the failure message.
            string errorMessage = null;
            bool convertResult = true;
            bool isTaskCanceled = false;
            try
            {
                Trace(TraceLevels.Verbose, "into Upload");
                IGMGRemoteSite remoteSite = null;
                // An empty RemoteSiteID means the task has no configured site, and the destination
                // is built from the job itself.
                if(_currentUploadTask.RemoteSiteID!=Guid.Empty)
                {
                    remoteSite = _remoteSitePool.GetRemoteSite(_currentUploadTask.RemoteSiteID);
                } 
                else
                {
                    remoteSite = CreateCustomRemoteSite();
                }


                // A null site, whether from the pool or from CreateCustomRemoteSite, goes to the
                // final else, which marks the task failed.
                if (remoteSite != null)
                {
                    // Cloud flow path: PrepareForUpload, then Uploading once a connection exists,
                    // then Completed or Error.
                    if (remoteSite.AutomaticTransferType == AutomaticTransferType.Flow)
                    {
                        lock (_syncObject)
                        {
                            // Each status change re-reads the cancel flag under the lock, so a
                            // cancel from another thread is never overwritten by a later progress
                            // status.
                            isTaskCanceled = _currentUploadTask.UploadStatus == UploadStatus.CanceledByUser; 
                            if (!isTaskCanceled)
                            {
                                _currentUploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_CopyingToNetwork_StatusMessage;
                                _currentUploadTask.UploadStatus = UploadStatus.PrepareForUpload;
                                _remoteJob.UpdateRemoteJob(_currentUploadTask);
                            }
                        }

                        // Without a connection, the task fails at once with a fixed message and no
                        // transfer is attempted.
                        if (_amazonClient.IsConnected())
                        {
                            try
                            {
                                lock (_syncObject)
                                {
                                    isTaskCanceled = _currentUploadTask.UploadStatus == UploadStatus.CanceledByUser;
                                    if (!isTaskCanceled)
                                    {
                                        _currentUploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_CopyingToNetwork_StatusMessage;
                                        _currentUploadTask.UploadStatus = UploadStatus.Uploading;
                                        Trace(TraceLevels.Verbose, "UploadStatus " + _currentUploadTask.UploadStatus.ToString());
                                        _remoteJob.UpdateRemoteJob(_currentUploadTask);
                                    }
                                }
                                
                                if (!isTaskCanceled)
                                {
                                    List<string> filePaths = new List<string>();
                                    filePaths.Add(_currentUploadTask.FilePath);

                                    // The client gets a one-element path list, the image names,
                                    // standard names and version build stored by UploadTask, and
                                    // the site's flow name. The client may also fill errorMessage.
                                    IQuarorioResult result = _amazonClient.Upload(filePaths, _currentUploadTask.ImageNames, _currentUploadTask.StandardNames, remoteSite.Flow, _currentUploadTask.VersionBuild, ref errorMessage);

                                    if (result.Succeeded)
                                    {
                                        lock (_syncObject)
                                        {
                                            isTaskCanceled = _currentUploadTask.UploadStatus == UploadStatus.CanceledByUser;
                                            if (!isTaskCanceled)
                                            {
                                                _currentUploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_TransferCompleted_StatusMessage;
                                                _currentUploadTask.CompletedTime = DateTime.Now;
                                                _currentUploadTask.UploadStatus = UploadStatus.Completed;
                                                _remoteJob.UpdateRemoteJob(_currentUploadTask);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        lock (_syncObject)
                                        {
                                            convertResult = false;
                                            isTaskCanceled = _currentUploadTask.UploadStatus == UploadStatus.CanceledByUser;
                                            if (!isTaskCanceled)
                                            {
                                                // The client's own error text is used when present.
                                                // result.UserMessage is used only when that text is
                                                // empty.
                                                errorMessage = string.IsNullOrEmpty(errorMessage) ? result.UserMessage : errorMessage;
                                                _currentUploadTask.Message = string.Format(QuarorioExportImportResource.QuarorioFtpTaskStatus_TransferFailed_StatusMessage, errorMessage);
                                                _currentUploadTask.UploadStatus = UploadStatus.Error;
                                                Trace(TraceLevels.Info, "UploadStatus " + _currentUploadTask.UploadStatus.ToString());
                                                _remoteJob.UpdateRemoteJob(_currentUploadTask);
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A thrown upload is reported like a failed result, with the
                                // exception message as the error text.
                                convertResult = false;
                                isTaskCanceled = _currentUploadTask.UploadStatus == UploadStatus.CanceledByUser;
                                if (!isTaskCanceled)
                                {
                                    _currentUploadTask.Message = string.Format(QuarorioExportImportResource.QuarorioFtpTaskStatus_TransferFailed_StatusMessage, ex.Message);
                                    _currentUploadTask.UploadStatus = UploadStatus.Error;
                                    Trace(TraceLevels.Info, "UploadStatus " + _currentUploadTask.UploadStatus.ToString());
                                    _remoteJob.UpdateRemoteJob(_currentUploadTask);
                                }
                            }

                            if (convertResult && !isTaskCanceled)
                            {
                                // The cancel flag is checked again here because Upload may have
                                // been cancelled after the last locked check.
                                isTaskCanceled = _currentUploadTask.UploadStatus == UploadStatus.CanceledByUser;
                                if (!isTaskCanceled)
                                {
                                    _currentUploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_TransferCompleted_StatusMessage;
                                    _currentUploadTask.CompletedTime = DateTime.Now;
                                    _currentUploadTask.UploadStatus = UploadStatus.Completed;
                                    Trace(TraceLevels.Verbose, "UploadStatus " + _currentUploadTask.UploadStatus.ToString());
                                    _remoteJob.UpdateRemoteJob(_currentUploadTask);
                                }                               
                            }
                        }
                        else
                        {
                            // Not being connected counts as failure, so the caller sends no email
                            // but still writes the failure event.
                            convertResult = false;
                            isTaskCanceled = _currentUploadTask.UploadStatus == UploadStatus.CanceledByUser;
                            if (!isTaskCanceled)
                            {
                                _currentUploadTask.Message = "No Cloud Connection";
                                _currentUploadTask.UploadStatus = UploadStatus.Error;
                                _remoteJob.UpdateRemoteJob(_currentUploadTask);
                            }
                        }
                    }
                    else if (remoteSite.AutomaticTransferType == AutomaticTransferType.Ftp)
                    {
                        // FTP path: connect and check the target directory, list it to refuse a
                        // duplicate name, then upload.
                        lock (_syncObject)
                        {
                            isTaskCanceled = _currentUploadTask.UploadStatus == UploadStatus.CanceledByUser;
                            if (!isTaskCanceled)
                            {
                                _currentUploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_ConnectingToFtp_StatusMessage;
                                _currentUploadTask.UploadStatus = UploadStatus.PrepareForUpload;
                                _remoteJob.UpdateRemoteJob(_currentUploadTask);
                            }
                        }

                        // A task cancelled before connecting returns at once. It skips the
                        // temporary file cleanup at the end of this method.
                        if (isTaskCanceled)
                        {
                            // Returning here skips the status writes and temporary-file cleanup
                            // that the rest of this method would perform.
                            Trace(TraceLevels.Info, "ftp: stop Upload");
                            return convertResult;
                        }

                        // The shared client gets this site's host and login before each upload. A
                        // later task for another site replaces them.
                        _ftpClient.Host = remoteSite.FtpServerUrl;
                        _ftpClient.Port = remoteSite.FtpPort;
                        _ftpClient.UserName = remoteSite.FtpUserName;
                        _ftpClient.Password = remoteSite.FtpPassword;

                        bool? directoryExists;
                        // The return value tells whether the check itself worked. directoryExists
                        // carries the answer and is read below only after a successful check,
                        // because && stops early.
                        convertResult = _ftpClient.DirectoryExists(remoteSite.FtpTargetDirectory, out directoryExists, out errorMessage);

                        // A failed check leaves convertResult false, so the listing and upload
                        // steps below are all skipped.
                        if (!convertResult)
                        {
                            lock (_syncObject)
                            {
                                isTaskCanceled = _currentUploadTask.UploadStatus == UploadStatus.CanceledByUser;
                                if (!isTaskCanceled)
                                {
                                    _currentUploadTask.Message = string.Format(QuarorioExportImportResource.QuarorioFtpTaskStatus_TransferFailed_StatusMessage, errorMessage); ;
                                    _currentUploadTask.UploadStatus = UploadStatus.Error;
                                    _remoteJob.UpdateRemoteJob(_currentUploadTask);
                                }                               
                            }
                        }

                        // fileWasUploaded marks a name clash found in the listing, not a transfer
                        // made by this method.
                        bool fileWasUploaded = false;

                        string[] fileList = null;
                        // The listing is fetched only when the target directory exists. Otherwise
                        // fileList stays null and the upload goes ahead without a duplicate check.
                        if (convertResult && !isTaskCanceled && directoryExists.Value)
                        {
                            convertResult = _ftpClient.GetFileList(remoteSite.FtpTargetDirectory, out fileList, out errorMessage);
                            if (!convertResult)
                            {
                                lock (_syncObject)
                                {
                                    isTaskCanceled = _currentUploadTask.UploadStatus == UploadStatus.CanceledByUser;
                                    if (!isTaskCanceled)
                                    {
                                        _currentUploadTask.Message = string.Format(QuarorioExportImportResource.QuarorioFtpTaskStatus_TransferFailed_StatusMessage, errorMessage); ;
                                        _currentUploadTask.UploadStatus = UploadStatus.Error;
                                        _remoteJob.UpdateRemoteJob(_currentUploadTask);
                                    } 
                                }
                            }
                        }

                        if (convertResult && !isTaskCanceled)
                        {
                            if (fileList != null)
                            {
                                foreach (string file in fileList)
                                {
                                    // A file with the same name already in the target directory
                                    // makes the task fail with the identical-file message. Nothing
                                    // is uploaded and nothing is overwritten.
                                    if (file == Path.GetFileName(_currentUploadTask.FilePath))
                                    {
                                        // The comparison is exact and case-sensitive against the
                                        // archive's file name, so Proof.job in the listing blocks
                                        // Proof.job but not proof.job. The break stops at the
                                        // first match.
                                        convertResult = false;
                                        fileWasUploaded = true;
                                        break;
                                    }
                                }
                            }

                            // This is false only for a name clash, because the enclosing block
                            // already required convertResult and no cancel. The else branch
                            // therefore always reports the identical-file message.
                            if (convertResult && !isTaskCanceled && !fileWasUploaded)
                            {
                                lock (_syncObject)
                                {
                                    isTaskCanceled = _currentUploadTask.UploadStatus == UploadStatus.CanceledByUser;
                                    if (!isTaskCanceled)
                                    {
                                        _currentUploadTask.UploadStatus = UploadStatus.Uploading;
                                        _remoteJob.UpdateRemoteJob(_currentUploadTask);
                                    }
                                }

                                if (!isTaskCanceled)
                                {
                                    // On failure, the FTP client returns false and fills
                                    // errorMessage, which becomes part of the failure text.
                                    if (_ftpClient.Upload(_currentUploadTask.FilePath, remoteSite.FtpTargetDirectory, out errorMessage))
                                    {
                                        lock (_syncObject)
                                        {
                                            isTaskCanceled = _currentUploadTask.UploadStatus == UploadStatus.CanceledByUser;
                                            if (!isTaskCanceled)
                                            {
                                                _currentUploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_TransferCompleted_StatusMessage;
                                                _currentUploadTask.CompletedTime = DateTime.Now;
                                                _currentUploadTask.UploadStatus = UploadStatus.Completed;
                                                _remoteJob.UpdateRemoteJob(_currentUploadTask);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        lock (_syncObject)
                                        {
                                            convertResult = false;
                                            isTaskCanceled = _currentUploadTask.UploadStatus == UploadStatus.CanceledByUser;
                                            if (!isTaskCanceled)
                                            {
                                                _currentUploadTask.Message = string.Format(QuarorioExportImportResource.QuarorioFtpTaskStatus_TransferFailed_StatusMessage, errorMessage);
                                                _currentUploadTask.UploadStatus = UploadStatus.Error;
                                                Trace(TraceLevels.Info, "UploadStatus " + _currentUploadTask.UploadStatus.ToString());
                                                _remoteJob.UpdateRemoteJob(_currentUploadTask);
                                            }
                                        }                                        
                                    }
                                }
                            }
                            else
                            {
                                convertResult = false;
                                isTaskCanceled = _currentUploadTask.UploadStatus == UploadStatus.CanceledByUser;
                                if (!isTaskCanceled)
                                {
                                    _currentUploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_IdenticalFile_StatusMessage;
                                    _currentUploadTask.UploadStatus = UploadStatus.Error;
                                    Trace(TraceLevels.Info, "UploadStatus " + _currentUploadTask.UploadStatus.ToString());
                                    _remoteJob.UpdateRemoteJob(_currentUploadTask);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Network-folder path, also used for any transfer type other than Flow and
                        // Ftp: pick a free name on the share, then move the archive there.
                        lock (_syncObject)
                        {
                            isTaskCanceled = _currentUploadTask.UploadStatus == UploadStatus.CanceledByUser;
                            if (!isTaskCanceled)
                            {
                                _currentUploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_CopyingToNetwork_StatusMessage;
                                _currentUploadTask.UploadStatus = UploadStatus.PrepareForUpload;
                                _remoteJob.UpdateRemoteJob(_currentUploadTask);
                            }
                        }

                        string fileName = Path.GetFileName(_currentUploadTask.FilePath);
                        // Example: if Proof.job already exists on the share, sourceFilePath ends
                        // in Proof_1.job and the local archive is renamed to match.
                        string sourceFilePath = GetUniqueFilename(Path.Combine(remoteSite.NetworkLocation, fileName));
                        string sourceFileName = Path.GetFileName(sourceFilePath);

                        // When the name had to change, the local archive is renamed first. This
                        // keeps the moved file and the stored FilePath in step with the name used
                        // on the share.
                        if (!fileName.Equals(sourceFileName))
                        {
                            string originalDirecotry = Path.GetDirectoryName(_currentUploadTask.FilePath);
                            File.Move(_currentUploadTask.FilePath, Path.Combine(originalDirecotry, sourceFileName));
                            _currentUploadTask.FilePath = Path.Combine(originalDirecotry, sourceFileName);
                            // The new local path is saved before the move, so storage points at
                            // the renamed archive even if the move then fails.
                            _remoteJob.UpdateRemoteJob(_currentUploadTask);
                        }

                        // GetUniqueFilename returns a path that did not exist when it was checked.
                        // If the file has appeared since then, the task fails with the
                        // identical-file message.
                        if (!File.Exists(sourceFilePath))
                        {
                            try
                            {
                                lock (_syncObject)
                                {
                                    isTaskCanceled = _currentUploadTask.UploadStatus == UploadStatus.CanceledByUser;
                                    if (!isTaskCanceled)
                                    {
                                        _currentUploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_CopyingToNetwork_StatusMessage;
                                        _currentUploadTask.UploadStatus = UploadStatus.Uploading;
                                        Trace(TraceLevels.Verbose, "UploadStatus " + _currentUploadTask.UploadStatus.ToString());
                                        _remoteJob.UpdateRemoteJob(_currentUploadTask);
                                    }
                                }

                                if (!isTaskCanceled)
                                {
                                    // The archive is moved rather than copied, so after success no
                                    // local temporary file is left. The folder is still removed
                                    // later.
                                    File.Move(_currentUploadTask.FilePath, sourceFilePath);
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failed move, such as a share path that does not exist, lands
                                // here and marks the task failed.
                                convertResult = false;
                                isTaskCanceled = _currentUploadTask.UploadStatus == UploadStatus.CanceledByUser;
                                if (!isTaskCanceled)
                                {
                                    _currentUploadTask.Message = string.Format(QuarorioExportImportResource.QuarorioFtpTaskStatus_TransferFailed_StatusMessage, ex.Message);
                                    _currentUploadTask.UploadStatus = UploadStatus.Error;
                                    Trace(TraceLevels.Info, "UploadStatus " + _currentUploadTask.UploadStatus.ToString());
                                    _remoteJob.UpdateRemoteJob(_currentUploadTask);
                                }
                            }


                            if (convertResult && !isTaskCanceled)
                            {
                                isTaskCanceled = _currentUploadTask.UploadStatus == UploadStatus.CanceledByUser;
                                if (!isTaskCanceled)
                                {
                                    _currentUploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_TransferCompleted_StatusMessage;
                                    _currentUploadTask.CompletedTime = DateTime.Now;
                                    _currentUploadTask.UploadStatus = UploadStatus.Completed;
                                    Trace(TraceLevels.Verbose, "UploadStatus " + _currentUploadTask.UploadStatus.ToString());
                                    _remoteJob.UpdateRemoteJob(_currentUploadTask);
                                }
                            }
                        }
                        else
                        {
                            convertResult = false;
                            isTaskCanceled = _currentUploadTask.UploadStatus == UploadStatus.CanceledByUser;
                            if (!isTaskCanceled)
                            {
                                _currentUploadTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_IdenticalFile_StatusMessage;
                                _currentUploadTask.UploadStatus = UploadStatus.Error;
                                _remoteJob.UpdateRemoteJob(_currentUploadTask);
                            }
                        }
                    }
                }
                else
                {
                    // A task with no usable site is reported with the unexpected remote-site-data
                    // message, inside the usual failure format.
                    lock (_syncObject)
                    {
                        convertResult = false;
                        isTaskCanceled = _currentUploadTask.UploadStatus == UploadStatus.CanceledByUser;
                        if (!isTaskCanceled)
                        {
                            _currentUploadTask.Message = string.Format(QuarorioExportImportResource.QuarorioFtpTaskStatus_TransferFailed_StatusMessage, QuarorioExportImportResource.QuarorioFtpTaskStatus_RemoteSiteDataUnexpectedError_StatusMessage);
                            _currentUploadTask.UploadStatus = UploadStatus.Error;
                            _remoteJob.UpdateRemoteJob(_currentUploadTask);
                        }
                    }
                }

                // The temporary archive and its folder are removed whatever the outcome, once the
                // transfer attempt is over.
                lock (_syncObject)
                {
                    // _currentUploadTask is set by the upload thread before Upload is called, so
                    // it is not null here in normal use. The check only guards the cleanup.
                    if (_currentUploadTask != null)
                    {
                        DeleteTemporaryFile(_currentUploadTask);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any unexpected exception sets Error without checking the cancel flag, then
                // removes the temporary files. Failures during this handling are swallowed.
                Trace(TraceLevels.Warning, "Exception occured " + ex.Message);
                Logging.LogException(ex);
                convertResult = false;
                try
                {
                    lock (_syncObject)
                    {
                        if (_currentUploadTask != null)
                        {
                            _currentUploadTask.Message = string.Format(QuarorioExportImportResource.QuarorioFtpTaskStatus_TransferFailed_StatusMessage, ex.Message);
                            _currentUploadTask.UploadStatus = UploadStatus.Error;
                            _remoteJob.UpdateRemoteJob(_currentUploadTask);
                            DeleteTemporaryFile(_currentUploadTask);
                        }
                    }
                }
                catch
                {
                }
            }

            return convertResult;
        }

        /// <summary>
        /// Returns filepath unchanged when nothing exists there. Otherwise it tries new candidate
        /// names in the same folder, checking each one, until one is free.
        /// </summary>
        private string GetUniqueFilename(string filepath)
        {
            string targetFilePath = filepath;

            // Builds a name that is not taken in the target folder. For example, if Job.job
            // exists, the next name is Job_1.job. If that exists too, then Job_1_1.job, then
            // Job_1_2.job. A name ending in "_", such as Job_.job, becomes Job_1.job.
            while (File.Exists(targetFilePath))
            {
                string fileNameWithouthExtension = Path.GetFileNameWithoutExtension(targetFilePath);
                string extension = Path.GetExtension(targetFilePath);

                if (fileNameWithouthExtension.EndsWith("_"))
                {
                    fileNameWithouthExtension = string.Format("{0}1{1}", fileNameWithouthExtension, extension);
                    targetFilePath = Path.Combine(Path.GetDirectoryName(targetFilePath), fileNameWithouthExtension); 
                }
                else
                {
                    string[] fileNameComponents = fileNameWithouthExtension.Split('_');

                    // A trailing number is incremented only when the name has at least three parts
                    // separated by "_". A two-part name such as Job_1 gets a further "_1" instead.
                    if (fileNameComponents.Length > 2)
                    {
                        int counter = 0;
                        // A last part that is not a number gets "_1" appended instead. Example:
                        // My_Job_A becomes My_Job_A_1.
                        if (int.TryParse(fileNameComponents[fileNameComponents.Length - 1], out counter))
                        {
                            fileNameWithouthExtension = string.Join("_", fileNameComponents, 0, fileNameComponents.Length - 1);
                            // The parts before the number are joined back with "_" and the number
                            // is raised by one. Example: Job_1_9 becomes Job_1_10.
                            fileNameWithouthExtension = string.Format("{0}_{1}{2}", fileNameWithouthExtension, counter + 1, extension);
                            targetFilePath=  Path.Combine(Path.GetDirectoryName(targetFilePath), fileNameWithouthExtension);
                        }
                        else
                        {
                            fileNameWithouthExtension = string.Join("_", fileNameComponents, 0, fileNameComponents.Length);
                            fileNameWithouthExtension = string.Format("{0}_1{1}", fileNameWithouthExtension, extension);
                            targetFilePath = Path.Combine(Path.GetDirectoryName(targetFilePath), fileNameWithouthExtension);       
                        }
                    }
                    else
                    {
                        fileNameWithouthExtension = string.Join("_", fileNameComponents, 0, fileNameComponents.Length);
                        fileNameWithouthExtension = string.Format("{0}_1{1}", fileNameWithouthExtension, extension);
                        targetFilePath = Path.Combine(Path.GetDirectoryName(targetFilePath), fileNameWithouthExtension);     
                    }
                }
            }

            return targetFilePath;
        }

        /// <summary>
        /// Builds an unsaved remote site for a task without a RemoteSiteID, using the remote site
        /// settings on the first image's process definition. The first image is the first one found
        /// among the direct children of the job's frames, in order.
        /// </summary>
        private IGMGRemoteSite CreateCustomRemoteSite()
        {
            IGMGRemoteSite remoteSite = null;
            IImage image = null;
            if (_exportTasks.ContainsKey(_currentUploadTask.ID))
            {
                // If the task's export entry is gone, no image is found and the method returns
                // null, which Upload reports as a failure.
                foreach (IJobElement child in (_exportTasks[_currentUploadTask.ID] as IExportImportJob).ImportExportJob.ReadOnlyChildsList)
                {
                    if (child is IFrame)
                    {
                        foreach (IJobElement jobElement in (child as IFrame).ReadOnlyChildsList)
                        {
                            if (jobElement is IImage)
                            {
                                image = (IImage)jobElement;
                                break;
                            }
                        }
                    }
                    if (image != null)
                    {
                        break;
                    }
                }
            }

            // The custom site is taken from the first image's process definition, and only when
            // that definition asks for export for remote proofing. FTP is chosen when a server URL
            // and a user name are set. Otherwise a network location is used. If neither applies,
            // null is returned, and Upload marks the task failed.
            if (image != null && image.SourceImageDescription != null && image.SourceImageDescription.ProcessDefinition != null && image.SourceImageDescription.ProcessDefinition.RemoteSite != null && image.SourceImageDescription.ProcessDefinition.RemoteSite.ExportJobForRemoteProofing)
            {
                if (!string.IsNullOrEmpty(image.SourceImageDescription.ProcessDefinition.RemoteSite.FtpServerUrl) && !string.IsNullOrEmpty(image.SourceImageDescription.ProcessDefinition.RemoteSite.FtpUserName))
                {
                    remoteSite = new QUARORIORemoteSite();
                    remoteSite.AutomaticTransferType = AutomaticTransferType.Ftp;
                    remoteSite.FtpServerUrl = image.SourceImageDescription.ProcessDefinition.RemoteSite.FtpServerUrl;
                    // A port of 0 leaves the default port of the new remote site in place.
                    if (image.SourceImageDescription.ProcessDefinition.RemoteSite.FtpPort != 0)
                    {
                        remoteSite.FtpPort = image.SourceImageDescription.ProcessDefinition.RemoteSite.FtpPort;
                    }
                    // Empty optional values become string.Empty, so null never reaches the new
                    // site.
                    remoteSite.FtpTargetDirectory = string.IsNullOrEmpty(image.SourceImageDescription.ProcessDefinition.RemoteSite.FtpTargetDirectory) ? string.Empty : image.SourceImageDescription.ProcessDefinition.RemoteSite.FtpTargetDirectory;
                    remoteSite.FtpUserName = image.SourceImageDescription.ProcessDefinition.RemoteSite.FtpUserName;
                    remoteSite.FtpPassword = string.IsNullOrEmpty(image.SourceImageDescription.ProcessDefinition.RemoteSite.FtpPassword) ? string.Empty : image.SourceImageDescription.ProcessDefinition.RemoteSite.FtpPassword;
                    remoteSite.TargetPrinterName = string.IsNullOrEmpty(image.SourceImageDescription.ProcessDefinition.RemoteSite.TargetPrinter) ? string.Empty : image.SourceImageDescription.ProcessDefinition.RemoteSite.TargetPrinter;
                }
                else if (!string.IsNullOrEmpty(image.SourceImageDescription.ProcessDefinition.RemoteSite.NetworkLocation))
                {
                    remoteSite = new QUARORIORemoteSite();
                    remoteSite.AutomaticTransferType = AutomaticTransferType.NetworkLocation;
                    remoteSite.NetworkLocation = image.SourceImageDescription.ProcessDefinition.RemoteSite.NetworkLocation;
                    remoteSite.TargetPrinterName = string.IsNullOrEmpty(image.SourceImageDescription.ProcessDefinition.RemoteSite.TargetPrinter) ? string.Empty : image.SourceImageDescription.ProcessDefinition.RemoteSite.TargetPrinter;
                }
            }

            return remoteSite;
        }

        /// <summary>
        /// Handles the end of archive building. On NoError, the task becomes ArchivePrepared and
        /// its message, log line and size are saved. Any other error type makes it Error and
        /// deletes its temporary folder.
        /// </summary>
        private void uploadTask_JobFinished(object sender, QuarorioExportImportJobFinishedEventArgs e)
        {
            try
            {
                if (_currentExportTask != null)
                {
                    if (_currentExportTask.UploadStatus != UploadStatus.CanceledByUser)
                    {
                        try
                        {
                            if (e.ErrorType == QuarorioExportImportConstantsEnums.QuarorioExportImportError.NoError)
                            {
                                Trace(TraceLevels.Verbose, "uploadTask_JobFinished ");
                                _currentExportTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_CreateArchiveFinished_StatusMessage;
                                _currentExportTask.LogMessages.Add(e.Message);
                                // ArchivePrepared is the state in which ShutDown and
                                // CancelTasksThread delete the built archive themselves, since it
                                // is not yet being uploaded.
                                _currentExportTask.UploadStatus = UploadStatus.ArchivePrepared;
                                if (File.Exists(_currentExportTask.FilePath))
                                {
                                    var fileInfo = new FileInfo(_currentExportTask.FilePath);
                                    // The size is stored in kilobytes, with the remainder dropped.
                                    // For example, 5000 bytes gives 4.
                                    _currentExportTask.FileSize = fileInfo.Length / 1024;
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
                                _currentExportTask.UploadStatus = UploadStatus.Error;
                                lock (_syncObject)
                                {
                                    _remoteJob.UpdateRemoteJob(_currentExportTask);
                                }

                                lock (_syncObject)
                                {
                                    // After a failed build, the partial archive and its folder are
                                    // removed at once. The export loop then sees exportResult as
                                    // it was returned and queues nothing for upload.
                                    DeleteTemporaryFile(_currentExportTask);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Logging.LogException(ex);
                        }
                    }
                    else
                    {
                        // A task cancelled during export has its archive removed as soon as the
                        // next export event arrives.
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
        /// Appends each job-change message to the task's log and saves it. For a task already
        /// cancelled, it deletes the temporary folder instead, like the other export handlers.
        /// </summary>
        private void uploadTask_JobChanged(object sender, QuarorioExportImportJobChangedEventArgs e)
        {
            try
            {
                if (_currentExportTask != null)
                {
                    if (_currentExportTask.UploadStatus != UploadStatus.CanceledByUser)
                    {
                        try
                        {
                            _currentExportTask.LogMessages.Add(e.Message);
                            lock (_syncObject)
                            {
                                _remoteJob.UpdateRemoteJob(_currentExportTask);
                            }
                        }
                        catch (Exception exc)
                        {
                            Logging.LogException(exc);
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
        /// Shows the latest export progress message. A message equal to the current one is ignored,
        /// so repeated reports cause no extra log lines or saves. Cancelled tasks are ignored, and
        /// no deletion happens here.
        /// </summary>
        private void uploadTask_ExportImportProgress(object sender, QuarorioExportImportJobChangedEventArgs e)
        {
            try
            {
                if (_currentExportTask != null)
                {
                    if (_currentExportTask.UploadStatus != UploadStatus.CanceledByUser)
                    {
                        if (_currentExportTask.Message != e.Message)
                        {
                            _currentExportTask.LogMessages.Add(e.Message);
                            _currentExportTask.Message = e.Message;
                            lock (_syncObject)
                            {
                                _remoteJob.UpdateRemoteJob(_currentExportTask);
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

        /// <summary>
        /// Treats an interrupted export like a failure: the task becomes Error with the
        /// create-archive-failed message and its temporary folder is deleted.
        /// </summary>
        private void uploadTask_ExportImportInterrupted(object sender, QuarorioExportImportInterruptedEventArgs e)
        {
            try
            {
                if (_currentExportTask != null)
                {
                    if (_currentExportTask.UploadStatus != UploadStatus.CanceledByUser)
                    {
                        try
                        {
                            _currentExportTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_CreateArchiveFailed_StatusMessage;
                            _currentExportTask.LogMessages.Add(e.Message);
                            _currentExportTask.UploadStatus = UploadStatus.Error;
                            lock (_syncObject)
                            {
                                _remoteJob.UpdateRemoteJob(_currentExportTask);
                            }

                            lock (_syncObject)
                            {
                                DeleteTemporaryFile(_currentExportTask);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logging.LogException(ex);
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
        /// Handles an error event during export the same way as an interruption: Error status, the
        /// event message added to the task's log, and the temporary folder deleted.
        /// </summary>
        private void uploadTask_ErrorOcured(object sender, QuarorioExportImportErrorOcuredEventArgs e)
        {
            try
            {
                if (_currentExportTask != null)
                {
                    if (_currentExportTask.UploadStatus != UploadStatus.CanceledByUser)
                    {
                        try
                        {
                            _currentExportTask.Message = QuarorioExportImportResource.QuarorioFtpTaskStatus_CreateArchiveFailed_StatusMessage;
                            _currentExportTask.LogMessages.Add(e.Message);
                            _currentExportTask.UploadStatus = UploadStatus.Error;
                            lock (_syncObject)
                            {
                                _remoteJob.UpdateRemoteJob(_currentExportTask);
                            }

                            lock (_syncObject)
                            {
                                DeleteTemporaryFile(_currentExportTask);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logging.LogException(ex);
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
        /// Receives progress from both transfer clients and applies it to _currentUploadTask.
        /// Percent and speed are set even on a cancelled task, but they are saved only for a task
        /// that is not cancelled.
        /// </summary>
        private void _client_progressChanged(object sender, QuarorioProgressChangedEventArgs e)
        {
            try
            {
                _currentUploadTask.ProgressPercent = e.Percent;
                // A speed of -1 means no speed reading, so only the percentage is updated.
                if (e.Speed != -1D)
                {
                    // Speed.ToString uses the thread's culture, so 128.5 shows as "128,5" under a
                    // culture with a decimal comma.
                    _currentUploadTask.Message = string.Format(QuarorioExportImportResource.QuarorioFtpTaskStatus_Uploading_StatusMessage, e.Speed.ToString());
                    _currentUploadTask.UploadSpeed = e.Speed;
                }

                lock (_syncObject)
                {
                    // Progress is not persisted for a cancelled task, so its cancelled state is
                    // kept in storage.
                    if (_currentUploadTask.UploadStatus != UploadStatus.CanceledByUser)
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

        /// <summary>
        /// Merges stored tasks into _uploadTasks. It returns nothing and raises no event.
        /// </summary>
        private void SentTasksToClients()
        {
            lock (_syncObject)
            {
                // Loading runs under the lock because the worker threads change _uploadTasks too.
                LoadUploadTasks();
            }
        }

        /// <summary>
        /// Cancels each listed task under one lock, so the export and upload threads wait at their
        /// next locked step until all ids are handled. Tasks in memory get IsCancelled and, when
        /// present, the Aborted flag on their export task. Tasks known only to storage are
        /// rewritten as cancelled.
        /// </summary>
        private void CancelTasksThread(object tasksIdsObject)
        {
            try
            {
                IList<Guid> tasksIds = tasksIdsObject as IList<Guid>;

                if (tasksIds != null && tasksIds.Count > 0)
                {
                    lock (_syncObject)
                    {
                        foreach (Guid id in tasksIds)
                        {
                            // Only the FTP client is told to stop here. The cloud upload is
                            // stopped through the cancel flag checked in Upload.
                            if (_currentUploadTask != null && _currentUploadTask.ID == id)
                            {
                                _ftpClient.CancelUpload();
                            }

                            if (_uploadTasks.ContainsKey(id))
                            {
                                UploadTask task = _uploadTasks[id];
                                // A built archive that has not yet been uploaded is deleted before
                                // the cancel is recorded.
                                if (task.UploadStatus == UploadStatus.ArchivePrepared)
                                {
                                    DeleteTemporaryFile(task);
                                }

                                // Only unfinished states can be cancelled. Completed, failed,
                                // cancelled and deleted tasks are left as they are.
                                if (task.UploadStatus == UploadStatus.Initialization || task.UploadStatus == UploadStatus.PrepareForUpload || task.UploadStatus == UploadStatus.ArchivePrepared || task.UploadStatus == UploadStatus.Uploading)
                                {
                                    task.IsCancelled = true;
                                    if (_exportTasks.ContainsKey(id))
                                    {
                                        // The export task is flagged as well, so an export still
                                        // running for this id is told to stop.
                                        _exportTasks[id].Aborted = true;
                                    }
                                    _remoteJob.UpdateRemoteJob(task);
                                }
                            }
                            else
                            {
                                // A task known only to the database is rebuilt as a new
                                // UploadTask, marked cancelled and saved back.
                                IUploadTask task = _remoteJob.GetData(id);
                                if (task.UploadStatus == UploadStatus.ArchivePrepared)
                                {
                                    // DeleteTemporaryFile ignores null, so a stored task that is
                                    // not an UploadTask is skipped here.
                                    DeleteTemporaryFile(task as UploadTask);
                                }

                                if (task.UploadStatus == UploadStatus.Initialization || task.UploadStatus == UploadStatus.PrepareForUpload || task.UploadStatus == UploadStatus.ArchivePrepared || task.UploadStatus == UploadStatus.Uploading)
                                {
                                    // The rebuilt task copies the id, site, path, target address,
                                    // version and names, and the update stores it with IsCancelled
                                    // set.
                                    UploadTask cancelTask = new UploadTask(task.ID, task.RemoteSiteID, task.FilePath, task.TargetAddress, task.VersionBuild, task.ImageNames, task.StandardNames);
                                    cancelTask.IsCancelled = true;
                                    _remoteJob.UpdateRemoteJob(cancelTask);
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

        /// <summary>
        /// For each image frame whose image uses an MxnProfile, copies the contone profile file, or
        /// else the dot proof profile file, into the task's OutputFolder and points the profile at
        /// the copy. It depends on CreateTemporaryArchivePath having set OutputFolder first.
        /// </summary>
        private void CopyDynamicOCProfileForUpload(IExportImportTask exportImportTask)
        {
            List<IJobElement> imagesFrames = QUARORIO.Tools.FrameTool.GetImageFrames((exportImportTask as IExportImportJob).ImportExportJob);
            if (imagesFrames != null)
            {
                foreach (IJobElement jobElement in imagesFrames)
                {
                    IImage image = QUARORIO.Tools.FrameTool.GetImageFromFrame(jobElement);    
                    if(image!=null && image.ColorProcess.TypeOfProfile==QUARORIO.CPTypes.ColorProcessing.ProfileType.MxnProfile)
                    {
                        // First throws InvalidOperationException when no profile has type
                        // MxnProfile. Nothing here catches it, so UploadTask throws to its caller
                        // before the task is added to the maps.
                        QUARORIO.CPTypes.ColorProcessing.IMXN mxnProfile = image.ColorProcess.Profiles.First(item=>item.ProfileType==QUARORIO.CPTypes.ColorProcessing.ProfileType.MxnProfile) as QUARORIO.CPTypes.ColorProcessing.IMXN;
                        if(mxnProfile!=null)
                        {
                            // Only one profile is copied into the output folder: the contone
                            // profile when it is set, otherwise the dot proof profile. The path is
                            // switched to the copy only when the copy succeeds.
                            if(!string.IsNullOrEmpty(mxnProfile.ContoneProfile))
                            {
                                string destPath = Path.GetFileName(mxnProfile.ContoneProfile);
                                destPath = Path.Combine(exportImportTask.OutputFolder, destPath);
                                try
                                {
                                    // File.Copy does not overwrite. If a file with that name is
                                    // already in OutputFolder, the copy throws, the error is
                                    // logged and the profile keeps its original path.
                                    File.Copy(mxnProfile.ContoneProfile, destPath);
                                    mxnProfile.ContoneProfile = destPath;
                                }
                                catch (Exception ex)
                                {
                                    Logging.LogException(ex);
                                }
                            }
                            else if (!string.IsNullOrEmpty(mxnProfile.DotProofProfile)) 
                            {

                                string destPath = Path.GetFileName(mxnProfile.DotProofProfile);
                                destPath = Path.Combine(exportImportTask.OutputFolder, destPath);
                                try
                                {
                                    File.Copy(mxnProfile.DotProofProfile, destPath);
                                    mxnProfile.DotProofProfile = destPath;
                                }
                                catch(Exception ex)
                                {
                                    Logging.LogException(ex);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives the task a fresh folder under the system temp path, then sets FileName to the
        /// archive path inside it and OutputFolder to the folder. Example: job Proof gives the temp
        /// path, then TemporaryExportedJobsDirectoryName, then a new GUID folder, then Proof.job.
        /// </summary>
        private void CreateTemporaryArchivePath(IExportImportTask exportImportTask)
        {
            // Each task gets its own folder named by a new GUID. DeleteTemporaryFile removes that
            // whole folder, so only this task's files are lost.
            string taskFolder = Guid.NewGuid().ToString();
            string jobFileName = "Job_";

            string generalTempPath = Path.Combine(Path.GetTempPath(), TemporaryExportedJobsDirectoryName);
            try
            {
                IExportImportJob importExportJob = exportImportTask as IExportImportJob;
                if (importExportJob != null && !string.IsNullOrEmpty(importExportJob.ImportExportJob.Name))
                {
                    jobFileName = importExportJob.ImportExportJob.Name;
                }

                if (!Directory.Exists(generalTempPath))
                {
                    Directory.CreateDirectory(generalTempPath);
                }
            }
            catch (Exception ex)
            {
                // A failure here is only logged. The name stays "Job_", and the base folder is
                // still created below because CreateDirectory builds any missing parent folders.
                Logging.LogException(ex);
            }

            string temporaryPath = Path.Combine(generalTempPath, taskFolder);
            // The archive is named after the job, or "Job_" when the job has no name, and always
            // gets the "job" extension.
            string finalJobPath = Path.ChangeExtension(Path.Combine(temporaryPath, jobFileName), "job");

            try
            {
                // ChangeExtension replaces any existing extension, so a job named v1.2 gives
                // v1.job and the fallback Job_ gives Job_.job.
                exportImportTask.FileName = new FileInfo(finalJobPath);
                exportImportTask.OutputFolder = temporaryPath;

                if (!Directory.Exists(temporaryPath))
                {
                    Directory.CreateDirectory(temporaryPath);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Deletes the task's archive file and then its whole folder, and only logs any error. A
        /// null task does nothing, and a missing file or folder is skipped.
        /// </summary>
        private void DeleteTemporaryFile(UploadTask uploadTask)
        {
            try
            {
                if (uploadTask != null)
                {
                    if (File.Exists(uploadTask.FilePath))
                    {
                        File.Delete(uploadTask.FilePath);
                    }

                    // After a network move, FilePath still names the local location, which no
                    // longer holds the file, so only the task folder is removed.
                    string forlderPath = Path.GetDirectoryName(uploadTask.FilePath);
                    if (Directory.Exists(forlderPath))
                    {
                        // The parent folder of the archive is deleted recursively. This relies on
                        // each archive living in its own task folder.
                        Directory.Delete(forlderPath, true);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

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
        /// Drops finished tasks from memory and storage according to the system's cleanup mode,
        /// either by the count of finished tasks or by their age. Tasks still running are kept. Any
        /// other mode removes nothing.
        /// </summary>
        private void PerformTaskCleanup()
        {
            List<Guid> tasksToDelete = new List<Guid>();

            switch (_cpSystem.SystemDefaults.JobCleanupMode)
            {
                case JobCleanupMode.JobCount:
                    // Tasks whose CompletedTime is DateTime.MaxValue count as not finished and are
                    // never removed here. The oldest finished tasks are removed until no more than
                    // CleanupCountValue remain. For example, with a limit of 10 and 12 finished
                    // tasks, the two oldest go.
                    while (_uploadTasks.Where(x => x.Value.CompletedTime != DateTime.MaxValue).Count() > _cpSystem.SystemDefaults.CleanupCountValue)
                    {
                        // Each pass removes the task with the earliest CompletedTime among the
                        // finished tasks. With ties, the first such entry in dictionary order is
                        // removed. A limit of 0 removes every finished task.
                        KeyValuePair<Guid, UploadTask> oldestTask = _uploadTasks.First(x => x.Value.CompletedTime == _uploadTasks.Where(y => y.Value.CompletedTime != DateTime.MaxValue)
                                                                                                                                 .Min(z => z.Value.CompletedTime));
                        oldestTask.Value.UploadStatus = UploadStatus.Deleted;
                        _uploadTasks.Remove(oldestTask.Key);
                        tasksToDelete.Add(oldestTask.Key);
                    }
                    break;

                case JobCleanupMode.Time:
                    TimeSpan stale;

                    switch (_cpSystem.SystemDefaults.CleanupTimeUnit)
                    {
                        case DayTimeUnit.Seconds:
                            // The TimeSpan constructor normalizes large values, so 90 seconds
                            // becomes 1 minute 30 seconds.
                            stale = new TimeSpan(0, 0, 0, _cpSystem.SystemDefaults.CleanupTimeValue);
                            break;

                        case DayTimeUnit.Minutes:
                            stale = new TimeSpan(0, 0, _cpSystem.SystemDefaults.CleanupTimeValue, 0);
                            break;

                        case DayTimeUnit.Hours:
                            stale = new TimeSpan(0, _cpSystem.SystemDefaults.CleanupTimeValue, 0, 0);
                            break;

                        case DayTimeUnit.Days:
                            // Example: Days with value 7 removes tasks that finished more than
                            // seven days before the current time.
                            stale = new TimeSpan(_cpSystem.SystemDefaults.CleanupTimeValue, 0, 0, 0);
                            break;

                        default:
                            stale = new TimeSpan();
                            break;
                    }

                    // The matches are copied into a new list first so that _uploadTasks can be
                    // modified inside the loop. A finished task is removed when it completed
                    // before now minus stale. With an unknown unit, stale is zero, so every
                    // finished task is removed.
                    foreach (KeyValuePair<Guid, UploadTask> item in new List<KeyValuePair<Guid, UploadTask>>(_uploadTasks.Where(x => x.Value.CompletedTime != DateTime.MaxValue)
                                                                                                           .Where(x => x.Value.CompletedTime.CompareTo(DateTime.Now.Subtract(stale)) < 0)))
                    {
                        // The removed object is marked Deleted too, so any other reference to it,
                        // such as a running loop's current task, sees the new state.
                        item.Value.UploadStatus = UploadStatus.Deleted;
                        _uploadTasks.Remove(item.Key);
                        tasksToDelete.Add(item.Key);
                    }
                    break;
                default:
                    break;
            }

            // Removed tasks are deleted from the database in one call, and only when at least one
            // was removed.
            if (tasksToDelete.Count > 0)
            {
                // Export map entries are not touched here; only the upload task rows are deleted.
                _remoteJob.DeleteRemoteJobs(tasksToDelete);
            }

        }

        /// <summary>
        /// Adds stored tasks that are not already in memory. The as-cast maps a stored task that is
        /// not an UploadTask to null under its id. Export tasks are not restored, so _exportTasks
        /// has no entries for these ids.
        /// </summary>
        private void LoadUploadTasks()
        {
            foreach (IUploadTask task in _remoteJob.GetAllRemoteJobs())
            {
                // Tasks already in memory keep their in-memory state. Stored copies are added only
                // for unknown ids.
                if (!_uploadTasks.ContainsKey(task.ID))
                {
                    _uploadTasks.Add(task.ID, task as UploadTask);
                }
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// The thread names identify the two workers in debuggers and thread listings.
        /// </summary>
        private const string UploadThreadNameConstStr = "UploadEngine-UploadThread";
        private const string ExportThreadNameConstStr = "UploadEngine-ExportThread";

        /// <summary>
        /// Folder under the system temp path that holds one GUID-named subfolder per task.
        /// </summary>
        private const string TemporaryExportedJobsDirectoryName = "QUARORIO_Temp_ExportUploadTasks";

        /// <summary>
        /// Stamped on every export task as CP05Version and listed in the notification emails.
        /// </summary>
        private readonly Version _cp05Version;

        /// <summary>
        /// Guards the queues, both maps and the status writes made by the worker threads, the event
        /// handlers and the public methods. A C# lock lets the thread that holds it enter again.
        /// </summary>
        private readonly object _syncObject = new object();
        /// <summary>
        /// Set in Init and used to resolve a task's RemoteSiteID for upload and email.
        /// </summary>
        IRemoteSitePool _remoteSitePool;
        /// <summary>
        /// Ids waiting for export or being exported. The head stays in place while it is processed,
        /// which is how the one-export-thread rule works.
        /// </summary>
        private readonly Queue<Guid> _exportQueue;
        /// <summary>
        /// Ids waiting for upload or being uploaded, handled the same way as the export queue.
        /// </summary>
        private readonly Queue<Guid> _uploadQueue;

        /// <summary>
        /// Handle of the latest export thread. A new thread replaces it each time the queue
        /// refills, and ShutDown waits on the current one.
        /// </summary>
        private Thread _exportThread;
        private Thread _uploadThread;

        /// <summary>
        /// Starts true in the constructor, and only ShutDown clears it.
        /// </summary>
        private bool _workingAllowed;

        /// <summary>
        /// Every known task by id, whether created in this run or loaded from storage.
        /// </summary>
        private Dictionary<Guid, UploadTask> _uploadTasks;
        /// <summary>
        /// The export job behind each task queued in this run, under the same id as in
        /// _uploadTasks. Tasks loaded from storage have no entry.
        /// </summary>
        private readonly Dictionary<Guid, IExportImportTask> _exportTasks;

        /// <summary>
        /// The task being exported. The export event handlers update it.
        /// </summary>
        private UploadTask _currentExportTask;
        /// <summary>
        /// The task being uploaded. The progress handler, the cancel methods and ShutDown read it.
        /// </summary>
        private UploadTask _currentUploadTask;

        /// <summary>
        /// One FTP client and one cloud client serve all tasks in turn, since uploads run one at a
        /// time.
        /// </summary>
        private readonly IFtpClient _ftpClient;
        private AmazonOrderClient _amazonClient;

        /// <summary>
        /// System services set in Init: settings, defaults, email configuration, product info and
        /// the database.
        /// </summary>
        private IExportImportSystem _cpSystem;

        /// <summary>
        /// Rebuilt by SetCredentials before each notification email.
        /// </summary>
        private EmailClient _emailClient;

        /// <summary>
        /// Storage for task rows, through which every status change is written.
        /// </summary>
        private IDbRemoteJob _remoteJob;

        #endregion

    }
}
