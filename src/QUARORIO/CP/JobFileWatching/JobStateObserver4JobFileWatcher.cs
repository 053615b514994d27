/*
 * Links job lifecycle updates to a JobFileWatcher and turns detected file changes into job state
 * changes. Register first loads watches for all history jobs from the database, subscribes to
 * job-update, file-moved and watcher events, then starts the scan loop; Unregister stops the loop
 * before unsubscribing. Status updates add watches for a job's image files, delete updates drop
 * them, and file-moved records rename stored paths and move watches to the new path. When the
 * watcher reports a change, the job becomes InHistoryImagesDeleted if any file is missing, and
 * InHistory otherwise.
 */
using System;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CP.JobFileWatching;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Db;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.XML;
using System.Collections.Generic;

namespace QUARORIO.CP.JobFileWatching
{
    [Log("DbLocalPostAction")]
	class JobStateObserver4JobFileWatcher : TraceBase<JobStateObserver4JobFileWatcher>, IJobStateObserver4JobFileWatcher
	{
        private IDbJobAccessManaged _dbJobAccess;
		private IUpdatesCollector _updatesCollector;
		private ICPDatabase _cpDatabase;
		private JobFileWatcher _jobFileWatcher;
        /// <summary>
        /// Set only after a successful database load, so a failed load is retried on the next
        /// Register.
        /// </summary>
        private bool _initializedFromDB;

		#region Public

		public JobStateObserver4JobFileWatcher(ICPSystem cpSystem)
		{
			_updatesCollector = cpSystem.UpdatesCollector;
            _cpDatabase = cpSystem.SystemDB;
            _dbJobAccess = (IDbJobAccessManaged)cpSystem.SystemDB.DBCommon;
            _jobFileWatcher = new JobFileWatcher(cpSystem.JobFileWatcherSettings);
		}

		public void Register()
		{
			Trace(TraceLevels.Verbose, "Register");
            InitializeFromDB();
            // Removing each handler before adding it means repeated Register calls never subscribe
            // the same handler twice.
            _jobFileWatcher.OnJobFilesChanged -= new JobFileWatcher.JobFilesChanged(OnJobFilesChanged);
            _jobFileWatcher.OnJobFilesChanged += new JobFileWatcher.JobFilesChanged(OnJobFilesChanged);
			_updatesCollector.UpdatesJobsEvent -= new UpdatesDelegate(OnUpdatesJobsEvent);
			_updatesCollector.UpdatesJobsEvent += new UpdatesDelegate(OnUpdatesJobsEvent);

            _updatesCollector.UpdatesFileMovedToEvent -= new UpdatesDelegate(OnUpdatesFileMovedToEvent);
            _updatesCollector.UpdatesFileMovedToEvent += new UpdatesDelegate(OnUpdatesFileMovedToEvent);

			// Started last, so the watches loaded from the database and all handlers are in place
			// before the first scan.
			_jobFileWatcher.StartWatching();
		}

		public void Unregister()
		{
			Trace(TraceLevels.Verbose, "Unregister");
			// Stopping the loop first blocks until the current scan ends, so no watcher event
			// arrives after the handlers below are removed.
			_jobFileWatcher.EndWatching();
			_updatesCollector.UpdatesJobsEvent -= new UpdatesDelegate(OnUpdatesJobsEvent);
            _jobFileWatcher.OnJobFilesChanged -= new JobFileWatcher.JobFilesChanged(OnJobFilesChanged);
            _updatesCollector.UpdatesFileMovedToEvent -= new UpdatesDelegate(OnUpdatesFileMovedToEvent);
		}

		#endregion

		#region Job Update Event 

		private void OnUpdatesJobsEvent(UpdateItem[] updateIDs, bool fullRefresh)
		{
			if (updateIDs == null)
				return;
			foreach (UpdateItem iUpdateItem in updateIDs)
			{
				try
				{
					// Action is a bit mask; a status bit is checked before the delete bit, so an
					// item carrying both is handled only as a status change.
					if ((iUpdateItem.Action & UpdatesCollectorConsts.cUpdateStatus) == UpdatesCollectorConsts.cUpdateStatus)
					{
						UpdateJobStatusItem statusItem = iUpdateItem as UpdateJobStatusItem;
						if (statusItem != null)
							HandleJobStatusChange(statusItem.ID, statusItem.JobStatus);
					}
					else if ((iUpdateItem.Action & UpdatesCollectorConsts.cDelete) == UpdatesCollectorConsts.cDelete)
					{
						// Dropping the watches ends further state changes for the deleted job.
						_jobFileWatcher.RemoveWatches(iUpdateItem.ID);
					}
				}
				catch (Exception e)
				{
					// Errors are logged per item, so one failing job does not stop the rest of the
					// batch.
					Log(e, "JobStateObserver4JobFileWatcher exception occured " + iUpdateItem.ID.ToString());
				}
			}
		}

        private void OnUpdatesFileMovedToEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            if (updateIDs == null)
                return;
            try
            {
                // Keyed by the old path; if several records move the same path, only the first
                // destination is kept.
                Dictionary<string, string> pairs = new Dictionary<string, string>();
                foreach (UpdateItem iUpdateItem in updateIDs)
                {
                    if ((iUpdateItem.Action & UpdatesCollectorConsts.cInsert) == UpdatesCollectorConsts.cInsert)
                    {
                        string from, to;
                        _dbJobAccess.GetFileMovedTo(iUpdateItem.ID, out from, out to);
                        if (!string.IsNullOrEmpty(to) && !string.IsNullOrEmpty(from) && !pairs.ContainsKey(from))
                            pairs.Add(from, to);
                        // The moved-to record is deleted even when its paths are empty or its
                        // source is already paired.
                        _dbJobAccess.DeleteFileMovedToEntry(iUpdateItem.ID);
                    }
                }

                foreach (KeyValuePair<string, string> iEntry in pairs)
                {
                    // Every job watching the old path gets a protocol entry, its stored file name
                    // replaced in the database, and its watch moved to the new path.
                    foreach (Guid iJobID in _jobFileWatcher.GetJobsFromFile(iEntry.Key))
                    {
                        IQuarorioResult iQuarorioResult = QuarorioResultFactory.GetSuccess(string.Format(Resources.JobProtocoll_ReplaceFile, iEntry.Key, iEntry.Value));
                        _cpDatabase.DBGUI.SetJobProtocolEntry(iJobID, iQuarorioResult, DateTime.Now);
                        _dbJobAccess.ReplaceFileName4Job(iJobID, iEntry.Key, iEntry.Value);
                        _jobFileWatcher.ChangeWatch(iJobID, iEntry.Key, iEntry.Value);
                    }
                }
            }
            catch (Exception e)
            {
                // One failure abandons the remaining moves of the batch; records already deleted
                // above are not restored.
                Logging.Log(e, ColorProofProductThread.DefaultCP, "JobStateObserver4JobFileWatcher exception occured");
                return;
            }
        }

		#endregion

		#region Private
		private void HandleJobStatusChange(Guid jobID, PrintStatus jobStatus)
		{
			Trace(TraceLevels.Verbose, "HandleJobStatusChange");
            // Ignore it if files are already watched, e.g. status change Rip InProgress -> InHistory
            if (_jobFileWatcher.JobAlreadyWatched(jobID))
                return;
			switch (jobStatus)
			{
				case PrintStatus.Evaluated:
				case PrintStatus.InHistory:
				case PrintStatus.InHistoryImagesDeleted:
                    List<DbJobFile> filePaths;
                    // The thrown exception is caught and logged by OnUpdatesJobsEvent.
                    if (!_dbJobAccess.GetFilePaths4Job(jobID, out filePaths))
                        throw new Exception("Error calling GetFilePaths4Job()");
                    if (filePaths.Count == 0)
                        return;
                    foreach (DbJobFile iFile in GetImageJobFilesFromJobFiles(jobID, null, filePaths))
                    {
                        // Existence is left null, so the first scan records a baseline and only
                        // later changes reach OnJobFilesChanged.
                        _jobFileWatcher.AddWatch(jobID, iFile.FileName, null);
                    }
					break;
			}
		}

		/// <summary>
		/// Runs on the watcher's scan thread.
		/// </summary>
		private void OnJobFilesChanged(Guid JobID, List<string> existingFiles, List<string> deletedFiles)
		{
			try
			{
				// One missing file is enough to mark the job InHistoryImagesDeleted; if files
				// later reappear, the next change sets it back to InHistory.
				if (deletedFiles.Count > 0)
				{
					Trace(TraceLevels.Verbose, "InHistoryImagesDeleted: " + JobID.ToString());
					((IDbCommon)_cpDatabase.DBCommon).SetJobState(JobID, (int)PrintStatus.InHistoryImagesDeleted, string.Empty);
                    // Protocol entries are written only when none of the checked files exist.
                    if (existingFiles.Count == 0)
                    {
                        foreach (string iDeletedFile in deletedFiles)
                        {
                            IQuarorioResult quarorioResult = QuarorioResultFactory.GetSuccess("Deleted job file: " + iDeletedFile);
                            IQuarorioResult iResult = _cpDatabase.DBGUI.SetJobProtocolEntry(JobID, quarorioResult, DateTime.Now);
                            // A failed protocol write is traced, not thrown.
                            TraceBase<GenericTrace>.StaticTraceIf(!iResult.Succeeded, iResult);
                        }
                    }
				}
				else
				{
					Trace(TraceLevels.Verbose, "InHistory: " + JobID.ToString());
					((IDbCommon)_cpDatabase.DBCommon).SetJobState(JobID, (int)PrintStatus.InHistory, string.Empty);
				}
			}
			catch (Exception e)
			{
				Log(e, "OnJobFilesChanged");
			}
		}

        /// <summary>
        /// Initializes the file watcher from db entries
        /// </summary>
        private void InitializeFromDB()
        {
            if (_initializedFromDB)
                return;
            List<DbJobFile> filePaths = null;
            if (!_dbJobAccess.GetFilePaths4AllHistoryJobs(out filePaths))
                return;
            foreach (Guid iJobID in GetJobsFromJobFiles(filePaths))
            {
                // Existence starts from the stored state: files of InHistory jobs are assumed
                // present and those of InHistoryImagesDeleted jobs absent, so a change since the
                // last run is reported on the first scan.
                foreach (DbJobFile iFile in GetImageJobFilesFromJobFiles(iJobID, PrintStatus.InHistory, filePaths))
                {
                    _jobFileWatcher.AddWatch(iFile.JobID, iFile.FileName, true);
                }
                foreach (DbJobFile iFile in GetImageJobFilesFromJobFiles(iJobID, PrintStatus.InHistoryImagesDeleted, filePaths))
                {
                    _jobFileWatcher.AddWatch(iFile.JobID, iFile.FileName, false);
                }
            }
            _initializedFromDB = true;
        }

        /// <summary>
        /// From a list of job files, return a list of jobs
        /// </summary>
        private List<Guid> GetJobsFromJobFiles(List<DbJobFile> jobFiles)
        {
            // Repeats a search for the first file whose job is not yet listed, giving distinct job
            // IDs in order of first appearance: jobs A, B, A, C give A, B, C.
            List<Guid> foundIds = new List<Guid>();
            bool found = jobFiles.Count > 0;
            while (found)
            {
                found = false;
                DbJobFile jobFileFound = jobFiles.Find(x =>
                {
                    return !foundIds.Contains(x.JobID);
                });
                if (jobFileFound != null)
                {
                    found = true;
                    foundIds.Add(jobFileFound.JobID);
                }
            }
            return foundIds;
        }


        /// <summary>
        /// From a list of files return possible evaluation images files
        /// </summary>
        private List<DbJobFile> GetImageJobFilesFromJobFiles(Guid jobId, PrintStatus? state, List<DbJobFile> jobFiles)
        {
            // The filter by job ID below always builds a new list, so the RemoveAll further down
            // leaves the caller's list intact.
            List<DbJobFile> filteredJobFiles = jobFiles;
            // filter state
            if (state != null)
                filteredJobFiles = jobFiles.FindAll(x => x.JobState == state);
            // filter jobId
            filteredJobFiles = filteredJobFiles.FindAll(x => x.JobID == jobId);
            // filter EPS
            List<DbJobFile> files = filteredJobFiles.FindAll(x => x.FileName.ToLower().EndsWith(".eps"));
            if (files.Count > 0)
                return files;
            // filter PS
            files = filteredJobFiles.FindAll(x => x.FileName.ToLower().EndsWith(".ps"));
            if (files.Count > 0)
                return files;
            // filter PDF
            if (filteredJobFiles.Exists(x => x.FileType == "PDFFilePathName"))
            {
                filteredJobFiles.RemoveAll(x => x.FileName.ToLower().EndsWith(".tifs"));
                return filteredJobFiles;
            }
            return filteredJobFiles;
        }
		#endregion
	}
}
