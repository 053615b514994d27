/*
 * Keeps one job row of the job grid view in step with the cache and the database. The constructor
 * loads unit signs and file type names from the system database into lookup tables and seeds the
 * row list with a header and a sub-header entry. InitailizeJob then registers two header sinks
 * with the HeaderItems cache manager: one for property changes, one for progress. Property
 * callbacks run UpdateJob, which copies the header columns, prunes and adds per-frame rows and
 * fills each from the frame read from the database. Progress callbacks run UpdateJobProgress, and
 * item callbacks run the column-copying UpdateFrame overload; each of these paths stops once
 * RemovedFromCache is set, traces and swallows exceptions, and reports changes through the three
 * events.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.ProofControlAddOn;
using QUARORIO.CPTypes.QuarorioResult;
using BasicTools.Logging;
using QUARORIO.CPTools;
using QUARORIO.Tools.XML;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.CP.GUIElements.JobGridView
{
    /// <summary>
    /// This structure holds the information about a job and the frames of the job
    /// </summary>
    internal class JobGridViewJob<THeader, TItem> : ColorProof.JobGridView.IJob
        where THeader : CacheStructure.Job.ICachedJob
        where TItem : Cache.Interface.ICacheItem
    {
        #region Fields
        /// <summary>
        /// Upper bound for the displayed image name, suffix included; GetImageNameTruncated keeps
        /// 125 characters and appends the three-character suffix, so a 200-character name is shown
        /// as exactly 128 characters.
        /// </summary>
        private const int _maxImageNameLenght = 128;
        private const string _maxImageNameSuffix = "...";

        /// <summary>
        /// The Database GUI that should be used when getting information from the database
        /// </summary>
        private CPTypes.System.ICPDatabase _sysDB;
        /// <summary>
        /// Supplies DefaultUnit, the unit that frame widths and heights are converted into before
        /// they are formatted.
        /// </summary>
        private CPTypes.System.ICPSystemDefaults _sysDefaults;

        /// <summary>
        /// Fixed type ID that CheckTypes adds to _types after the database types, mapped to the
        /// localized combination text, so GetTypeName resolves it even though it is not read from
        /// the database.
        /// </summary>
        private Guid _combinationID = new Guid("934352AE-EB53-424B-93DA-240DFF5685B6");
        /// <summary>
        /// Unit pool taken from the system pools; it resolves a layout's unit, converts lengths and
        /// gives the unit ID that GetUnitLength looks up.
        /// </summary>
        private IUnitPool _unitPool;
        /// <summary>
        /// Workflow pool used by the frame overload of UpdateFrame to turn a frame's workflow ID
        /// into the name shown in the Nesting column.
        /// </summary>
        private IWorkflowPool _wfPool;

        /// <summary>
        /// The units use in the application
        /// </summary>
        Dictionary<Guid, string> _units;
        /// <summary>
        /// The types used in the application
        /// </summary>
        Dictionary<Guid, string> _types;

        /// <summary>
        /// Identifier of the job
        /// </summary>
        Guid _id;
        /// <summary>
        /// These view-state flags are only stored and returned through their properties; nothing in
        /// this class reads or changes them.
        /// </summary>
        bool _collapsed;
        bool _filteredOut;
        bool _selected;
        bool _isHovered;
        bool _isAlternate;
        /// <summary>
        /// Last status copied from the cached header; UpdateJob and UpdateJobProgress compare
        /// against it to decide whether JobGridViewJobStatusChanged fires.
        /// </summary>
        int _headerStatus;
        bool _isExported;
        bool _isImported;

        /// <summary>
        /// Checker that computes the proof-control state; assigning the first non-null checker
        /// triggers an evaluation.
        /// </summary>
        IProofControlledJobEvaluation _proofControlAddOnStatusChecker;
        // -1 undefined, 0 not controlled or false ok and 1 control ko
        private int _proofControledJobEvaluationState = -1;
        /// <summary>
        /// Per-frame evaluation report, set and read only through DetailedEvalReportForFrames.
        /// </summary>
        private IDictionary<Guid, ProofControledJobEvaluationState> _detailedEvalReportForFrames;

        /// <summary>
        /// Progress from the last header property or progress callback.
        /// </summary>
        int _headerProgress;

        string _headerMessage;

        /// <summary>
        /// Once true, every update method returns at its start, so cache callbacks that arrive
        /// after removal leave the rows untouched; InitailizeJob resets it to false.
        /// </summary>
        bool _removedFromCache;

        /// <summary>
        /// Registered with HeaderItems for progress updates; its OnCacheChange routes to the light
        /// UpdateJobProgress path.
        /// </summary>
        private Cache.Interface.CacheClientHelper<THeader> _cacheHeaderProgressUpdateEventSink;
        /// <summary>
        /// Registered with HeaderItems for property updates; routes to UpdateJob, the full refresh
        /// including the frame rows.
        /// </summary>
        private Cache.Interface.CacheClientHelper<THeader> _cacheHeaderPropertyUpdateEventSink;
        /// <summary>
        /// Item sink whose callback routes to the column-copying UpdateFrame overload.
        /// </summary>
        private Cache.Interface.CacheClientHelper<TItem> _cacheItemHlp;
        /// <summary>
        /// Cache manager for job headers; it must be assigned through HeaderItems before
        /// InitailizeJob, which registers both header sinks with it under this job's ID.
        /// </summary>
        private Cache.Interface.ICacheManager<THeader> _headerItems;
        private Cache.Interface.ICacheManager<TItem> _listItems;
        /// <summary>
        /// Rows of the job: index 0 is the header that UpdateJob fills, index 1 the sub-header, and
        /// any further entries are SubItem rows, one per process frame, keyed by the frame ID.
        /// </summary>
        private List<ColorProof.JobGridView.IJobItem> _items = new List<ColorProof.JobGridView.IJobItem>();
        #endregion

        #region Events
        /// <summary>
        /// Job grid view job updated
        /// </summary>
        public event EventHandler<JobGridViewEventArgs> JobGridViewJobUpdated;
        /// <summary>
        /// Job subitems count changed
        /// </summary>
        public event EventHandler<EventArgs> JobGridViewJobSubitemsCountChanged;
        /// <summary>
        /// Job status changed
        /// </summary>
        public event EventHandler<EventArgs> JobGridViewJobStatusChanged;
        #endregion

        #region Properties
        public Cache.Interface.ICacheManager<THeader> HeaderItems
        {
            get { return _headerItems; }
            set { _headerItems = value; }
        }

        public Cache.Interface.ICacheManager<TItem> ListItems
        {
            get { return _listItems; }
            set { _listItems = value; }
        }

        public bool RemovedFromCache
        {
            get
            {
                return _removedFromCache;
            }
            set
            {
                _removedFromCache = value;
            }
        }

        /// <summary>
        /// The type of the job
        /// </summary>
        public QUARORIO.CPTypes.JobType JobType { get; set; }

        /// <summary>
        /// Identifier of the job
        /// </summary>
        public Guid ID
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }
        /// <summary>
        /// Shows if the job is collapsed or not
        /// </summary>
        public bool Collapsed
        {
            get
            {
                return this._collapsed;
            }
            set
            {
                this._collapsed = value;
            }
        }
        /// <summary>
        /// Shows if the job is filtered out or not
        /// </summary>
        public bool FilteredOut
        {
            get
            {
                return this._filteredOut;
            }
            set
            {
                this._filteredOut = value;
            }
        }
        /// <summary>
        /// Shows if the job is the selected one or not
        /// </summary>
        public bool Selected
        {
            get
            {
                return this._selected;
            }
            set
            {
                this._selected = value;
            }
        }
        /// <summary>
        /// Show if the mouse is hovering the job
        /// </summary>
        public bool IsHovered
        {
            get
            {
                return this._isHovered;
            }
            set
            {
                this._isHovered = value;
            }
        }
        /// <summary>
        /// Used for alternate coloring
        /// </summary>
        public bool IsAlternate
        {
            get
            {
                return this._isAlternate;
            }
            set
            {
                this._isAlternate = value;
            }
        }
        /// <summary>
        /// The status of the job
        /// </summary>
        public int HeaderStatus
        {
            get
            {
                return this._headerStatus;
            }
            set
            {
                this._headerStatus = value;
            }
        }
        /// <summary>
        /// The progress of the job
        /// </summary>
        public int HeaderProgress
        {
            get
            {
                return _headerProgress;
            }
            set
            {
                _headerProgress = value;
            }
        }
        /// <summary>
        /// The message of the job
        /// </summary>
        public string HeaderMessage
        {
            get
            {
                return _headerMessage;
            }
            set
            {
                _headerMessage = value;
            }
        }
        /// <summary>
        /// The items of the job
        /// </summary>
        public List<ColorProof.JobGridView.IJobItem> JobItems
        {
            get
            {
                return this._items;
            }
        }

        /// <summary>
        /// -1 undefined, 0 not controlled or false ok and 1 control ko
        /// </summary>
        public int ProofControlledJobEvaluationState
        {
            get { return _proofControledJobEvaluationState; }
            // Assigns only when the value differs; no event is raised either way.
            set
            {
                if(_proofControledJobEvaluationState != value) 
                {
                    _proofControledJobEvaluationState = value;
                }
            }
        }

        public IDictionary<Guid, ProofControledJobEvaluationState> DetailedEvalReportForFrames
        {
            get { return _detailedEvalReportForFrames; }
            set { _detailedEvalReportForFrames = value; } 
        }

        public IProofControlledJobEvaluation ProofControlAddOnStatusChecker
        {
            get { return _proofControlAddOnStatusChecker; }
            set
            {
                // Evaluates only on the change from no checker to a checker, before the field is
                // stored; replacing one checker with another or clearing it does not re-evaluate,
                // so a refresh goes through UpdateProofControlAddOnStatus.
                if (value != null && _proofControlAddOnStatusChecker == null)
                {
                    UpdateProofControlledJobEvaluationState(value);
                }
                _proofControlAddOnStatusChecker = value;
            }
        }

        /// <summary>
        /// Re-runs the evaluation with the stored checker; does nothing while no checker is set.
        /// </summary>
        public void UpdateProofControlAddOnStatus()
        {
            if (_proofControlAddOnStatusChecker != null)
            {
                UpdateProofControlledJobEvaluationState(_proofControlAddOnStatusChecker);
            }
        }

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

        #endregion

        #region Constructors
        /// <summary>
        /// Creates the job using the database, defaults and pools of the given system environment.
        /// </summary>
        /// <param name="sysEnv"></param>
        public JobGridViewJob(CPTypes.System.ICPSystem sysEnv)
        {
            this._sysDB = sysEnv.SystemDB;
            this._sysDefaults = sysEnv.SystemDefaults;

            // The system pools object is cast to IUnits to reach the unit pool; pools that do not
            // implement it make this cast throw InvalidCastException.
            this._unitPool = ((CPTypes.System.IUnits)sysEnv.SystemPools).Units;
            this._wfPool = sysEnv.SystemPools.WorkflowPool;

            // CheckUnits and CheckTypes read through _sysDB, so they run after it is stored;
            // InitItems then seeds the header and sub-header rows that UpdateJob expects at
            // indices 0 and 1.
            CheckUnits();
            CheckTypes();
            InitItems();
        }
        #endregion

        /// <summary>
        /// Registers the Job for cache update
        /// </summary>
        public void InitailizeJob()
        {
            // Clears an earlier removal so cache updates are applied again after
            // re-initialisation.
            _removedFromCache = false;

            // Separate sinks for properties and progress let a progress tick take the cheap
            // UpdateJobProgress path instead of the full UpdateJob refresh.
            _cacheHeaderProgressUpdateEventSink = new Cache.Interface.CacheClientHelper<THeader>();
            _cacheHeaderProgressUpdateEventSink.OnCacheChange += _cacheHeaderHlp_OnCacheProgressChange;

            _cacheHeaderPropertyUpdateEventSink = new Cache.Interface.CacheClientHelper<THeader>();
            _cacheHeaderPropertyUpdateEventSink.OnCacheChange += _cacheHeaderHlp_OnCachePropertyChange;

            _cacheItemHlp = new Cache.Interface.CacheClientHelper<TItem>();
            _cacheItemHlp.OnCacheChange += _cacheItemHlp_OnCacheChange;

            // Both registrations use this.ID and _headerItems, so ID and HeaderItems must be set
            // before this call; until it runs no header change reaches the job.
            _headerItems.GetCacheItem(this.ID, _cacheHeaderPropertyUpdateEventSink, QUARORIO.Cache.Interface.CacheUpdateType.Properties, false);        
            _headerItems.GetCacheItem(this.ID, _cacheHeaderProgressUpdateEventSink, QUARORIO.Cache.Interface.CacheUpdateType.Progress, false);
        }

        /// <summary>
        /// Creates the initial list view job items
        /// </summary>
        private void InitItems()
        {
            // The header row gets a fresh random ID rather than a frame ID, so the ID matching in
            // UpdateFrame does not pick it up.
            JobGridViewJobItem header = new JobGridViewJobItem();
            header.ParentJob = this;
            header.ItemID = Guid.NewGuid();
            header.ItemType = ColorProof.JobGridView.JobItemType.Header;
            JobItems.Add(header);
            // The sub-header row is added second, so it sits at index 1, and it survives pruning
            // in UpdateJob, which removes only SubItem rows.
            JobGridViewJobItem subItem = new JobGridViewJobItem();
            subItem.ItemType = ColorProof.JobGridView.JobItemType.SubHeader;
            subItem.ParentJob = this;
            subItem.ItemID = Guid.NewGuid();
            JobItems.Add(subItem);
        }

        /// <summary>
        /// Update job state var from the proof control evaluation
        /// </summary>
        /// <param name="validator"></param>
        private void UpdateProofControlledJobEvaluationState(IProofControlledJobEvaluation validator)
        {
            ProofControledJobEvaluationState? proofControledJobEvaluationState;
            Guid proofControlWorkflow;
            IDictionary<Guid, ProofControledJobEvaluationState> detailedEvalReportForFrames;
            // Asks the validator for this job's state; the workflow and per-frame report outputs
            // are not kept here.
            IQuarorioResult result = validator.GetProofControlledJobProofControlState(this._id,false,out proofControlWorkflow, out proofControledJobEvaluationState,out detailedEvalReportForFrames);
            // A successful call with a value stores the enum as its integer; success without a
            // value resets to -1 (undefined); a failed result is logged and traced, and the
            // previous state stays as it was.
            if(result.Succeeded && proofControledJobEvaluationState.HasValue)
            {
                _proofControledJobEvaluationState = (int) proofControledJobEvaluationState;
            }
            else if(result.Succeeded && proofControledJobEvaluationState.HasValue == false)
            {
                _proofControledJobEvaluationState = -1;
            }
            else
            {
                QuarorioResultLogging.Log(result, ColorProofProductThread.eCPMain);
                System.Diagnostics.Trace.WriteLine(result.ToString());
            }
        }

        /// <summary>
        /// Event method by which the Cache Callback is passed to the Job
        /// </summary>
        /// <param name="item"></param>
        void _cacheHeaderHlp_OnCachePropertyChange(THeader item)
        {
            // Property changes take the full refresh path with events enabled.
            UpdateJob(item, true);
        }

        /// <summary>
        /// Event method by which the Cache Callback is passed to the Job
        /// </summary>
        /// <param name="item"></param>
        void _cacheHeaderHlp_OnCacheProgressChange(THeader item)
        {
            // Progress changes take the light path with events enabled.
            UpdateJobProgress(item, true);
        }

        /// <summary>
        /// Event method by which the Cache Callback is passed to the Job
        /// </summary>
        /// <param name="item"></param>
        void _cacheItemHlp_OnCacheChange(TItem item)
        {
            bool prioritySortingCriteriaChanged;
            // The priority flag is already carried by the event that UpdateFrame raises, so it is
            // not used here.
            UpdateFrame(item, true, out prioritySortingCriteriaChanged);
        }
        
        /// <summary>
        /// Update all infos about this job
        /// </summary>
        /// <param name="item"></param>
        /// <param name="raiseEvents"></param>
        private void UpdateJob(CacheStructure.Job.ICachedJob item, bool raiseEvents)
        {
            if (_removedFromCache)
            {
                return;
            }
            try
            {
                // A cache item without a job is ignored: the rows stay as they are and no event is
                // raised.
                if (item == null || item.Job == null)
                {
                    return;
                }

                // The cached job is read through its list-header view for message, progress,
                // status and the frame list.
                Caching.JobListView.IListHeader<QUARORIO.CPTypes.Interfaces.ItemOfJobList> header = item;

                HeaderMessage = header.HeaderMessage;

                HeaderProgress = header.HeaderProgress;

                // The status event fires only when the value differs from the stored one and
                // events are enabled; message and progress are copied without any comparison.
                if (HeaderStatus != header.HeaderStatus)
                {
                    this.HeaderStatus = header.HeaderStatus;
                    if (raiseEvents)
                    {
                        OnJobGridViewJobStatusChanged(this, new EventArgs());
                    }
                }

                this.IsExported = item.Job.IsExported;
                this.IsImported = item.Job.IsImported;

                Caching.JobListView.IListProperties props = item;

                // Header columns go to the row at index 0, which InitItems created as the header;
                // if that row is not a JobGridViewJobItem, nothing below runs and no update event
                // is raised.
                JobGridViewJobItem jitem = JobItems[0] as JobGridViewJobItem;
                if (jitem != null && props != null)
                {
                    // A Created value that DateTime.Parse rejects throws into the catch at the
                    // end, so the remaining columns, the frame rows and the events are skipped for
                    // this call.
                    jitem.Created = DateTime.Parse(props.GetColumnValue("Created"));
                    jitem.JobName = props.GetColumnValue("JobName");
                    jitem.JobId = props.GetColumnValue("JobID");
                    jitem.JobType = props.GetColumnValue("JobType");
                    jitem.Nesting = props.GetColumnValue("Nesting");
                    jitem.Printer = props.GetColumnValue("Printer");
                    jitem.Width = props.GetColumnValue("Width");
                    jitem.Height = props.GetColumnValue("Height");

                    int value = 0;
                    int copies = 0;
                    bool prioritySortingCriteriaChanged = false;
                    // A priority change is flagged when the parsed value differs from the stored
                    // one or none was stored: stored 3 and parsed 5 flags it, stored 5 and parsed
                    // 5 does not. An unparsable value leaves Priority and the flag unchanged.
                    bool ok = int.TryParse(props.GetColumnValue("Priority"), out value);
                    if (ok)
                    {
                        if ((jitem.Priority != value) || jitem.Priority == null)
                        {
                            prioritySortingCriteriaChanged = true;
                        }
                        jitem.Priority = ((int?)value);
                    }
                    // An unparsable copy count leaves the previous value in place.
                    ok = int.TryParse(props.GetColumnValue("Copies"), out copies);
                    if (ok)
                    {
                        jitem.Copies = ((int?)copies);
                    }

                    // Set whenever a SubItem row is removed or added, so
                    // JobGridViewJobSubitemsCountChanged fires once at the end, however many rows
                    // changed.
                    var subItemsCountChanged = false;
                    //Delete the frames that where not returned by the cache
                    for (int i = 0; i < JobItems.Count; i++)
                    {
                        // Only SubItem rows are pruned; one is kept if its ID matches any entry in
                        // header.Items, whatever that entry's frame type.
                        if (JobItems[i].ItemType == ColorProof.JobGridView.JobItemType.SubItem)
                        {
                            bool foundMatch = false;
                            foreach (QUARORIO.CPTypes.Interfaces.ItemOfJobList headerItem in header.Items)
                            {
                                if (JobItems[i].ItemID == headerItem.ID)
                                {
                                    foundMatch = true;
                                    break;
                                }
                            }

                            if (!foundMatch)
                            {
                                JobItems.Remove(JobItems[i]);
                                subItemsCountChanged = true;
                                // Stepping i back after Remove keeps the element that moved into
                                // position i from being skipped; with rows [H, S, A, B] and A
                                // gone, B moves to index 2 and is checked next.
                                i--;
                            }
                        }
                    }
                    foreach (QUARORIO.CPTypes.Interfaces.ItemOfJobList headerItem in header.Items)
                    {
                        // Only process frames become rows; other frame types in the list are
                        // neither added nor read from the database.
                        if (headerItem.FrameType == QUARORIO.CPTypes.Types.FrameType.eProcess)
                        {
                            JobGridViewJobItem subItem = new JobGridViewJobItem();
                            subItem.ItemID = headerItem.ID;
                            subItem.ItemType = ColorProof.JobGridView.JobItemType.SubItem;
                            subItem.ParentJob = this;
                            // A row is added only when no existing row carries the frame ID, so
                            // repeated refreshes do not duplicate frames.
                            if (JobItems.Count > 0)
                            {
                                bool foundMatch = false;
                                for (int j = 0; j < JobItems.Count; j++)
                                {
                                    if (JobItems[j].ItemID == subItem.ItemID)
                                    {
                                        foundMatch = true;
                                    }
                                }
                                if (!foundMatch)
                                {
                                    JobItems.Add(subItem);
                                    subItemsCountChanged = true;
                                }
                            }
                            else
                            {
                                JobItems.Add(subItem);
                                subItemsCountChanged = true;
                            }
                            Guid workflowId;
                            Caching.Interfaces.IFrame prootFrame;
                            // Every process frame, new or already present, is re-read from the
                            // database with its main children and passed to the frame overload of
                            // UpdateFrame with events off, so the single update event below covers
                            // all of them.
                            if(_sysDB.DBGUI.Entities.Frames.ReadFrameWithMainChildsOnly(headerItem.ID,
                                out prootFrame, out workflowId))
                            {
                                // A read that reports success but yields no frame is traced and
                                // skipped.
                                System.Diagnostics.Trace.WriteLineIf(prootFrame == null, "invalid frame xml string obtained from database!");
                                if (prootFrame != null)
                                {
                                    bool priorityChanged;
                                    UpdateFrame(prootFrame, workflowId, false, out priorityChanged);
                                    // OR-combined, so a priority change in any frame keeps the
                                    // flag set.
                                    prioritySortingCriteriaChanged |= priorityChanged;
                                }
                            }
                        }
                    }

                    // Events fire only after all rows are updated: first the count change, if any,
                    // then one JobGridViewJobUpdated carrying the priority flag.
                    if (raiseEvents)
                    {
                        if (subItemsCountChanged)
                        {
                            OnJobDrifViewJobSubitemsCountChanged(this, new EventArgs());
                        }
                        OnJobGridViewJobUpdated(this, new JobGridViewEventArgs(prioritySortingCriteriaChanged));
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are traced by message only and not rethrown, so they do not reach the
                // cache callback; rows may be left partly updated.
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Update the progress of a job
        /// </summary>
        /// <param name="item"></param>
        /// <param name="raiseEvents"></param>
        private void UpdateJobProgress(CacheStructure.Job.ICachedJob item, bool raiseEvents)
        {
            // Same guards as UpdateJob, but this path touches only message, progress and status,
            // never the rows.
            if (_removedFromCache)
            {
                return;
            }
            try
            {
                if (item == null || item.Job == null)
                {
                    return;
                }

                Caching.JobListView.IListHeader<QUARORIO.CPTypes.Interfaces.ItemOfJobList> header = item;

                HeaderMessage = header.HeaderMessage;

                HeaderProgress = header.HeaderProgress;

                if (HeaderStatus != header.HeaderStatus)
                {
                    this.HeaderStatus = header.HeaderStatus;
                    if (raiseEvents)
                    {
                        OnJobGridViewJobStatusChanged(this, new EventArgs());
                    }
                }

                if (raiseEvents)
                {
                    // Progress alone never changes the sort priority, so the update event always
                    // carries false here.
                    OnJobGridViewJobUpdated(this, new JobGridViewEventArgs(false));
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
        }
                
        /// <summary>
        /// Update the matching frame of the job from the frame read from the database
        /// </summary>
        /// <param name="cacheItem"></param>
        /// <param name="workflowId"></param>
        /// <param name="raiseEvents"></param>
        /// <param name="prioritySortingCriteriaChanged"></param>
        private void UpdateFrame(Caching.Interfaces.IFrame cacheItem, Guid workflowId, bool raiseEvents, out bool prioritySortingCriteriaChanged)
        {
            // The out flag is set first, so it has a value even on the early return or after an
            // exception.
            prioritySortingCriteriaChanged = false;
            if (_removedFromCache)
            {
                return;
            }
            try
            {
                for (int i = 0; i < JobItems.Count; i++)
                {

                    JobGridViewJobItem item = JobItems[i] as JobGridViewJobItem;
                    // Each row whose ID equals the frame ID is filled; UpdateJob adds at most one
                    // such row per frame.
                    if (JobItems[i].ItemID == cacheItem.ID && item != null)
                    {
                        // When the frame has no image, only JobId is set, from the frame's serial
                        // number.
                        Caching.Interfaces.IImage exportedImage1 = FrameUtil.GetImageFromFrame(cacheItem);

                        if (exportedImage1 != null)
                        {
                            // The creation value goes through its ToString and DateTime.Parse; a
                            // string that Parse rejects throws into the catch below.
                            item.Created = DateTime.Parse(exportedImage1.SourceImageDescription.Created.ToString());

                            item.JobName = GetImageNameTruncated(exportedImage1.Name);
                            item.JobType = GetTypeName(exportedImage1.SourceImageDescription.FileTypeID);

                            QUARORIO.Types.IWorkflow w = _wfPool.GetWorkflow(workflowId);
                            // When the pool returns null for the workflow ID, Nesting is set to an
                            // empty string.
                            string wfName = w != null ? w.Name : string.Empty;
                            item.Nesting = wfName;
                            item.Printer = exportedImage1.ColorProcess.StandardName;

                            Caching.Interfaces.ILayout layoutInfo = exportedImage1.Layout;
                            LengthUnit unit = _unitPool.GetLengthUnit(exportedImage1.Layout.UnitID);
                            double lenHeight = layoutInfo.Height;
                            double lenWidth = layoutInfo.Width;
                            // Width and height are converted only when the layout unit differs
                            // from the system default, and the unit is then switched to the
                            // default so the printed sign matches the converted numbers.
                            if (_sysDefaults.DefaultUnit != unit)
                            {
                                lenHeight = _unitPool.ConvertLength(unit, _sysDefaults.DefaultUnit, layoutInfo.Height);
                                lenWidth = _unitPool.ConvertLength(unit, _sysDefaults.DefaultUnit, layoutInfo.Width);
                                unit = _sysDefaults.DefaultUnit;
                            }

                            // Two decimal places with a space before the unit sign; 210.5 gives
                            // "210.50" followed by a space and the sign.
                            item.Height = FormatLength(lenHeight, 2,
                                _unitPool.GetLengthUnitID(unit), " ");

                            item.Width = FormatLength(lenWidth, 2,
                                _unitPool.GetLengthUnitID(unit), " ");
                        }

                        item.JobId = cacheItem.SerialNumber;
                    }
                }
                if (raiseEvents)
                {
                    OnJobGridViewJobUpdated(this, new JobGridViewEventArgs(prioritySortingCriteriaChanged));
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// truncates the image name based on _maxImageNameLenght
        /// </summary>
        /// <param name="imageName"></param>
        /// <returns></returns>
        private string GetImageNameTruncated(string imageName)
        {
            // Names of 128 characters or fewer pass unchanged; longer ones are cut at index 125
            // and get the three-character suffix, making exactly 128.
            if (imageName.Length > _maxImageNameLenght)
            {
                imageName = imageName.Remove(_maxImageNameLenght - _maxImageNameSuffix.Length, imageName.Length - (_maxImageNameLenght - _maxImageNameSuffix.Length));
                imageName += _maxImageNameSuffix;
            }
            return imageName;
        }

        /// <summary>
        /// Formats the length and adds to it the unit 
        /// </summary>
        /// <param name="length"></param>
        /// <param name="places"></param>
        /// <param name="unit"></param>
        /// <param name="unitSeparator"></param>
        /// <returns></returns>
        private string FormatLength(double length, int places, Guid unit, string unitSeparator)
        {
            // Is used for the width and height of the items		
            if (length <= 0)
            {
                // Zero and negative lengths are shown as "---" with no unit.
                return "---";
            }

            // The integer part comes from a cast, which truncates, and the fraction is scaled by
            // 10 to the power of places and truncated too, so digits are cut rather than rounded:
            // 12.999 with 2 places gives "12.99".
            int i = (int)length;
            string t = i.ToString();

            if (places > 0)
            {
                // The separator follows the current culture, while the digits come from
                // int.ToString.
                t += System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                double d = length - i;
                d *= Math.Pow(10, places);
                i = (int)d;
                string n = i.ToString();
                int l = n.Length;
                // Leading zeros are padded to keep the fraction's place value: 7.0625 scales to
                // 6.25, truncates to 6 and becomes "06", giving "7.06".
                if (l < places)
                {
                    for (int k = l; k < places; k++)
                    {
                        t += "0";
                    }
                }
                t += n;
            }
            // An unknown unit yields an empty sign, and then neither the separator nor a sign is
            // appended.
            string s = GetUnitLength(unit);
            if (s != String.Empty)
            {
                if (unitSeparator != null)
                {
                    t += unitSeparator;
                }

                t += s;
            }

            return t;
        }

        /// <summary>
        /// Gets the lenght of the unit in a string
        /// </summary>
        /// <param name="unitID"></param>
        /// <returns></returns>
        private string GetUnitLength(Guid unitID)
        {
            // When the table was never loaded or the ID is empty or unknown, the result is empty
            // and FormatLength prints the bare number.
            if (this._units == null ||
                unitID == Guid.Empty)
            {
                return String.Empty;
            }

            if (!this._units.ContainsKey(unitID))
            {
                return String.Empty;
            }

            return this._units[unitID];
        }

        /// <summary>
        /// Gets the name of the type from the id 
        /// </summary>
        /// <param name="typeID"></param>
        /// <returns></returns>
        public string GetTypeName(Guid typeID)
        {
            // Every failed lookup maps to the literal "unknown", which UpdateFrame shows as the
            // job type.
            if (this._types == null ||
                typeID == Guid.Empty)
            {
                return "unknown";
            }

            if (!this._types.ContainsKey(typeID))
            {
                return "unknown";
            }

            return this._types[typeID];
        }

        /// <summary>
        /// Checks if the units are added 
        /// </summary>
        private void CheckUnits()
        {
            // Loads once per instance; a missing database or a failed GetUnits call leaves _units
            // null, after which GetUnitLength gives an empty sign for every unit.
            if (this._units != null)
            {
                return;
            }

            if (this._sysDB == null)
            {
                return;
            }

            // Get the units
            string unitsXml = string.Empty;
            if (_sysDB.DBCommon.GetUnits(ref unitsXml) == false)
            {
                return;
            }

            this._units = new Dictionary<Guid, string>(2);

            XmlDocument doc = new XmlDocument();
            // Each child of the document element is one unit; its ID and LengthSign child elements
            // are read by XPath.
            doc.LoadXml(unitsXml);

            XmlNode docEl = doc.DocumentElement;

            XmlNode oNode = docEl.FirstChild;

            Guid id = Guid.Empty;
            string lengthSign = string.Empty;

            XmlNode outNode = null;
            while (oNode != null)
            {
                outNode = XmlTool.SelectSingleNode(oNode, "child::ID");
                if (outNode != null)
                {
                    if (!string.IsNullOrEmpty(outNode.InnerText))
                        id = new Guid(outNode.InnerText);
                }

                outNode = XmlTool.SelectSingleNode(oNode, "child::LengthSign");
                if (outNode != null)
                {
                    if (!string.IsNullOrEmpty(outNode.InnerText))
                        lengthSign = outNode.InnerText;
                }

                // A node missing either value is skipped.
                if (id != Guid.Empty && lengthSign != String.Empty)
                    this._units.Add(id, lengthSign);

                // Both values are reset for each node, so one node's ID or sign cannot pair with
                // the next node's.
                id = Guid.Empty;
                lengthSign = string.Empty;

                oNode = oNode.NextSibling;
            }
        }

        /// <summary>
        /// Checks if the types are loaded already
        /// </summary>
        private void CheckTypes()
        {
            // Same one-time load as CheckUnits; if DBGUI is null or GetAllTypes fails, _types
            // stays null and GetTypeName answers "unknown" for every ID, including the combination
            // ID.
            if (this._types != null)
            {
                return;
            }

            if (_sysDB.DBGUI == null)
            {
                return;
            }

            string typesXml = string.Empty;

            if (this._sysDB.DBCommon.GetAllTypes(ref typesXml) == false)
            {
                return;
            }

            this._types = new Dictionary<Guid, string>(10);

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(typesXml);

            XmlNode docEl = doc.DocumentElement;

            XmlNode oNode = docEl.FirstChild;

            Guid id = Guid.Empty;
            string name = string.Empty;
            XmlNode outNode = null;
            while (oNode != null)
            {
                outNode = XmlTool.SelectSingleNode(oNode, "child::ID");
                if (outNode != null)
                {
                    if (!string.IsNullOrEmpty(outNode.InnerText))
                        id = new Guid(outNode.InnerText);
                }

                outNode = XmlTool.SelectSingleNode(oNode, "child::Name");
                if (outNode != null)
                {
                    if (!string.IsNullOrEmpty(outNode.InnerText))
                        name = outNode.InnerText;
                }

                // Entries need both an ID and a name; a repeated ID keeps its first name.
                if (id != Guid.Empty && name != string.Empty && !this._types.ContainsKey(id))
                    this._types.Add(id, name);

                id = Guid.Empty;
                name = string.Empty;

                oNode = oNode.NextSibling;
            }
            // The combination entry is appended after the database types.
            this._types.Add(this._combinationID, QUARORIO.Localized.Resources.Properties.Resources.MainCache_Combination);
        }

        /// <summary>
        /// Update all the frames in the job based on the cache event
        /// </summary>
        /// <param name="cacheItem"></param>
        /// <param name="raiseEvents"></param>
        /// <param name="prioritySortingCriteriaChanged"></param>
        private void UpdateFrame(Cache.Interface.ICacheItem cacheItem, bool raiseEvents, out bool prioritySortingCriteriaChanged)
        {
            prioritySortingCriteriaChanged = false;
            if (_removedFromCache)
            {
                return;
            }
            try
            {
                for (int i = 0; i < JobItems.Count; i++)
                {
                    // Only cache items that expose list properties are copied; others leave the
                    // rows unchanged, but the update event is still raised when requested.
                    Caching.JobListView.IListProperties cacheProperties = cacheItem as Caching.JobListView.IListProperties;
                    JobGridViewJobItem item = JobItems[i] as JobGridViewJobItem;
                    if (JobItems[i].ItemID == cacheItem.ID && cacheProperties != null && item != null)
                    {
                        // Same column mapping as the header in UpdateJob, applied to the row whose
                        // ID equals the cache item ID; a Created value that DateTime.Parse rejects
                        // ends the call in the catch without raising the event.
                        item.Created = DateTime.Parse(cacheProperties.GetColumnValue("Created"));
                        item.JobName = cacheProperties.GetColumnValue("JobName");
                        item.JobId = cacheProperties.GetColumnValue("JobID");
                        item.JobType = cacheProperties.GetColumnValue("JobType");
                        item.Nesting = cacheProperties.GetColumnValue("Nesting");
                        item.Printer = cacheProperties.GetColumnValue("Printer");
                        item.Width = cacheProperties.GetColumnValue("Width");
                        item.Height = cacheProperties.GetColumnValue("Height");

                        int value = 0;
                        int copies = 0;
                        bool ok = int.TryParse(cacheProperties.GetColumnValue("Priority"), out value);
                        if (ok)
                        {
                            // Same priority-change rule as in UpdateJob: flagged when the parsed
                            // value differs or none was stored.
                            if ((item.Priority != value) || item.Priority == null)
                            {
                                prioritySortingCriteriaChanged = true;
                            }
                            item.Priority = ((int?)value);
                        }

                        ok = int.TryParse(cacheProperties.GetColumnValue("Copies"), out copies);
                        if (ok)
                        {
                            item.Copies = ((int?)copies);
                        }
                    }
                }
                if (raiseEvents)
                {
                    OnJobGridViewJobUpdated(this, new JobGridViewEventArgs(prioritySortingCriteriaChanged));
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Invokes subscribers only when there are any, so raising with no listener does nothing.
        /// </summary>
        private void OnJobGridViewJobUpdated(object sender, JobGridViewEventArgs e)
        {
            if (JobGridViewJobUpdated != null)
            {
                JobGridViewJobUpdated(sender, e);
            }
        }
        private void OnJobDrifViewJobSubitemsCountChanged(object sender, EventArgs e)
        {
            if (JobGridViewJobSubitemsCountChanged != null)
            {
                JobGridViewJobSubitemsCountChanged(sender, e);
            }
        }
        private void OnJobGridViewJobStatusChanged(object sender, EventArgs e)
        {
            if (JobGridViewJobStatusChanged != null)
            {
                JobGridViewJobStatusChanged(sender, e);
            }
        }
    }
}
