/*
 * Keeps one job's row of a grid in step with a job cache and a frame cache, and tells the grid
 * what changed through three events. The constructor puts a header item at index 0 and a
 * user-message item at index 1 of the item list. After HeaderItems, ListItems and ID are set,
 * InitailizeJob registers two header sinks, one for property changes and one for progress. Each
 * property update matches the job's sorted frame IDs against the item list: it drops sub items
 * that are gone and parks new ones in a hidden list, registering each for frame updates. A frame
 * update moves a parked item into the visible list once its frame type is main separations, then
 * copies its column values.
 */
using QUARORIO.ColorProof.JobGridView;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ProofControlAddOn;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace QUARORIO.CP.GUIElements.JobGridView
{
    class JobGridViewJob : IJob
    {
        /// <summary>
        /// Total length of a shortened image name, suffix included, as produced by
        /// GetImageNameTruncated.
        /// </summary>
        private const int _maxImageNameLenght = 128;
        private const string _maxImageNameSuffix = "...";
        private Guid _id;
        private bool _collapsed;
        private bool _filteredOut;
        private bool _selected;
        private bool _isHovered;
        private bool _isAlternate;
        private int _headerStatus;
        private bool _isExported;
        private bool _isImported;
        /// <summary>
        /// Stays null until first assigned; the first non-null assignment runs an evaluation at
        /// once.
        /// </summary>
        private IProofControlledJobEvaluation _proofControlAddOnStatusChecker = null;
        private Guid _combinationID = new Guid("934352ae-eb53-424b-93da-240dff5685b6");

        private int _headerProgress;
        private string _headerMessage;
        /// <summary>
        /// -1 means no evaluation state is known; it is set back to -1 when a query succeeds but
        /// returns no state.
        /// </summary>
        private int _proofControledJobEvaluationState = -1;
        /// <summary>
        /// Every cache handler checks this first and returns when it is true, so callbacks that
        /// arrive after removal change nothing. InitailizeJob sets it back to false.
        /// </summary>
        private bool _removedFromCache;

        /// <summary>
        /// Registered for Progress updates only, so progress callbacks reach UpdateJobProgress and
        /// not the heavier UpdateJob.
        /// </summary>
        private QUARORIO.Cache.Interface.CacheClientHelper<QUARORIO.CacheStructure.Job.ICachedJob> _cacheHeaderProgressUpdateEventSink;
        /// <summary>
        /// Registered for ObjectItemsChanged updates; its callbacks run UpdateJob with events
        /// enabled.
        /// </summary>
        private QUARORIO.Cache.Interface.CacheClientHelper<QUARORIO.CacheStructure.Job.ICachedJob> _cacheHeaderPropertyUpdateEventSink;
        /// <summary>
        /// One frame sink is shared by all of this job's sub items; UpdateJob registers it for each
        /// new frame ID with CacheUpdateType.All.
        /// </summary>
        private QUARORIO.Cache.Interface.CacheClientHelper<QUARORIO.CacheStructure.Frame.ICachedFrame> _cacheItemHlp;
        private QUARORIO.Cache.Interface.ICacheManager<QUARORIO.CacheStructure.Job.ICachedJob> _headerItems;
        private QUARORIO.Cache.Interface.ICacheManager<QUARORIO.CacheStructure.Frame.ICachedFrame> _listItems;

        /// <summary>
        /// Visible items: header at index 0, user message at index 1, then sub items in the order
        /// they became visible. UpdateJob reads index 0 as the header.
        /// </summary>
        private List<IJobItem> _items = new List<IJobItem>();
        /// <summary>
        /// Sub items whose frame ID is in the job's frame list but which are not shown yet;
        /// UpdateFrame moves them into _items.
        /// </summary>
        private List<IJobItem> _invisible = new List<IJobItem>();

        /// <summary>
        /// Raised when the job's header or frame data was updated.
        /// </summary>
        public event EventHandler<JobGridViewEventArgs> JobGridViewJobUpdated;

        /// <summary>
        /// Raised when the number of visible sub items of the job changed.
        /// </summary>
        public event EventHandler<EventArgs> JobGridViewJobSubitemsCountChanged;

        /// <summary>
        /// Item that handles status changes in job.
        /// </summary>
        public event EventHandler<EventArgs> JobGridViewJobStatusChanged;

        /// <summary>
        /// Reference to the cache header collection (list of all jobs).
        /// </summary>
        public QUARORIO.Cache.Interface.ICacheManager<QUARORIO.CacheStructure.Job.ICachedJob> HeaderItems
        {
            // Must be assigned before InitailizeJob, which calls GetCacheItem on it.
            get { return _headerItems; }
            set { this._headerItems = value; }
        }

        /// <summary>
        /// Reference to the cache list item collection (all files of all jobs).
        /// </summary>
        public QUARORIO.Cache.Interface.ICacheManager<QUARORIO.CacheStructure.Frame.ICachedFrame> ListItems
        {
            // Must be assigned before UpdateJob finds new frame IDs, because each one is
            // registered through this manager.
            get { return _listItems; } 
            set { this._listItems = value; }
        }

        /// <summary>
        /// Indicates that the job was removed from cache.
        /// </summary>
        public bool RemovedFromCache
        {
            get { return this._removedFromCache; }
            set { _removedFromCache = value; }
        }

        /// <summary>
        /// Get/Set The type of the job. 
        /// (note that the value is not set by default, you will have to do this by yourself).
        /// </summary>
        public QUARORIO.CPTypes.JobType JobType
        {
            get;
            set;
        }

        /// <summary>
        /// Get/Set ID.
        /// </summary>
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// True/False if type of job is collapsable.
        /// </summary>
        public bool Collapsed
        {
            get { return _collapsed; }
            set { _collapsed = value; }
        }

        /// <summary>
        /// True/False if is filtered out.
        /// </summary>
        public bool FilteredOut
        {
            get { return _filteredOut; }
            set { _filteredOut = value; }
        }

        /// <summary>
        /// True/False if selected.
        /// </summary>
        public bool Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        /// <summary>
        /// True/False if hovered.
        /// </summary>
        public bool IsHovered
        {
            get { return _isHovered; }
            set { _isHovered = value; }
        }

        /// <summary>
        /// True/False if item is alternated.
        /// </summary>
        public bool IsAlternate
        {
            get { return _isAlternate; }
            set { _isAlternate = value; }
        }

        /// <summary>
        /// Indicates the status of a job.
        /// </summary>
        public int HeaderStatus
        {
            get { return _headerStatus; }
            set { _headerStatus = value; }
        }

        /// <summary>
        /// Indicates the progress of a job.
        /// </summary>
        public int HeaderProgress
        {
            get { return _headerProgress; }
            set { _headerProgress = value; }
        }

        /// <summary>
        /// Shows a status text for a job.
        /// </summary>
        public string HeaderMessage
        {
            get { return _headerMessage; }
            set { _headerMessage = value; }
        }

        /// <summary>
        /// Returns all items of the job.
        /// </summary>
        public List<IJobItem> JobItems
        {
            get
            {
                // Returns the live field, so callers that add or remove entries change this job's
                // rows directly.
                return _items;
            }
        }

        /// <summary>
        /// Creates the header columns entities.
        /// </summary>
        public JobGridViewJob()
        {
            // Runs in the constructor, so the header and user-message items exist before any cache
            // update reads JobItems[0].
            InitItems();
        }

        /// <summary>
        /// Initializes the job.
        /// </summary>
        public void InitailizeJob()
        {
            // Cleared first so that callbacks raised during the registrations below are not
            // dropped.
            this._removedFromCache = false;
            this._cacheHeaderProgressUpdateEventSink = new QUARORIO.Cache.Interface.CacheClientHelper<QUARORIO.CacheStructure.Job.ICachedJob>();
            this._cacheHeaderProgressUpdateEventSink.OnCacheChange += _cacheHeaderHlp_OnCacheProgressChange;
            this._cacheHeaderPropertyUpdateEventSink = new QUARORIO.Cache.Interface.CacheClientHelper<QUARORIO.CacheStructure.Job.ICachedJob>();
            this._cacheHeaderPropertyUpdateEventSink.OnCacheChange += _cacheHeaderHlp_OnCachePropertyChange;
            this._cacheItemHlp = new QUARORIO.Cache.Interface.CacheClientHelper<QUARORIO.CacheStructure.Frame.ICachedFrame>();
            this._cacheItemHlp.OnCacheChange += _cacheItemHlp_OnCacheChange;

            // Uses ID, so ID must already be set; with _headerItems unset this line throws a
            // NullReferenceException.
            this._headerItems.GetCacheItem(ID, _cacheHeaderPropertyUpdateEventSink, QUARORIO.Cache.Interface.CacheUpdateType.ObjectItemsChanged, false);
            this._headerItems.GetCacheItem(ID, _cacheHeaderProgressUpdateEventSink, QUARORIO.Cache.Interface.CacheUpdateType.Progress, false);
        }

        /// <summary>
        /// Creates the header row and header columns items of the job.
        /// </summary>
        private void InitItems()
        {
            // The header row always gets a fresh random ItemID, unrelated to the job ID.
            JobGridViewJobItem jobGridViewJobItem = new JobGridViewJobItem();
            jobGridViewJobItem.ParentJob = this;
            jobGridViewJobItem.ItemID = Guid.NewGuid();
            jobGridViewJobItem.ItemType = JobItemType.Header;

            JobItems.Add(jobGridViewJobItem);

            // Added second, so it sits at index 1, before any sub item.
            JobGridViewJobItem jobGridViewFrameItem = new JobGridViewJobItem();
            jobGridViewFrameItem.ItemType = JobItemType.UserMessage;
            jobGridViewFrameItem.ParentJob = this;
            jobGridViewFrameItem.ItemID = Guid.NewGuid();
            JobItems.Add(jobGridViewFrameItem);
        }

        /// <summary>
        /// Update the proofControlledJobEvaluationState property in case it hasn't been set
        /// </summary>
        /// <param name="validator">ProofControlled job validator</param>
        private void UpdateProofControlledJobEvaluationState(IProofControlledJobEvaluation validator)
        {
            ProofControledJobEvaluationState? evaluationStatus;
            IDictionary<Guid, ProofControledJobEvaluationState> pcApprovalPrinterEvaluations;
            Guid itemId;
            // Only the evaluation status is used; the returned itemId and the per-printer
            // evaluations are ignored. The job is looked up by _id, so ID must be set first.
            var res = validator.GetProofControlledJobProofControlState(this._id, false, out itemId, out evaluationStatus, out pcApprovalPrinterEvaluations);
            if (res.Succeeded && evaluationStatus.HasValue)
            {
                this._proofControledJobEvaluationState = (int)evaluationStatus.Value;
            }
            else if (res.Succeeded && !evaluationStatus.HasValue)
            {
                this._proofControledJobEvaluationState = -1;
            }
            else
            {
                // On failure the stored state is left as it was; the result is only logged and
                // traced.
                QuarorioResultLogging.Log(res, global::BasicTools.Logging.ColorProofProductThread.GUI_MAIN);
                Trace.WriteLine(res.ToString());
            }
        }

        public int ProofControlledJobEvaluationState
        {
            get
            {
                return this._proofControledJobEvaluationState;
            }
            set
            {
                // Only stores the value; no event is raised on change.
                if (this._proofControledJobEvaluationState != value)
                {
                    this._proofControledJobEvaluationState = value;
                }
            }
        }

        public IProofControlledJobEvaluation ProofControlAddOnStatusChecker
        {
            get
            {
                return this._proofControlAddOnStatusChecker;
            }
            set
            {
                // Evaluates only when a checker is assigned while none was set. Replacing one
                // checker with another does not evaluate again; UpdateProofControlAddOnStatus does
                // that.
                if ((value != null) && (this._proofControlAddOnStatusChecker == null))
                {
                    UpdateProofControlledJobEvaluationState(value);
                }
                this._proofControlAddOnStatusChecker = value;
            }
        }

        public void UpdateProofControlAddOnStatus()
        {
            // Does nothing while no checker has been assigned.
            if (null != this._proofControlAddOnStatusChecker)
            {
                this.UpdateProofControlledJobEvaluationState(this._proofControlAddOnStatusChecker);
            }
        }

        /// <summary>
        /// True if job was exported
        /// </summary>
        public bool IsExported
        {
            get
            {
                return _isExported;
            }

            set
            {
                _isExported = value;
            }
        }

        /// <summary>
        /// True if job was imported
        /// </summary>
        public bool IsImported
        {
            get
            {
                return _isImported;
            }

            set
            {
                _isImported = value;
            }
        }

        /// <summary>
        /// Handler for header or prop data.
        /// </summary>
        /// <param name="item">The updated cached job.</param>
        void _cacheHeaderHlp_OnCachePropertyChange(QUARORIO.CacheStructure.Job.ICachedJob item)
        {
            // Property-change callbacks always update the UI.
            UpdateJob(item, true);
        }

        /// <summary>
        /// Handler for header data.
        /// </summary>
        /// <param name="item">The updated cached job.</param>
        void _cacheHeaderHlp_OnCacheProgressChange(QUARORIO.CacheStructure.Job.ICachedJob item)
        {
            UpdateJobProgress(item, true);
        }

        /// <summary>
        /// Handler for cached items.
        /// </summary>
        /// <param name="item">The updated frame for this job</param>
        void _cacheItemHlp_OnCacheChange(QUARORIO.CacheStructure.Frame.ICachedFrame item)
        {
            UpdateFrame(item, true);
        }

        /// <summary>
        /// Updates a job item.
        /// </summary>
        /// <param name="item">The job to update</param>
        /// <param name="raiseEvents">Update also the UI</param>
        private void UpdateJob(QUARORIO.CacheStructure.Job.ICachedJob item, bool raiseEvents)
        {
            // A removed job ignores late callbacks without raising events.
            if (this._removedFromCache)
            {
                return;
            }

            try
            {
                // A null item or a job-less item leaves every value unchanged and raises nothing.
                if ((null == item) || (null == item.Job))
                {
                    return;
                }

                QUARORIO.Caching.JobListView.IListHeader header = item;

                this.HeaderMessage = header.HeaderMessage;
                this.HeaderProgress = header.HeaderProgress;

                // The status event fires only on a real change, and before JobGridViewJobUpdated.
                if (this.HeaderStatus != header.HeaderStatus)
                {
                    this.HeaderStatus = header.HeaderStatus;

                    if (true == raiseEvents)
                    {
                        OnJobGridViewJobStatusChanged(this, new EventArgs());
                    }
                }

                this.IsExported = item.Job.IsExported;
                this.IsImported = item.Job.IsImported;

                QUARORIO.Caching.JobListView.IListProperties prop = item;

                // Relies on the header being at index 0; the as cast yields null otherwise, and
                // then the whole block below, sub items included, is skipped.
                JobGridViewJobItem gridViewJobHead = JobItems[0] as JobGridViewJobItem;

                if (null != gridViewJobHead && null != prop)
                {
                    // DateTime.Parse throws on a missing or unparsable value; the catch below then
                    // ends the update after message, progress, status and flags were already
                    // applied, with no sub item sync and no update event.
                    gridViewJobHead.Created = DateTime.Parse(prop.GetColumnValue("Created"));
                    gridViewJobHead.JobName = prop.GetColumnValue("JobName");
                    gridViewJobHead.JobId = prop.GetColumnValue("JobID");
                    gridViewJobHead.JobType = prop.GetColumnValue("JobType");
                    gridViewJobHead.Nesting = prop.GetColumnValue("Nesting"); 
                    gridViewJobHead.Printer = prop.GetColumnValue("Printer"); 
                    gridViewJobHead.Width = prop.GetColumnValue("Width");
                    gridViewJobHead.Height = prop.GetColumnValue("Height");

                    int jobPriority = 0;
                    int copies = 0;
                    bool jobPriorityUpdated = false;
                    // An unparsable priority keeps the old value and does not mark the priority as
                    // changed; the flag is passed on in the update event args.
                    bool result = int.TryParse(prop.GetColumnValue("Priority"), out jobPriority);

                    if (result)
                    {
                        if (gridViewJobHead.Priority != jobPriority)
                        {
                            jobPriorityUpdated = true;
                        }

                        gridViewJobHead.Priority = jobPriority;
                    }

                    result = int.TryParse(prop.GetColumnValue("Copies"), out copies);

                    if (result)
                    {
                        gridViewJobHead.Copies = copies;
                    }

                    bool subItemUpdateNeeded = false;
                    // BinarySearch below depends on this list being sorted by Guid order; on an
                    // unsorted list lookups can miss and items be dropped or added twice.
                    List<Guid> jobSubTaskIDs = item.FrameIDsSorted;

                    // check for deleted elements
                    for (int i = 0; i < JobItems.Count; i++)
                    {
                        // Only sub items are checked, so the header and user-message rows are
                        // never removed. A null frame list removes every visible sub item.
                        if (JobItems[i].ItemType == JobItemType.SubItem)
                        {
                            bool found = jobSubTaskIDs == null ? false : jobSubTaskIDs.BinarySearch(JobItems[i].ItemID) >= 0;

                            if (found) continue;

                            // The index is stepped back so the shifted next entry is not skipped.
                            // Example: items [header, message, A, B] with frame IDs [B]: at i = 2
                            // A is removed, i becomes 1, the loop moves to i = 2 and finds B,
                            // which is kept.
                            JobItems.RemoveAt(i);
                            subItemUpdateNeeded = true;
                            i--;
                        }
                    }

                    // check if there are new elements.
                    if (null != jobSubTaskIDs)
                    {
                        // copy to temporary list, so we don't have to change the subTaskIDs list
                        List<Guid> subTaskIDs = new List<Guid>(jobSubTaskIDs);

                        // The copy shrinks to the IDs that are new; RemoveAt keeps it sorted, so
                        // later binary searches stay valid.
                        foreach (IJobItem jobItem in JobItems)
                        {
                            if (jobItem.ItemType == JobItemType.SubItem)
                            {
                                int index = subTaskIDs.BinarySearch(jobItem.ItemID);
                                if (index >= 0)
                                {
                                    subTaskIDs.RemoveAt(index);
                                }
                            }
                        }

                        // IDs already parked as hidden are removed too, so a frame is never
                        // registered twice.
                        foreach (IJobItem it in this._invisible)
                        {
                            int index = subTaskIDs.BinarySearch(it.ItemID);
                            if (index >= 0)
                            {
                                subTaskIDs.RemoveAt(index);
                            }
                        }

                        // The loop variable hides the field _id, so inside this loop _id is the
                        // frame ID, not the job ID. New items start hidden because their frame
                        // type is not known yet.
                        foreach (Guid _id in subTaskIDs)
                        {
                            JobGridViewJobItem jgvifn = new JobGridViewJobItem();
                            jgvifn.ItemID = _id;
                            jgvifn.ParentJob = this;
                            jgvifn.ItemType = JobItemType.SubItem;
                            this._invisible.Add(jgvifn);

                            // all new file items have to register at the cache
                            _listItems.GetCacheItem(
                                _id,
                                _cacheItemHlp,
                                QUARORIO.Cache.Interface.CacheUpdateType.All,
                                false);
                        }
                    }

                    if (raiseEvents)
                    {
                        // make sure that jobs are redrawn (as they appear or disappear)
                        if (subItemUpdateNeeded)
                        {
                            // Only removals set this flag; new frames go to _invisible and do not
                            // change the visible count here.
                            OnJobGridViewJobSubitemsCountChanged();
                        }

                        // Raised on every property callback whose header item is present, even
                        // when no value changed.
                        OnJobGridViewJobUpdated(this, new JobGridViewEventArgs(jobPriorityUpdated));
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are swallowed and only their message is traced, so a failed update
                // leaves the row partly updated.
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Updates a job item.
        /// </summary>
        /// <param name="item">The job to update</param>
        /// <param name="raiseEvents">Update also the UI</param>
        private void UpdateJobProgress(QUARORIO.CacheStructure.Job.ICachedJob item, bool raiseEvents)
        {
            // Mirrors the header part of UpdateJob without reading columns or frame IDs, so it
            // stays cheap for frequent progress callbacks.
            if (this._removedFromCache)
            {
                return;
            }

            try
            {
                if ((null == item) || (null == item.Job))
                {
                    return;
                }

                QUARORIO.Caching.JobListView.IListHeader header = item;

                this.HeaderMessage = header.HeaderMessage;
                this.HeaderProgress = header.HeaderProgress;

                if (this.HeaderStatus != header.HeaderStatus)
                {
                    this.HeaderStatus = header.HeaderStatus;

                    if (true == raiseEvents)
                    {
                        OnJobGridViewJobStatusChanged(this, new EventArgs());
                    }
                }

                if (raiseEvents)
                {
                    // Always passes false for the priority flag, since priority is not read here.
                    OnJobGridViewJobUpdated(this, new JobGridViewEventArgs(false));
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        private string GetImageNameTruncated(string imageName)
        {
            // Example: a 200-character name gives Remove(125, 75), leaving 125 characters, and the
            // suffix brings it to 128. Names of 128 or fewer pass through unchanged; a null name
            // throws and is caught by UpdateFrame.
            if(imageName.Length > _maxImageNameLenght)
            {
                imageName = imageName.Remove(_maxImageNameLenght - _maxImageNameSuffix.Length, imageName.Length - _maxImageNameLenght + _maxImageNameSuffix.Length);
                imageName += _maxImageNameSuffix;
            }
            return imageName;
        }

        /// <summary>
        /// Updates a frame item.
        /// </summary>
        /// <param name="cacheItem">The frame to update</param>
        /// <param name="raiseEvents">Update also the UI</param>
        private void UpdateFrame(QUARORIO.CacheStructure.Frame.ICachedFrame cacheItem, bool raiseEvents)
        {
            bool structureChanged = false;
            bool propertiesChanged = false;

            if (this._removedFromCache)
            {
                return;
            }

            try
            {
                // Hidden items are looked up first, since a frame update is the only thing that
                // can make them visible.
                var jobFrameEntry = this._invisible.FindIndex(entry => entry.ItemID == cacheItem.FrameID);

                IJobItem frameEntryAsEntry = null;

                if (0 <= jobFrameEntry)
                {
                    // element is visible now, remove from invisible
                    if (cacheItem.TypeOfFrame == QUARORIO.CPTypes.Types.FrameType.MainSeaparations)
                    {
                        // Only main-separation frames become visible, appended after the existing
                        // rows; other frame types stay hidden, leave frameEntryAsEntry null and
                        // raise no event.
                        frameEntryAsEntry = this._invisible[jobFrameEntry];
                        this._invisible.RemoveAt(jobFrameEntry);
                        this._items.Add(frameEntryAsEntry);
                        structureChanged = true;
                    }
                }
                else
                {
                    // Visible frame rows are found here. A frame whose row UpdateJob has already
                    // removed is not found, so the update is ignored.
                    frameEntryAsEntry = this._items.Find(entry => entry.ItemID == cacheItem.FrameID);
                }

                if (frameEntryAsEntry != null)
                {
                    JobGridViewJobItem frameEntry = frameEntryAsEntry as JobGridViewJobItem;

                    if (frameEntry != null)
                    {
                        // Each call compares old and new values and sets propertiesChanged only on
                        // a difference. The name is truncated before comparing, so a long name
                        // equals its stored, truncated form and does not count as a change again.
                        // JobType is taken from the AutoPlacement column.
                        Update(ref propertiesChanged, frameEntry.Created, DateTime.Parse(cacheItem.GetColumnValue("Created")), v => frameEntry.Created = v);
                        Update(ref propertiesChanged, frameEntry.JobName, GetImageNameTruncated(cacheItem.GetColumnValue("JobName")), v => frameEntry.JobName = v);
                        Update(ref propertiesChanged, frameEntry.JobType, cacheItem.GetColumnValue("AutoPlacement"), v => frameEntry.JobType = v);
                        Update(ref propertiesChanged, frameEntry.Nesting, cacheItem.GetColumnValue("Nesting"), v => frameEntry.Nesting = v);
                        Update(ref propertiesChanged, frameEntry.Printer, cacheItem.GetColumnValue("Printer"), v => frameEntry.Printer = v);
                        Update(ref propertiesChanged, frameEntry.Width, cacheItem.GetColumnValue("Width"), v => frameEntry.Width = v);
                        Update(ref propertiesChanged, frameEntry.Height, cacheItem.GetColumnValue("Height"), v => frameEntry.Height = v);
                        Update(ref propertiesChanged, frameEntry.JobId, cacheItem.GetColumnValue("JobID"), v => frameEntry.JobId = v);
                    }
                }

                // Do the UI status change
                if (raiseEvents)
                {
                    // make sure that jobs are redrawn (as they appear or disappear)
                    if (structureChanged)
                    {
                        // Set only when a row moved out of _invisible, so the grid learns that the
                        // visible count grew.
                        OnJobGridViewJobSubitemsCountChanged();
                    }

                    if (propertiesChanged)
                    {
                        // Carries the changed frame row so the grid can act on that one row.
                        OnJobGridViewJobUpdated(this, new JobGridViewEventArgs(false, frameEntryAsEntry));
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Uses the default equality comparer: strings compare by value, and DateTime by ticks.
        /// Example: "A4" to "A4" leaves changed as it was and skips the setter; "A4" to "A3" sets
        /// changed to true and assigns "A3".
        /// </summary>
        private static void Update<T>(ref bool changed, T oldValue, T newValue, Action<T> setter)
        {
            if (!EqualityComparer<T>.Default.Equals(oldValue, newValue))
            {
                changed = true;
                setter(newValue);
            }
        }

        private void OnJobGridViewJobUpdated(object sender, JobGridViewEventArgs e)
        {
            // Does nothing when no handler is subscribed.
            if (null != JobGridViewJobUpdated)
            {
                this.JobGridViewJobUpdated(sender, e);
            }
        }

        private void OnJobGridViewJobSubitemsCountChanged()
        {
            // Always reports this job as sender with empty arguments, whatever the caller.
            if (null != JobGridViewJobSubitemsCountChanged)
            {
                this.JobGridViewJobSubitemsCountChanged(this, EventArgs.Empty);
            }
        }

        private void OnJobGridViewJobStatusChanged(object sender, EventArgs e)
        {
            // Passes the caller's sender and args through unchanged; does nothing without
            // subscribers.
            if (null != JobGridViewJobStatusChanged)
            {
                this.JobGridViewJobStatusChanged(sender, e);
            }
        }
    }
}
