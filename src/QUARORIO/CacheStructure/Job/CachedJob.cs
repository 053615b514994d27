/*
 * Caches one job's display data for a job list. It holds the job entity from the system database,
 * its printer name, a workflow ID found through the job's image frames, and status texts pushed by
 * a matching entry in ActiveJobPool. Load fully reloads the job and frame info and, on the first
 * call, connects to the active job. LoadLight refreshes only the state fields once a job exists.
 * Changes are signalled through _activelyChanged and _isFrameListChanged, which IsChanged reads.
 * The IListHeader and IListProperties members build header text, progress and column strings from
 * this state, and they throw until a job has been loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using BasicTools.Logging;
using QUARORIO.BasicTypes.States;
using QUARORIO.Cache.Interface;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobListView;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Job;
using QUARORIO.CPTypes.JobList;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.Tools.Attributes;
using QUARORIO.Types;
using QuarorioResultLogging = QUARORIO.CPTypes.QuarorioResult.QuarorioResultLogging;

namespace QUARORIO.CacheStructure.Job
{
    public class CachedJob : ICachedJobControl, ICachedJob, IListHeader, IListProperties, ICacheItemControl, IDisposable,
                             IUpdateableCacheItem<UpdateJobProgressItem>,
                             IUpdateableCacheItem<UpdateItem>
    {
        private IJob _job;

        private readonly Guid _jobID;
        private readonly IDbForCache _db;

        /// <summary>
        /// Stays true until the first Load, which uses it to try connecting to the active job only
        /// once.
        /// </summary>
        private bool _isUninitialized = true;

        /// <summary>
        /// Resolved on each full load. While it is empty, ColPrint shows the placeholder.
        /// </summary>
        private string _printer = string.Empty;

        /// <summary>
        /// While this is Guid.Empty, GetHotFolder finds no hotfolder, so GetJobType_Old decides
        /// from the job's own flags alone.
        /// </summary>
        private Guid _workflowID = Guid.Empty;

        /// <summary>
        /// These print-service texts are set and cleared with Interlocked.Exchange by
        /// UpdateFromActiveJob and DisconnectActiveJob. The phase fields start as null; the others
        /// start as empty strings.
        /// </summary>
        private string _phasenMsgPrnService;
        private string _phasenRepetitionPrnService;
        private string _statusMsgPrnService = string.Empty;
        private string _statusMsgPrnCopyNum = string.Empty;

        private readonly ICPSystem _cpSystem;

        /// <summary>
        /// A counter rather than a bool. Any number of increments between two IsChanged calls is
        /// reported once, when IsChanged swaps the counter back to 0.
        /// </summary>
        private int _activelyChanged;
        /// <summary>
        /// Incremented on every successful TryConnectActiveJob and decremented in
        /// DisconnectActiveJob.
        /// </summary>
        private int _isPrnServiceBasedJob; // 0, if no connect to ActiveJob, else greater than 0
        /// <summary>
        /// Rewritten by every full or light load. While it is true, the header shows the Error
        /// label instead of the job's message.
        /// </summary>
        private bool _isLoadOperationFailed;

        /// <summary>
        /// Replaced as a whole list by UpdateAndEvaluateFrameIdList, never changed in place here.
        /// </summary>
        private List<Guid> _framesIDsSorted;
        private bool _isFrameListChanged;

        public CachedJob(Guid jobID, IDbForCache db, ICPSystem cpSystem)
        {
            if (db == null)
            {
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "CachedJob", "Parameter db is null."));
            }

            if (Guid.Empty == jobID)
            {
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "CachedJob", "Parameter jobID is empty."));
            }

            // A db whose DbForCache is null is also rejected, but without a trace entry. cpSystem
            // is not checked here and is dereferenced by the later loads.
            if (db == null || db.DbForCache == null)
            {
                throw new ArgumentNullException();
            }
            if (Guid.Empty == jobID)
            {
                // Not allowed.
                throw new ArgumentException();
            }

            _jobID = jobID;
            _db = db;
            _cpSystem = cpSystem;
        }

        public Guid JobID
        {
            get { return _jobID; }
        }

        public IJob Job
        {
            get { return _job; }
        }

        public List<Guid> FrameIDsSorted
        {
            get { return _framesIDsSorted; }
        }

        public Guid ID
        {
            get { return _jobID; }
        }

        /// <summary>
        /// Loads the job and its status first, and then the workflow ID even if the job load
        /// failed. On the first call only, it tries to connect to the active job if no connection
        /// exists yet. isUnchanged is always false. The return value tells whether a job entity was
        /// obtained.
        /// </summary>
        public bool Load(out bool isUnchanged)
        {
            isUnchanged = false;
            var result = LoadJobWithStatus();

            LoadFrameRelatedInfo();

            if (_isUninitialized)
            {
                _isUninitialized = false;

                if (_isPrnServiceBasedJob == 0)
                {
                    TryConnectActiveJob();
                }
            }

            return result;
        }

        /// <summary>
        /// Once a job exists, only the job state row is read. The frame info and the active-job
        /// connection are left untouched.
        /// </summary>
        public bool LoadLight()
        {
            bool result = false;
            if (_job != null)
            {
                result = LoadStatus();
            }
            else
            {
                result = LoadJobWithStatus();
            }

            return result;
        }

        public CacheUpdateType IsChanged()
        {
            CacheUpdateType result = CacheUpdateType.None;

            // Exchange reads and resets the counter in one atomic step, so an increment from an
            // event handler on another thread cannot be lost between the read and the reset.
            if (Interlocked.Exchange(ref _activelyChanged, 0) > 0)
            {
                result |= CacheUpdateType.Activ;
            }

            // This flag is not reset here. It keeps its value until the next
            // UpdateAndEvaluateFrameIdList call.
            if (_isFrameListChanged)
            {
                result |= CacheUpdateType.FrameCount;
            }

            return result;
        }

        /// <summary>
        /// The comparison depends on order. For example, old [a, b] and new [a, b] is unchanged;
        /// old null and new [] is changed; both null is unchanged. A change reloads the workflow
        /// ID, because the frames may now belong to another workflow.
        /// </summary>
        public void UpdateAndEvaluateFrameIdList(List<Guid> newFrameList)
        {
            var oldList = Interlocked.Exchange(ref _framesIDsSorted, newFrameList);

            if (oldList != null && newFrameList != null)
            {
                _isFrameListChanged = !oldList.SequenceEqual(newFrameList);
            }
            else
            {
                _isFrameListChanged = !(oldList == null && newFrameList == null);
            }

            if (_isFrameListChanged)
            {
                LoadFrameRelatedInfo();
            }
        }

        /// <summary>
        /// Only updates a loaded job. It returns true when the progress value actually differed,
        /// and false when no job is loaded or the value is the same.
        /// </summary>
        public bool PerformUpdate(UpdateJobProgressItem progressUpdate)
        {
            var filledJob = _job;
            if (filledJob != null && filledJob.Progress != progressUpdate.JobProgress)
            {
                filledJob.Progress = progressUpdate.JobProgress;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Any UpdateItem triggers a new connection attempt. It always returns false, because
        /// status changes are reported through _activelyChanged instead.
        /// </summary>
        public bool PerformUpdate(UpdateItem newActiveJob)
        {
            TryConnectActiveJob();

            return false;
        }

        /// <summary>
        /// Gives the job's PrintStatus as an int. It throws if no load has produced a job yet.
        /// </summary>
        int IListHeader.HeaderStatus
        {
            get
            {
                if (_job == null)
                {
                    throw new InvalidOperationException("job instance not yet created!");
                }

                return (int)_job.State;
            }
        }

        string IListHeader.HeaderMessage
        {
            get
            {
                if (_job == null)
                {
                    throw new InvalidOperationException("job instance not yet created!");
                }

                var message = string.Empty;

                string stateTranslation;
                string auxilaryMessage;

                bool complexHeader = false;

                if (_isLoadOperationFailed)
                {
                    stateTranslation = QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(PrintStatus), PrintStatus.Error.ToString());
                    auxilaryMessage = string.Empty;
                }
                else
                {
                    stateTranslation = string.Empty;
                    auxilaryMessage = _job.Message;
                    var jobState = _job.State;

                    // In these states stateTranslation stays empty, so unless the print-service
                    // header applies, the job's message is shown alone.
                    if (string.IsNullOrEmpty(auxilaryMessage) == false
                       && (jobState == PrintStatus.Error || jobState == PrintStatus.WaitingForDigitalPrinterQueue))
                    {
                        // it is more valuable to display the message than anything else
                    }
                    else if (_isPrnServiceBasedJob != 0
                              && jobState == PrintStatus.Transfered
                              && _job.Progress > 0
                              && string.IsNullOrEmpty(auxilaryMessage))
                    {
                        stateTranslation = Localized.Resources.Properties.Resources.CachedJob_SetStatusMessage_JobState_Printing;
                    }
                    else
                    {
                        stateTranslation = QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(PrintStatus), jobState.ToString());
                    }

                    // Diese Meldung wird bei eingehender Jobkonvertierung als Statusmeldung im Joblister angezeigt.
                    complexHeader = !string.IsNullOrEmpty(_statusMsgPrnService) && jobState != PrintStatus.Analyzing;
                }

                // Example: state Printing, copy number "2", no job message, status "RIP",
                // repetition "1", phase "Page 3". This gives "Printing 2 / RIP 1: Page 3".
                if (complexHeader)
                {
                    var sb = new StringBuilder();

                    if (string.IsNullOrEmpty(stateTranslation) == false)
                    {
                        sb.Append(stateTranslation);

                        if (string.IsNullOrEmpty(_statusMsgPrnCopyNum) == false)
                        {
                            sb.Append(" ");
                            sb.Append(_statusMsgPrnCopyNum);
                        }

                        sb.Append(" / ");
                    }

                    //set content
                    var statusMsg = _phasenMsgPrnService;
                    if (string.IsNullOrEmpty(statusMsg) == true)
                    {
                        // restore from database, if not available in cache
                        statusMsg = auxilaryMessage;
                        // The job's message takes the phase slot after the colon. It is cleared
                        // here so it is not also printed before the status text.
                        auxilaryMessage = string.Empty;
                    }
                    else if (statusMsg == auxilaryMessage)
                    {
                        // reset to avoid stuttering
                        auxilaryMessage = string.Empty;
                    }

                    // The job message appears between the state and the status text only when it
                    // differs from the phase message.
                    if (string.IsNullOrEmpty(auxilaryMessage) == false)
                    {
                        sb.Append(auxilaryMessage);
                        sb.Append(" / ");
                    }
                    sb.Append(_statusMsgPrnService);
                    if (string.IsNullOrEmpty(_phasenRepetitionPrnService) == false)
                    {
                        sb.Append(" ");
                        sb.Append(_phasenRepetitionPrnService);
                    }
                    if (string.IsNullOrEmpty(statusMsg) == false)
                    {
                        sb.Append(": ");
                        sb.Append(statusMsg);
                    }

                    //Job state
                    message = sb.ToString();
                }
                else
                {
                    // Simple layout: state and message are combined through the format resource
                    // when both exist; otherwise whichever one is non-empty is used. If both are
                    // empty, the result is an empty string.
                    if (string.IsNullOrEmpty(stateTranslation) == false)
                    {
                        if (string.IsNullOrEmpty(auxilaryMessage) == false)
                        {
                            message = Localized.Resources.Properties.Resources.JobListStateWithMessageFormat(stateTranslation, auxilaryMessage);
                        }
                        else
                        {
                            message = stateTranslation;
                        }
                    }
                    else
                    {
                        message = auxilaryMessage;
                    }
                }

                return message;
            }
        }

        int IListHeader.HeaderProgress
        {
            get
            {
                if (_job == null)
                {
                    throw new InvalidOperationException("job instance not yet created!");
                }

                // Progress is reported as 0 while the job is Analyzing, whatever value it holds.
                if (_job.State == PrintStatus.Analyzing)
                {
                    return 0;
                }

                return _job.Progress;
            }
        }

        /// <summary>
        /// Column IDs are matched with ordinal, case-sensitive ==. A null or unknown ID gives the
        /// placeholder. It throws if no job is loaded, so the private column helpers can rely on
        /// _job being set.
        /// </summary>
        [ThreadSafe]
        string IListProperties.GetColumnValue(string columnID)
        {
            if (_job == null)
            {
                throw new InvalidOperationException();
            }

            if (columnID == null)
            {
                return Localized.Resources.Properties.Resources.JobListViewEmptyPropertyPlaceHolder;
            }
            if (columnID == "JobID")
            {
                return _job.SerialNumber;
            }
            if (columnID == "JobName")
            {
                return _job.Name;
            }

            if (columnID == "Printer")
            {
                return ColPrint;
            }
            if (columnID == "Copies")
            {
                return _job.Copies.ToString();
            }
            if (columnID == "Priority")
            {
                return _job.Priority.ToString();
            }

            if (columnID == "JobType")
            {
                // A JobType value outside these cases leaves the switch. No later check matches
                // "JobType", so the placeholder is returned.
                switch (_job.JobType)
                {
                    case QUARORIO.CPTypes.JobType.Manual:
                        return Localized.Resources.Properties.Resources.ManualJob;
                    case QUARORIO.CPTypes.JobType.Workflow:
                        return Localized.Resources.Properties.Resources.WorkflowJob;
                    case QUARORIO.CPTypes.JobType.Remote:
                        return Localized.Resources.Properties.Resources.RemoteJob;
                    case QUARORIO.CPTypes.JobType.StandardApi:
                        return Localized.Resources.Properties.Resources.StandardAPIJob;
                    case QUARORIO.CPTypes.JobType.Unknown:
                        return GetJobType_Old();
                }
            }

            // old JobType for jobs that are not changed
            if (columnID == "AutoPlacement")
            {
                // The AutoPlacement column always uses the legacy derivation, whatever JobType is
                // stored.
                return GetJobType_Old();
            }

            if (columnID == "Nesting")
            {
                if (_job.NestingTemplateID.Equals(Guid.Empty))
                {
                    return Localized.Resources.Properties.Resources.JobListView_NestingInactive;
                }

                return Localized.Resources.Properties.Resources.JobListView_NestingActive;
            }
            if (columnID == "AutoFinish")
            {
                return _job.AutoFinish.ToString();
            }

            if (columnID == "State")
            {
                return _job.State.ToString();
            }
            if (columnID == "Created")
            {
                return _job.Created.ToString();
            }
            if (columnID == "LastPrinted")
            {
                return _job.LastPrinted.ToString();
            }

            if (columnID == "Width")
            {
                return ColWidth;
            }
            if (columnID == "Height")
            {
                return ColHeight;
            }

            if (columnID == "IsExported")
            {
                return _job.IsExported.ToString();
            }

            if (columnID == "ImportPath")
            {
                return _job.ImportPath;
            }

            if (columnID == "ReadOnlyImport")
            {
                return _job.ReadOnlyImport.ToString();
            }

            return Localized.Resources.Properties.Resources.JobListViewEmptyPropertyPlaceHolder;
        }

        /// <summary>
        /// The checks run in order: a StdAPI or Postscript hotfolder, then embedded, then
        /// AutoPlacement, otherwise manual. For example, an embedded job with AutoPlacement set
        /// reports Remote, because the embedded check comes first.
        /// </summary>
        private string GetJobType_Old()
        {
            IHotfolder hotfolder = GetHotFolder();

            if (hotfolder != null)
            {
                if (hotfolder.HotfolderType == HotfolderType.StdAPI || hotfolder.HotfolderType == HotfolderType.Postscript)
                {
                    return Localized.Resources.Properties.Resources.StandardAPIJob;
                }
            }
            if (_job.IsEmbedded)
            {
                return Localized.Resources.Properties.Resources.RemoteJob;
            }
            if (_job.AutoPlacement)
            {
                return Localized.Resources.Properties.Resources.WorkflowJob;
            }

            return Localized.Resources.Properties.Resources.ManualJob;
        }

        /// <summary>
        /// Follows workflow ID to workflow, then to its hotfolder. It returns null when no workflow
        /// ID is known or the workflow is not found. The hotfolder pool's result is returned as it
        /// is.
        /// </summary>
        private IHotfolder GetHotFolder()
        {
            if (_workflowID != Guid.Empty)
            {
                IWorkflow workflow = _cpSystem.SystemPools.WorkflowPool.GetWorkflow(_workflowID);
                if (workflow != null)
                {
                    Guid hotfolderID = workflow.Hotfolder;

                    return _cpSystem.SystemPools.HotfolderPool.GetHotfolder(hotfolderID);
                }
            }

            return null;
        }

        /// <summary>
        /// Disconnects only if this job was connected. The active job is looked up again by ID. If
        /// the pool no longer has it, DisconnectActiveJob still clears the texts but cannot
        /// unsubscribe.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (_isPrnServiceBasedJob != 0)
            {
                var oldAJ = _cpSystem.ActiveJobPool.Get(_jobID);
                DisconnectActiveJob(oldAJ);
                // Forces the count to zero after a single decrement, whatever number of
                // connections was counted.
                _isPrnServiceBasedJob = 0;
            }
        }

        private string ColPrint
        {
            get
            {
                if (_printer == string.Empty)
                {
                    return Localized.Resources.Properties.Resources.JobListViewEmptyPropertyPlaceHolder;
                }

                return _printer;
            }
        }

        /// <summary>
        /// Formats the layout width with two decimals, in the layout's unit, with a space before
        /// the unit. _job is non-null here because GetColumnValue checks it first.
        /// </summary>
        private string ColWidth
        {
            get
            {
                if (_db == null)
                {
                    return Localized.Resources.Properties.Resources.JobListViewEmptyPropertyPlaceHolder;
                }

                IJobElement layout = _job;

                return _db.FormatLength(layout.Layout.Width, 2, layout.Layout.UnitID, " ");
            }
        }

        private string ColHeight
        {
            get
            {
                if (_db == null)
                {
                    // ColHeight returns this literal text when there is no database, while
                    // ColWidth returns the placeholder resource.
                    return "----";
                }

                IJobElement layout = _job;

                return _db.FormatLength(layout.Layout.Height, 2, layout.Layout.UnitID, " ");
            }
        }

        /// <summary>
        /// A failed load is traced, logged and written to the database as an Error state with the
        /// user message. Any job entity that was still returned is used anyway. The method returns
        /// false only when no entity came back.
        /// </summary>
        private bool LoadJobWithStatus()
        {
            IJob job;
            IQuarorioResult result = _cpSystem.SystemDB.Entities.GetJob(_jobID, out job);

            _isLoadOperationFailed = result.IsError;

            if (_isLoadOperationFailed)
            {
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "Load", result.UserMessage));

                QuarorioResultLogging.Log(result, ColorProofProductThread.CPSystem);
                _db.DbCommonForCache.SetJobState(_jobID, (int)PrintStatus.Error, result.UserMessage);
            }

            if (job == null)
            {
                return false;
            }

            if (_job != null)
            {
                // Keeps the progress held in the cache, which PerformUpdate maintains, instead of
                // the value just loaded.
                job.Progress = _job.Progress;
            }

            _job = job;
            _printer = _cpSystem.SystemPools.PrinterPool.GetPrinterName(job.Printer);
            return true;
        }

        private void LoadFrameRelatedInfo()
        {
            // Read from the database through the job's image frames. It is called from Load and
            // whenever the frame list changes.
            _workflowID = _db.DbForCache.GetWorkflowIdFromImageFrameForJob(_jobID);
        }

        /// <summary>
        /// Requires _job to be set, which LoadLight ensures. A missing state row writes an Error
        /// state to the database and returns false. Enum.Parse throws if the stored wait state is
        /// not a member of WaitForUserActionUseCase.
        /// </summary>
        private bool LoadStatus()
        {
            JobState jobState = _cpSystem.SystemDB.Entities.JobState.Get(_jobID);

            _isLoadOperationFailed = jobState == null;

            if (_isLoadOperationFailed)
            {
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}", GetType(), "Load"));
                _db.DbCommonForCache.SetJobState(_jobID, (int)PrintStatus.Error, "Load state error");

                return false;
            }

            _job.Message = JobStates.Translate(jobState.Message);
            _job.State = jobState.State;
            _job.WaitForUserActionState = (WaitForUserActionUseCase)Enum.Parse(typeof(WaitForUserActionUseCase), jobState.WaitForUserActionState);
            _job.LastUpdate = jobState.LastUpdate;

            return true;
        }

        private void TryConnectActiveJob()
        {
            // Nothing happens if the pool has no active job with this ID. A later
            // PerformUpdate(UpdateItem) can try again.
            var activeJob = _cpSystem.ActiveJobPool.Get(_jobID);

            if (activeJob != null)
            {
                Interlocked.Increment(ref _isPrnServiceBasedJob);

                activeJob.Changed += activeJob_Changed;
                activeJob.Completed += activeJob_Completed;

                // Takes the current texts at once rather than waiting for the first Changed event.
                UpdateFromActiveJob(activeJob);
            }
        }

        /// <summary>
        /// Clears the three status texts atomically and unsubscribes from the given source if there
        /// is one. A change is flagged only when some text was non-empty, so the header drops its
        /// print-service part. The copy number is kept, but it is shown only together with the
        /// status text, which is now empty.
        /// </summary>
        private void DisconnectActiveJob(IActiveJob source)
        {
            Interlocked.Decrement(ref _isPrnServiceBasedJob);

            var statusMsgPrnService = Interlocked.Exchange(ref _statusMsgPrnService, string.Empty);
            string phasenMsgPrnService = Interlocked.Exchange(ref _phasenMsgPrnService, string.Empty);
            string phasenRepetitionPrnService = Interlocked.Exchange(ref _phasenRepetitionPrnService, string.Empty);

            if (source != null)
            {
                source.Changed -= activeJob_Changed;
                source.Completed -= activeJob_Completed;
            }

            if (string.IsNullOrEmpty(statusMsgPrnService) == false
                || string.IsNullOrEmpty(phasenMsgPrnService) == false
                || string.IsNullOrEmpty(phasenRepetitionPrnService) == false)
            {
                Interlocked.Increment(ref _activelyChanged);
            }
        }

        /// <summary>
        /// Reads four column values from the active job through IListProperties and swaps each one
        /// in. The != comparisons compare string contents, so a change is flagged only when some
        /// text really differs.
        /// </summary>
        private void UpdateFromActiveJob(IActiveJob source)
        {
            var statusMsgPrnService = ((IListProperties)source).GetColumnValue("statusMsgPrnService");
            var statusMsgPrnCopyNum = ((IListProperties)source).GetColumnValue("statusMsgPrnCopyNum");

            var phasenMsgPrnService = ((IListProperties)source).GetColumnValue("phasenMsgPrnService");
            var phasenRepetitionPrnService = ((IListProperties)source).GetColumnValue("phasenRepetitionPrnService");

            var msgOld = Interlocked.Exchange(ref _statusMsgPrnService, statusMsgPrnService);
            var msgCopyOld = Interlocked.Exchange(ref _statusMsgPrnCopyNum, statusMsgPrnCopyNum);

            var phasenOld = Interlocked.Exchange(ref _phasenMsgPrnService, phasenMsgPrnService);
            var repetitionOld = Interlocked.Exchange(ref _phasenRepetitionPrnService, phasenRepetitionPrnService);

            if (msgOld != statusMsgPrnService || msgCopyOld != statusMsgPrnCopyNum || phasenOld != phasenMsgPrnService || repetitionOld != phasenRepetitionPrnService)
            {
                Interlocked.Increment(ref _activelyChanged);
            }
        }

        private void activeJob_Changed(object sender, ChangedEventArgs e)
        {
            // Uses the job carried in the event arguments, not the sender.
            UpdateFromActiveJob(e.AffectedJob);
        }

        private void activeJob_Completed(object sender, ChangedEventArgs e)
        {
            // After completion the handlers are removed. Further print-service texts arrive only
            // after a new TryConnectActiveJob.
            DisconnectActiveJob(e.AffectedJob);
        }
    }
}
