/*
 * Tracks job state changes pushed by an updates collector and acts on them. Start subscribes to
 * the collector's job and image update events. Status updates go through HandleStatusChange, which
 * keeps two Guid lists: jobs currently printing and jobs in proof preprocessing. Delete updates go
 * through HandleItemDeletion, which drops the ID from both lists and removes the job's reserved
 * profile folder. When a job reaches the printed, error or cancel status, MakeLog writes a job log
 * entry. A printed job is also marked finished in the database, with Stop and Start around the
 * writes. The two lists back AreJobsPrinting and AreJobsInNormalizerOrMonzaPreprocessing.
 */
using BasicTools.Logging;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CP.Logger;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.Util.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace QUARORIO.CP.Tools
{
    class JobStateObserver : IJobStateObserver
    {
        #region Members

        private IUpdatesCollector _updatesCollector;
        private ICPDatabase _cpDatabase;
        /// <summary>
        /// Log info per job ID. In the shown code an entry is added and removed within the same
        /// MakeLog call.
        /// </summary>
        private Dictionary<Guid, LogJobInfo> _logInfoList = new Dictionary<Guid, LogJobInfo>();
        /// <summary>
        /// Jobs last reported in the printing status. Each ID appears at most once.
        /// </summary>
        private List<Guid> _printingJobList;
        /// <summary>
        /// Jobs last reported in the proof preprocessing status. Each ID appears at most once.
        /// </summary>
        private List<Guid> _ripJobList;
        private ICPSystem _cpSystem;

        #endregion

        #region Constructor && Initialize

        public JobStateObserver(IUpdatesCollector updatesCollector,
            ICPDatabase cpDatabase, ICPSystem cpSystem)
        {
            _updatesCollector = updatesCollector;
            _cpDatabase = cpDatabase;

            _printingJobList = new List<Guid>();
            _ripJobList = new List<Guid>();
            _cpSystem = cpSystem;
        }

        #endregion

        #region Interface equivalent

        /// <summary>
        /// Without a collector the observer never subscribes, so both lists stay empty. Calling
        /// Start twice attaches each handler twice, and every update would then be handled twice.
        /// </summary>
        public void Start()
        {
            if (_updatesCollector == null)
                return;

            _updatesCollector.UpdatesJobsEvent += new UpdatesDelegate(OnUpdatesJobsEvent);
            _updatesCollector.UpdatesImageEvent += new UpdatesDelegate(OnUpdatesImageEvent);
        }

        /// <summary>
        /// A new delegate instance still unsubscribes, because delegate equality compares the
        /// target and the method.
        /// </summary>
        public void Stop()
        {
            if (_updatesCollector == null)
                return;

            _updatesCollector.UpdatesImageEvent -= new UpdatesDelegate(OnUpdatesImageEvent);
            _updatesCollector.UpdatesJobsEvent -= new UpdatesDelegate(OnUpdatesJobsEvent);
        }

        public bool AreJobsPrinting()
        {
            return _printingJobList.Count > 0;
        }

        public bool AreJobsInNormalizerOrMonzaPreprocessing()
        {
            return _ripJobList.Count > 0;
        }

        #endregion

        #region DataProvider Events

        /// <summary>
        /// Only status and delete actions are handled. If both bits are set, the status branch
        /// wins. Status items that aren't UpdateJobStatusItem are skipped, and fullRefresh is
        /// ignored. An exception is logged and ends processing of the rest of the batch.
        /// </summary>
        private void OnUpdatesJobsEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            if (updateIDs == null)
                return;

            try
            {
                foreach (UpdateItem item in updateIDs)
                {
                    if ((item.Action & UpdatesCollectorConsts.cUpdateStatus) == UpdatesCollectorConsts.cUpdateStatus)
                    {
                        UpdateJobStatusItem jobStatus = item as UpdateJobStatusItem;

                        if (jobStatus != null)
                            HandleStatusChange(jobStatus.ID, jobStatus.JobStatus);
                    }
                    else if ((item.Action & UpdatesCollectorConsts.cDelete) == UpdatesCollectorConsts.cDelete)
                    {
                        HandleItemDeletion(item.ID);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
            }
        }

        /// <summary>
        /// Image updates act only on deletions and pass the item ID to the same cleanup used for
        /// job deletions.
        /// </summary>
        private void OnUpdatesImageEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            if (updateIDs == null)
                return;

            try
            {
                foreach (UpdateItem item in updateIDs)
                {
                    if ((item.Action & UpdatesCollectorConsts.cDelete) == UpdatesCollectorConsts.cDelete)
                    {
                        HandleItemDeletion(item.ID);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
            }
        }

        #endregion

        #region Private helpers

        /// <summary>
        /// First drops the job from any list whose status it has left, then adds it to the list
        /// matching the new status, so a job sits in at most one list. Example: a job in the rip
        /// list reported as printing is removed from the rip list and added to the printing list.
        /// Any other status leaves the job in neither list.
        /// </summary>
        private void HandleStatusChange(Guid jobID, PrintStatus jobState)
        {
            // not in Printing state anymore
            if (_printingJobList.Contains(jobID) &&
                jobState != PrintStatus.PrintStatusPrinting)
            {
                _printingJobList.Remove(jobID);
            }

            // not in Rip state anymore
            if (_ripJobList.Contains(jobID) &&
                jobState != PrintStatus.PrintStatusProofPreprocessing)
            {
                _ripJobList.Remove(jobID);
            }

            switch (jobState)
            {
                case PrintStatus.PrintStatusProofPreprocessing:

                    if (!_ripJobList.Contains(jobID))
                        _ripJobList.Add(jobID);

                    break;

                case PrintStatus.PrintStatusPrinting:

                    if (!_printingJobList.Contains(jobID))
                        _printingJobList.Add(jobID);

                    break;

                case PrintStatus.PrintStatusPrinted:
                    // stop this thread first (to avoid that we receive the mqtt message inside beginupdate-endupdate - deadlock)
                    Stop();

                    // The files of the job's frames are released before the job is marked
                    // finished.
                    RemoveFileFrameRelation(jobID);

                    // finish job in SM
                    _cpDatabase.DBCommon.SetJobState(jobID, (int)PrintStatus.Finished, string.Empty);
                    _cpDatabase.DBCommon.ResetJobStateMachine();

                    // start it again
                    Start();

                    MakeLog(jobID, true, PrintStatus.PrintStatusPrinted);

                    break;

                case PrintStatus.PrintStatusError:

                    MakeLog(jobID, false, PrintStatus.PrintStatusError);

                    break;

                case PrintStatus.PrintStatusCancel:

                    // printing was aborted
                    MakeLog(jobID, false, PrintStatus.PrintStatusCancel);

                    break;
            }
        }

        /// <summary>
        /// Empty IDs are ignored. Removing the folder needs the system, its defaults and a
        /// non-empty reserved path. A failed recursive delete is logged instead of thrown, so the
        /// list updates above still stand.
        /// </summary>
        private void HandleItemDeletion(Guid itemID)
        {
            if (itemID == Guid.Empty)
                return;

            if (_printingJobList.Contains(itemID))
                _printingJobList.Remove(itemID);

            if (_ripJobList.Contains(itemID))
                _ripJobList.Remove(itemID);
            
            if (_cpSystem == null)
                return;

            if (_cpSystem.SystemDefaults == null)
                return;

            // remove the OpenColorProfiles folder with the jobID as name
            if (string.IsNullOrEmpty(_cpSystem.SystemDefaults.OpenColorProfilesReservedFolderPath))
                return;

            // The folder name is the job Guid in its default hyphenated text form.
            string jobFolder = Path.Combine(_cpSystem.SystemDefaults.OpenColorProfilesReservedFolderPath, itemID.ToString());

            if (Directory.Exists(jobFolder))
            {
                try
                {
                    Directory.Delete(jobFolder, true);
                }
                catch (Exception ex)
                {
                    Logging.Log(ex);
                }
            }
        }

        /// <summary>
        /// Does nothing without the OpenColor license. Otherwise the report runs on a separate STA
        /// thread that is never joined, so the caller does not wait.
        /// </summary>
        private void SendReportToOpenColor(Caching.Interfaces.IJob job)
        {
            if (!_cpSystem.ProductInfo.IsLicenseAvailable(Licenses.LICENSE_OPENCOLOR))
                return;

            #region define thread

            System.Threading.Thread thread = new System.Threading.Thread(
                delegate ()
                {
                    SendReport(job);
                });

            thread.SetApartmentState(System.Threading.ApartmentState.STA);

            #endregion

            thread.Start();
        }

        /// <summary>
        /// Jobs that are null or have no child elements are not reported. Errors are logged on the
        /// report thread.
        /// </summary>
        private void SendReport(Caching.Interfaces.IJob job)
        {
            try
            {
                if (job != null && job.ReadOnlyChildsList.Count > 0)
                {
                    _cpSystem.OpenColorService.SendReportToOpenColorService(job);
                }
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
            }
        }

        /// <summary>
        /// When no info is cached, builds a LogJobInfo from the fully read job. If that read fails,
        /// no entry is written. Printed is set to the localized Yes or No, and JobState to the enum
        /// name.
        /// </summary>
        private void MakeLog(Guid jobID, bool printed, PrintStatus printStatus)
        {
            LogJobInfo jobLogInfo = null;

            _logInfoList.TryGetValue(jobID, out jobLogInfo);
            
            // log for a printed job
            if (jobLogInfo == null && JobUtil.ReadCompleteJob(jobID, _cpSystem.SystemDB, _cpSystem.JobAccessor, out Caching.Interfaces.IJob job).Succeeded)
            {
                jobLogInfo = new LogJobInfo(_cpSystem, job);
                _logInfoList.Add(jobID, jobLogInfo);
            }

            if (jobLogInfo != null)
            {
                if (printed)
                    jobLogInfo.Printed = Localized.Resources.Properties.Resources.Yes;
                else
                    jobLogInfo.Printed = Localized.Resources.Properties.Resources.No;

                jobLogInfo.JobState = printStatus.ToString();

                // make sure log files are removed (e.g if jobs are printed without cleanup)
                _cpSystem.LoggerTool.Cleanup();
                _cpSystem.LoggerTool.AddJobLogEntry(jobLogInfo);
                _logInfoList.Remove(jobID);

                // A report is sent only with the OpenColor license and only for a job that used an
                // OpenColor profile.
                if (!_cpSystem.ProductInfo.IsLicenseAvailable(Licenses.LICENSE_OPENCOLOR))
                    return;

                if (jobLogInfo.IsOpenColorProfileUsed)
                {
                    Caching.Interfaces.IJob reportJob = null;
                    // Reads the job again for the report thread. The result of the read isn't
                    // checked, and SendReport skips a null job.
                    JobUtil.ReadCompleteJob(jobID, _cpSystem.SystemDB, _cpSystem.JobAccessor, out reportJob);
                    SendReportToOpenColor(reportJob);
                }
            }
        }

        /// <summary>
        /// Remove file frame relation from db
        /// </summary>
        private void RemoveFileFrameRelation(Guid jobID)
        {
            // Asks the GUI database for the job's frames and tries to release each frame's file.
            // An empty ID, a failed lookup or a null array ends the method quietly.
            if(jobID == Guid.Empty)
                return;

            Guid[] frameIDs = null;

            if(!_cpDatabase.DBGUI.GetFramesForJob(jobID, out frameIDs))
                return;

            if(frameIDs == null)
                return;

            for(int i = 0; i < frameIDs.Length; i++)
            {
                Guid frameID = frameIDs[i];
                _cpDatabase.DBGUI.TrytoReleaseFile(frameID);
            }
        }

        #endregion
    }
}
