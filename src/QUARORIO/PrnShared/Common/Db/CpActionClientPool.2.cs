using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnShared.Common.Db;
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.CPTypes;

namespace QUARORIO.PrnShared.Common.Db
{
    /// <summary>
    /// Keeps print actions in step with queued job events: added, updated, status-changed and
    /// deleted jobs create, reprioritise or cancel print jobs, and the work runs on the sync thread
    /// just before action state is saved.
    /// </summary>
    public class CpActionClientPool : CpActionPoolBase
    {
        public delegate IInstalledPrinter GetPrinterByIdDelegate(Guid printerId);

        GetPrinterByIdDelegate getPrinterByIdCallback;
        readonly DbJobTrackerCatalog _dbJobTrackers = new DbJobTrackerCatalog();
        /// <summary>
        /// Ordered queue of job events that are still waiting; a failed event is put back at its
        /// old position, so later events for the same job never overtake it.
        /// </summary>
        LinkedList<DbUpdateEventArgs> _jobSyncQueue = new LinkedList<DbUpdateEventArgs>();
        readonly object _jobSyncQueueLock = new object();
        /// <summary>
        /// Serialises whole sync passes, while _jobSyncQueueLock is held only briefly for single
        /// list operations, so enqueuing from the listener thread never waits for a pass.
        /// </summary>
        readonly object _lockHandleJobSyncActivities = new object();

        public CpActionClientPool(IDbClientServerActions IDbActions)
            : base(IDbActions)
        {
            // Setup desired Db-columns on Response, Ticket and Actions
            _loadColumn = _statusColumn;
            // Status (Response) is loaded from the database and the Ticket is saved, so this pool
            // reads what the executor reports and writes what it requests.
            _loadTracker = GetStatusTracker;
            _saveColumn = _ticketColumn;
            _saveTracker = GetTicketTracker;

            // Registers both the Action and Ticket columns, because a first save of a new action
            // writes both.
            _IDbActions.Initialize(new string[] { _actionColumn, _ticketColumn });

        }

        /// The JobTrackers are NOT the only items to be synchronized.
        /// In particular there is the delayed Job Creation from
        /// Prepress to be processed here. But the JobTrackers have to
        /// be processed as well in the same process queue to ensure the right 
        /// order of processing events and actions.
        /// Per design, no other synchronization action shall be enqueued.
        /// 
        /// to be called from InputListenerSingleton thread.
        public void EnqueueJobEvent(DbUpdateEventArgs e)
        {
            // Can be called from another thread while a sync pass runs; the pass picks the event
            // up on its next dequeue.
            CpActionClientPoolTrace.StaticTraceVerbose("Enqueue", e);

            lock (_jobSyncQueueLock)
            {
                _jobSyncQueue.AddLast(e);
            }
        }

        /// <param name="jobID"></param>
        /// <returns>Returns the PrintAction attached to this Job.</returns>
        public IcpPrintJob GetTrackedPrintActionByJobId(Guid jobID)
        {
            // Returns null if the job has no tracker or no attached print action.
            var tracker = _dbJobTrackers.TryGetTracker(jobID);
            if (tracker == null)
            {
                return null;
            }
            return GetPrintActionById(tracker.AttachedActionId);
        }

        public GetPrinterByIdDelegate GetPrinterByIdCallback
        {
            get { return getPrinterByIdCallback; }
            set { getPrinterByIdCallback = value; }
        }

        protected override void ProcessBeforeSave()
        {
            base.ProcessBeforeSave();

            // Processing Job Synchronization job before all other records might break the expected
            // processing order. And the other record sync does not wait for all
            // references to be resolved, so we need this extra synchronization.
            HandleJobSyncActivities();
        }

        private void HandleJobSyncActivities()
        {
            lock (_lockHandleJobSyncActivities)
            {
                // Last failed node that was put back; the walk goes on after it, so each event is
                // tried once per pass and a failing event cannot loop forever.
                LinkedListNode<DbUpdateEventArgs> steppingCandidate = null;
                while (true)
                {
                    LinkedListNode<DbUpdateEventArgs> node = null;
                    lock (_jobSyncQueueLock)
                    {
                        // dequeue node
                        node = steppingCandidate == null ? _jobSyncQueue.First : steppingCandidate.Next;
                        if (node == null)
                        {
                            return;
                        }
                        // Removed before processing so the lock is not held during database calls;
                        // a failure inserts the same node again.
                        _jobSyncQueue.Remove(node);
                    }

                    bool success = false;
                    // Any other event type leaves success false, so it is re-queued and retried on
                    // every pass.
                    switch (node.Value.Type)
                    {
                        case DbUpdateEventType.Added:
                            success = ProcessAddedJobId(node.Value.ID);
                            break;
                        case DbUpdateEventType.Updated:
                            success = ProcessUpdatedJob(node.Value.ID);
                            break;
                        case DbUpdateEventType.StatusUpdated:
                            success = ProcessUpdatedJobStatus(node.Value.ID, node.Value.State);
                            break;
                        case DbUpdateEventType.Deleted:
                            success = ProcessDeletedJobId(node.Value.ID);
                            break;
                    }

                    if (!success)
                    {
                        CpActionClientPoolTrace.StaticTraceVerbose("Failed", node.Value);
                        lock (_jobSyncQueueLock)
                        {
                            // requeue node: on failure the variable must remain with sync job order.
                            if (steppingCandidate == null)
                            {
                                // Events that arrived during processing were added at the tail, so
                                // putting this one first keeps its original order.
                                _jobSyncQueue.AddFirst(node);
                            }
                            else
                            {
                                _jobSyncQueue.AddAfter(steppingCandidate, node);
                            }

                            steppingCandidate = node;
                        }
                    }
                }
            }
        }

        private void CreatePrintJob(EssentialJobInfo info, DbJobTracker tracker)
        {
            // Throws if no callback has been assigned; an unknown printer means no print job is
            // created, with no error.
            IInstalledPrinter printer = GetPrinterByIdCallback(info.PrinterId);
            if (printer != null)
            {
                CpActionClientPoolTrace.StaticTraceVerbose("Creating PrintJob for ", info, tracker);

                // do not allow a second export for the same Job to run
                CancelAllPrintActionsByJobId(info.JobId, tracker.AttachedActionId);
                IcpPrintJob createdPrintAction = printer.CreatePrintJob();
                CpActionClientPoolTrace.StaticTraceVerbose("Created", createdPrintAction, info.JobId);

                // Only this print job type carries a JobId, and GetAllPrintActionsByJobId finds
                // only this type, so other types cannot be cancelled by job later.
                if (createdPrintAction is IcpCp05XmlPrintJob)
                    ((IcpCp05XmlPrintJob)createdPrintAction).JobId = info.JobId;
                createdPrintAction.Ticket.Current.Priority = info.Priority;
                createdPrintAction.Ticket.Current.Created = info.Created;
                createdPrintAction.Ticket.Current.OptionalSerialNr = info.SerialNr;
                createdPrintAction.Ticket.Current.PrintJobType = info.PrintJobPurpose;
                // Set before BeginExecute, so a later update or cancel event can find the action.
                tracker.AttachedActionId = createdPrintAction.Ticket.Current.ID;
                printer.BeginExecute(createdPrintAction);
            }
        }

        private void CancelAllPrintActionsByJobId(Guid jobId, Guid knownActionId, bool blameKnownActionToo=true)
        {
            // Null when no action matches, not an empty sequence.
            IEnumerable<IcpPrintJob> printActions = GetAllPrintActionsByJobId(jobId);
            if (printActions != null)
            {
                foreach (IcpAction action in printActions)
                {
                    if (!action.IsInEndState())
                    {
                        // avoid duplicate/spamming trace lines. Only when there is suspicion to help analyze
                        // potential synchronization error.
                        if (!action.Ticket.Current.CancelRequested)
                        {
                            string msg = "Cancelling unknown ghost";
                            if (action.Ticket.Current.ID == knownActionId)
                            {
                                msg = blameKnownActionToo ? "Cancelling ghost candidate" : "Cancelling";
                            }
                            CpActionClientPoolTrace.StaticTraceVerboseWithStack(msg, action, jobId);
                        }
                        action.RequestCancel();
                    }
                }
            }
        }

        private bool ProcessUpdatedJob(Guid jobId)
        {
            EssentialJobInfo info = _IDbActions.GetEssentialJobInfo(jobId);
            if (info == null)
            {
                // Returning false keeps the event queued and retries it on the next pass.
                TraceBase<CpActionClientPoolTrace>.StaticTrace(TraceLevels.Warning, string.Format("Failed to get EssentialJobInfo for {0}", jobId));
                return false;
            }
            if (info.JobId == Guid.Empty)
            {
                // This may happen if the job is deleted very soon after creation.
                // The consequences may be acceptable, as this job would have to be cancelled anyway if it did printing.
                // Yet it's better for all processes if there's no
                // error message.
                return true;
            }

            // In case there's no tracker for this job, it's also ok.
            // If the job has not yet been processed, it will hence be ignored.
            DbJobTracker tracker = _dbJobTrackers.GetOrCreateTracker(info.JobId);
            CpActionClientPoolTrace.StaticTraceVerbose("Updating job", info, tracker);
            tracker.UpdateFrom(info);
            ProcessJobChanges(tracker, info);
            return true;
        }

        private bool ProcessUpdatedJobStatus(Guid jobId, EssentialJobInfo.States newState)
        {
            DbJobTracker tracker = _dbJobTrackers.GetOrCreateTracker(jobId);
            // GetOrCreateTracker is treated as possibly returning null; in that case the event is
            // dropped as handled.
            if (tracker == null)
            {
                // There's no attached print job, so we are not interested, yet technically
                // we do not want to refetch the job and set status in the right order.
                return true;
            }

            // If tracker is initialized, the job data has already been received, so we do not have to fetch and
            // can simply update the state.
            if (tracker.IsInitialized)
            {
                // Null means the state did not change, so nothing is cancelled or created twice.
                EssentialJobInfo info = tracker.UpdateStatus(newState);
                if (info == null)
                {
                    // nothing changed for this job
                    return true;
                }
                ProcessJobChanges(tracker, info);
                return true;
            }

            // Rare case: The job is newly created, but we did not have a chance to fetch it from
            // the database yet - and we did not receive its data first, which would be expected,
            // as updates happen really fast too.
            return ProcessAddedJobId(jobId, tracker);
        }

        private void ProcessJobChanges(DbJobTracker tracker, EssentialJobInfo info)
        {
            // Ready is checked before cancel; the Reset calls keep the same transition from firing
            // again on later events.
            if (tracker.WentReady)
            {
                CreatePrintJob(info, tracker);
                tracker.WentReadyReset();
            }
            else if (tracker.WentCancel)
            {
                // Since Workflow 3.3, failing publishing creates a Stopped state for manual resume,
                // which now would lead to cancelling the print support branch.
                CpActionClientPoolTrace.StaticTraceVerbose("Cancelling job ", info, tracker);

                // blameKnownActionToo is false because cancelling the attached action is expected
                // here, not a sign of a ghost.
                CancelAllPrintActionsByJobId(info.JobId, tracker.AttachedActionId, blameKnownActionToo: false);
                tracker.WentCancelReset();
            }
            else
            {
                // other changes can be applied here too: attached print job
                IcpPrintJob action = GetPrintActionById(tracker.AttachedActionId);
                if (action != null)
                {
                    action.Ticket.Current.Priority = info.Priority;
                }
            }
        }

        private bool ProcessAddedJobId(Guid jobId, DbJobTracker tracker=null)
        {
            // Alternatively, we'd have to serialize dbActionPool access.
            EssentialJobInfo info = _IDbActions.GetEssentialJobInfo(jobId);
            if (info == null)
            {
                // Returning false retries the add on the next pass; it keeps its place ahead of
                // this job's later events.
                return false;
            }
            if (info.JobId == Guid.Empty)
            {
                // This may happen if the job has been deleted immediately.
                // The consequences may be acceptable, as this job would have to be cancelled anyway if it did printing.
                // Yet it's better for all processes if there's no
                // error message.
                return true;
            }

            if (tracker == null)
            {
                tracker = _dbJobTrackers.GetOrCreateTracker(info.JobId);
                CpActionClientPoolTrace.StaticTraceVerbose("Created new tracker on added job", info, tracker);
            }
            else
            {
                CpActionClientPoolTrace.StaticTraceVerbose("reusing existing tracker on added job", info, tracker);
            }

            tracker.UpdateFrom(info);
            if (tracker.WentReady)
            {
                CreatePrintJob(info, tracker);
                tracker.WentReadyReset();
            }
            return true;
        }

        private bool ProcessDeletedJobId(Guid jobId)
        {
            DbJobTracker tracker = _dbJobTrackers.TryGetTracker(jobId);
            // Guid.Empty matches no action ID, so every live action of a job without a tracker is
            // traced as an unknown ghost.
            Guid attachedActionId = tracker == null ? Guid.Empty : tracker.AttachedActionId;
            CpActionClientPoolTrace.StaticTraceVerbose("Deleting Job ", jobId, tracker);

            CancelAllPrintActionsByJobId(jobId, attachedActionId);
            // The tracker is removed only after cancelling, so the attached ID can still be used
            // for tracing.
            _dbJobTrackers.Remove(jobId);

            return true;
        }
    }

    /// <summary>
    /// Holds attached actions by ticket ID and runs one load, plan, save cycle per DoRegularWork
    /// call; subclasses pick the load and save columns.
    /// </summary>
    public class CpActionPoolBase
    {
        public class NotificationEventArgs : EventArgs
        {
            public readonly IcpAction Action;
            public NotificationEventArgs(IcpAction action)
            {
                Action = action;
            }
        }
        public IDbClientServerActions _IDbActions;
        public event EventHandler<NotificationEventArgs> Attached;
        public event EventHandler<NotificationEventArgs> Detached;

        /// <summary>
        /// Also serves as the lock for every access to the action map.
        /// </summary>
        protected Dictionary<Guid, IcpAction> _list = new Dictionary<Guid, IcpAction>();

        /// <summary>
        /// Seeded with a FullRefresh, so the first cycle loads everything.
        /// </summary>
        protected Queue<DbUpdateEventArgs> _actionIdsToLoad = new Queue<DbUpdateEventArgs>(
            new DbUpdateEventArgs[]
            {new DbUpdateEventArgs(DbUpdateEventType.FullRefresh, Guid.Empty, EssentialJobInfo.States.Unspecified)});

        protected delegate IChangeTracker GetTrackerDelegate(IcpAction action);
        protected GetTrackerDelegate _saveTracker;
        protected string _saveColumn;
        protected GetTrackerDelegate _loadTracker;
        protected string _loadColumn;

        protected const string _statusColumn = "Status";
        protected const string _ticketColumn = "Ticket";
        protected const string _actionColumn = "Action";

        public CpActionPoolBase(IDbClientServerActions IDbActions)
        {
            _IDbActions = IDbActions;
        }

        protected virtual void InitDbAccessor()
        { }

        // performance optimization
        public virtual bool IsEmpty()
        {
            lock (_list)
            {
                return _list.Count == 0;
            }
        }

        public virtual void Attach(IcpAction item)
        {
            PrnShared.Uitls.Logger.LogMessage("ATTACHING {0}", item.Ticket.Current.ID);
            lock (_list)
            {
                // Dictionary.Add throws on a duplicate ticket ID, so an action can be attached
                // only once.
                _list.Add(item.Ticket.Current.ID, item);
            }

            OnAttach(item);
        }

        public virtual void Detach(IcpAction item)
        {
            PrnShared.Uitls.Logger.LogMessage("DETACHING {0}", item.Ticket.Current.ID);
            // save final state
            PushActionChangesToDb(item);

            lock (_list)
            {
                _list.Remove(item.Ticket.Current.ID);
            }

            OnDetach(item);
        }

        public virtual void Delete(IcpAction item)
        {
            Detach(item);
            _IDbActions.Delete(item.Ticket.Current.ID);
        }

        protected IcpPrintJob GetPrintActionById(Guid actionId)
        {
            IcpAction action = null;
            if (actionId != Guid.Empty)
            {
                lock (_list)
                {
                    _list.TryGetValue(actionId, out action);
                }
            }

            return action as IcpPrintJob;
        }

        protected IEnumerable<IcpPrintJob> GetAllPrintActionsByJobId(Guid jobID) {
            List<IcpPrintJob> actionsByJobId = null;
            lock(_list) {
                foreach(var action in _list.Values) {
                    var cp05Action = action as IcpCp05XmlPrintJob;
                    if(cp05Action != null && cp05Action.JobId == jobID) {
                        if(actionsByJobId == null)
                            actionsByJobId = new List<IcpPrintJob>();
                        actionsByJobId.Add(cp05Action as IcpPrintJob);
                    }
                }
            }
            return actionsByJobId;
        }

        /// <summary>
        /// To be implemented by actual pool
        /// </summary>
        protected virtual void ProcessDbChanges()
        {

        }

        /// <summary>
        /// To be implemented by actual pool
        /// </summary>
        protected virtual void PlanTicketExecution()
        {

        }

        /// <summary>
        /// To be implemented by actual pool
        /// </summary>
        protected virtual void ProcessBeforeSave()
        {

        }

        /// <summary>
        /// To be implemented by actual pool
        /// </summary>
        protected virtual void ProcessAfterSave()
        {

        }

        protected IChangeTracker GetStatusTracker(IcpAction action)
        {
            return action.Response;
        }

        protected IChangeTracker GetTicketTracker(IcpAction action)
        {
            return action.Ticket;
        }


        /// <summary>
        /// Order matters: load and apply database changes, plan, job sync, then save. The load step
        /// is skipped when no load request is queued.
        /// </summary>
        public void DoRegularWork(Object sender, EventArgs e)
        {
            if (HaveToLoadChangesFromDb())
            {
                PullChangesFromDb();
                ProcessDbChanges();
            }
            PlanTicketExecution();
            ProcessBeforeSave();
            PushAllChangesToDb();
            ProcessAfterSave();
        }
        public void EnqueueActionLoadRequest(Object source, DbUpdateEventArgs e)
        {
            lock (_actionIdsToLoad)
            {
                _actionIdsToLoad.Enqueue(e);
            }
        }

        protected DbUpdateEventArgs[] DequeueActionIdsToLoad()
        {
            DbUpdateEventArgs[] ret = null;

            lock (_actionIdsToLoad)
            {
                if (_actionIdsToLoad.Count > 0)
                {
                    // Takes and clears the queue under one lock, so a request added in between is
                    // neither lost nor handled twice.
                    ret = _actionIdsToLoad.ToArray();
                    _actionIdsToLoad.Clear();
                }
            }

            return ret;
        }


        protected bool HaveToLoadChangesFromDb()
        {
            bool ret;
            lock (_actionIdsToLoad)
            {
                ret = _actionIdsToLoad.Count > 0;
            }
            return ret;
        }

        protected virtual void PushAllChangesToDb()
        {
            lock (_list)
            {
                foreach (IcpAction action in _list.Values)
                {
                    PushActionChangesToDb(action);
                }
            }
            _IDbActions.SyncToDb();
        }

        protected virtual void PushActionChangesToDb(IcpAction action)
        {
            // Actions still in the Unspecified state are never written; GetCurrentAndAcceptChanges
            // clears the changed flag, so each change is written once.
            if (_saveTracker(action).IsChanged && action.State != CpActionState.Unspecified)
            {
                Guid id = action.Ticket.Current.ID;
                object val = _saveTracker(action).GetCurrentAndAcceptChanges();
                bool entryExists = _IDbActions.Update(id, val, _saveColumn);
                // Update returning false means the row is missing: it is created with the ticket,
                // then the action is stored and the save column is written again.
                if (!entryExists)
                {
                    _IDbActions.Create(id, action.Ticket.Current, _ticketColumn);
                    _IDbActions.Update(id, action, _actionColumn);
                    if (_saveColumn != _ticketColumn)
                    {
                        _IDbActions.Update(id, val, _saveColumn);
                    }
                }
            }
        }

        protected virtual void PullChangesFromDb()
        {
            DbUpdateEventArgs[] actionsToLoad = DequeueActionIdsToLoad();

            Guid[] ids = null;

            // Pulling all actions only, if no specific actions are explicitly implied.
            if (!Array.Exists(actionsToLoad, x => x.Type == DbUpdateEventType.FullRefresh))
            {
                ids = Array.ConvertAll(Array.FindAll(actionsToLoad, x => x.Type == DbUpdateEventType.Added || x.Type == DbUpdateEventType.Updated), x => x.ID);
            }

            // When a sync fails, a full refresh is queued, so the next cycle loads everything.
            if (!_IDbActions.SyncFromDb(ids))
            {
                EnqueueActionLoadRequest(null, new DbUpdateEventArgs(DbUpdateEventType.FullRefresh, Guid.Empty, EssentialJobInfo.States.Unspecified));
            }

            Guid[] changedIds = _IDbActions.GetDbChangedIDs();

            lock (_list)
            {
                foreach (Guid id in changedIds)
                {
                    // Changed rows of unattached actions are left unaccepted, so they stay in the
                    // changed list.
                    if (_list.ContainsKey(id))
                    {
                        object changedObject = _IDbActions.Load(id, _loadColumn);
                        _loadTracker(_list[id]).Current = changedObject;
                        _IDbActions.AcceptDbChangesForId(id);
                    }
                }
            }
        }

        protected void OnAttach(IcpAction action)
        {
            if (Attached != null)
            {
                Attached(this, new NotificationEventArgs(action));
            }
        }

        protected void OnDetach(IcpAction action)
        {
            if (Detached != null)
            {
                Detached(this, new NotificationEventArgs(action));
            }
        }

        private static DateTime GetResponseTimestamp(IcpAction action)
        {
            IcpResponse resp = action.Response.Current;
            return resp != null && resp.Progress != null ? resp.Progress.Timestamp : DateTime.MinValue;
        }

    }

    /// <summary>
    /// Maps the printer status to a job state. Starting, Stopping and Stopped count as terminated,
    /// and any unlisted value becomes Unspecified.
    /// </summary>
    public static class JobStateConverter
    {
        public static EssentialJobInfo.States Convert(PrintStatus jobState)
        {
            switch (jobState)
            {
                case PrintStatus.Prepress:
                    return EssentialJobInfo.States.Prepress;
                case PrintStatus.Ready:
                case PrintStatus.Flushing:
                    return EssentialJobInfo.States.Execution;
                case PrintStatus.Finished:
                case PrintStatus.Embossed:
                case PrintStatus.Failed:
                case PrintStatus.Canceled:
                case PrintStatus.Removed:
                case PrintStatus.ApprovalFailed:
                case PrintStatus.Starting:
                case PrintStatus.Stopping:
                case PrintStatus.Stopped:
                    return EssentialJobInfo.States.Terminated;
                default:
                    return EssentialJobInfo.States.Unspecified;
            }
        }
    }
}
