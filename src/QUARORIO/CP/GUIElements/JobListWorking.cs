/*
 * Hosts a job grid for either the job list or the history and keeps it in step with an
 * IListSource. InitView stores the source and runs a first ReloadJobs, which parses the source's
 * job-id XML and compares it with _shownJobIds. Vanished jobs are deleted; new ones are created,
 * wired to their update events and added. Update callbacks are passed to the UI thread through
 * InvokeOnGui. Grid selection changes are published to the selection pool as job and image items.
 * _shownJobIds and the grid always change together, in CreateJob and RemoveJobs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using QUARORIO.Cache.Interface;
using QUARORIO.CacheStructure.Frame;
using QUARORIO.CacheStructure.Job;
using QUARORIO.ColorProof.JobGridView;
using QUARORIO.CP.GUIElements.JobGridView;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Selection;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Main tab page with a job list: the job list tab and the history tab. The list shows the
    /// jobs its source delivers (/Jobs/Job/ID), each with its images from the job and image caches,
    /// follows the update events it is given and publishes the selected jobs and images.
    /// </summary>
    public class JobListWorking : GUIWorking
    {
        #region Fields
        /// <summary>
        /// Each matched element holds a child ID element whose text is the job Guid.
        /// </summary>
        private const string JOB_NODES_XPATH = "/Jobs/Job";
        private const string ID_NODE = "ID";

        private readonly ICPSystem _cpSystem;
        private readonly bool _isHistory;
        private readonly JobGridCtrl _jobGrid;
        private readonly ISelectionPublish<SelectionItem> _jobSelection;
        private readonly ISelectionPublish<SelectionItem> _imageSelection;
        /// <summary>
        /// Null until InitView, and ReloadJobs does nothing while it is null.
        /// </summary>
        private IListSource _listSource;
        /// <summary>
        /// Holds the ids of the jobs currently in the grid. It is used to find vanished jobs and to
        /// tell whether an update concerns a shown job.
        /// </summary>
        private readonly List<Guid> _shownJobIds = new List<Guid>();
        #endregion

        #region Properties
        /// <summary>
        /// The job cache the rows read their job data from.
        /// </summary>
        public ICacheManager<ICachedJob> HeaderItems { get; set; }

        /// <summary>
        /// The image cache the rows read their image data from.
        /// </summary>
        public ICacheManager<ICachedFrame> ListItems { get; set; }
        #endregion

        #region Construction
        /// <param name="isHistory">true for the history, false for the job list.</param>
        public JobListWorking(ICPSystem cpSystem, bool isHistory)
            : base()
        {
            _cpSystem = cpSystem;
            _isHistory = isHistory;

            _jobGrid = new JobGridCtrl();
            _jobGrid.Dock = DockStyle.Fill;
            _jobGrid.PersitanceID = isHistory ? "HistoryListView" : "JobListView";
            _jobGrid.StringResourceManager = Localized.Resources.Properties.Resources.ResourceManager;
            _jobGrid.JobSelectionChanged += JobGridJobSelectionChanged;
            Controls.Add(_jobGrid);

            // The selection type depends on the tab, so history selections stay apart from job
            // list selections.
            _jobSelection = _cpSystem.SystemPools.SelectionPool.Publish(isHistory ? SelectableType.HistoryJob : SelectableType.Job);
            _imageSelection = _cpSystem.SystemPools.SelectionPool.Publish(isHistory ? SelectableType.HistoryImage : SelectableType.Image);

            mToolBar = new JobToolbar(isHistory);
        }
        #endregion

        #region View
        /// <summary>
        /// Shows the jobs of the given source. HeaderItems and ListItems must be set before.
        /// </summary>
        public void InitView(IListSource listSource)
        {
            _listSource = listSource;
            _jobGrid.ListSource = listSource;
            // Columns are set up from a template item before any job is added.
            _jobGrid.InitializeColumns(new JobGridViewJobItem());
            ReloadJobs();
        }

        /// <summary>
        /// Expands (true) or collapses (false) every job of the list (Job.ExpandAll/CollapseAll).
        /// </summary>
        public void ExpandCollapseAllJobs(bool expand)
        {
            if (expand)
                _jobGrid.ExpandAllJobs();
            else
                _jobGrid.CollapseAllJobs();
        }

        /// <summary>
        /// Reads the job ids from the source and makes the list show exactly these jobs: new ones
        /// are added, vanished ones removed, the others stay with their state.
        /// </summary>
        private void ReloadJobs()
        {
            if (_listSource == null)
            {
                return;
            }

            string items = string.Empty;
            // The source builds the XML in its own sort order. A false result leaves the grid
            // unchanged.
            if (!_listSource.GetJobListViewMainItems(_listSource.Column4Sort, _listSource.AscendingSort, ref items))
            {
                return;
            }

            List<Guid> jobIds = ReadJobIds(items);

            List<Guid> removed = new List<Guid>();
            foreach (Guid shownId in GetShownJobIds())
            {
                if (!jobIds.Contains(shownId))
                {
                    removed.Add(shownId);
                }
            }
            // Removals are done before additions. Removals alone keep the current order and need
            // no sort.
            RemoveJobs(removed);

            Dictionary<Guid, IJob> added = new Dictionary<Guid, IJob>();
            foreach (Guid jobId in jobIds)
            {
                // An id listed twice in the XML is created only once, so ids A, B, A give two
                // jobs.
                if (!_jobGrid.JobAllreadyAdded(jobId) && !added.ContainsKey(jobId))
                {
                    added.Add(jobId, CreateJob(jobId));
                }
            }
            if (added.Count > 0)
            {
                _jobGrid.AddJobRange(added);
                _jobGrid.SortJobsList();
            }
        }

        private IEnumerable<Guid> GetShownJobIds()
        {
            // Returns a copy so callers can loop over it while RemoveJobs or CreateJob changes the
            // list.
            return new List<Guid>(_shownJobIds);
        }

        private static List<Guid> ReadJobIds(string items)
        {
            List<Guid> jobIds = new List<Guid>();
            if (string.IsNullOrEmpty(items))
            {
                return jobIds;
            }

            XmlDocument doc = new XmlDocument();
            // Without a resolver, LoadXml fetches no external references named in the text.
            doc.XmlResolver = null;
            doc.LoadXml(items);
            foreach (XmlNode job in doc.SelectNodes(JOB_NODES_XPATH))
            {
                XmlNode idNode = job.SelectSingleNode(ID_NODE);
                if (idNode != null)
                {
                    // Text that is not a Guid throws FormatException. It is traced when reached
                    // through OnUpdateJobList but propagates out of InitView.
                    jobIds.Add(new Guid(idNode.InnerText));
                }
            }
            return jobIds;
        }

        private IJob CreateJob(Guid jobId)
        {
            JobGridViewJob job = new JobGridViewJob();
            job.ID = jobId;
            job.HeaderItems = HeaderItems;
            job.ListItems = ListItems;
            job.JobGridViewJobUpdated += JobUpdated;
            job.JobGridViewJobSubitemsCountChanged += JobSubitemsCountChanged;
            job.JobGridViewJobStatusChanged += JobStatusChanged;
            // The handlers are wired before initialization, so any event raised during it already
            // reaches this list.
            job.InitailizeJob();
            // The id is recorded here, before AddJobRange hands the job to the grid.
            _shownJobIds.Add(jobId);
            return job;
        }

        private void RemoveJobs(List<Guid> jobIds)
        {
            if (jobIds.Count == 0)
            {
                return;
            }
            foreach (Guid jobId in jobIds)
            {
                _shownJobIds.Remove(jobId);
            }
            _jobGrid.DeleteJob(jobIds);
        }

        private void JobUpdated(object sender, JobGridViewEventArgs e)
        {
            IJob job = sender as IJob;
            if (job != null)
            {
                // Job events can arrive on cache threads, so the redraw is queued to the UI
                // thread.
                InvokeOnGui(delegate { _jobGrid.UpdateJob(job.ID); });
            }
        }

        private void JobSubitemsCountChanged(object sender, EventArgs e)
        {
            IJob job = sender as IJob;
            if (job != null)
            {
                InvokeOnGui(delegate { _jobGrid.UpdateJob(job.ID); });
            }
        }

        private void JobStatusChanged(object sender, EventArgs e)
        {
            IJob job = sender as IJob;
            if (job != null)
            {
                // A status change only redraws the job's state, not the whole row.
                InvokeOnGui(delegate { _jobGrid.UpdateJobState(job.ID); });
            }
        }
        #endregion

        #region Updates
        /// <summary>
        /// Update callback of the filter service: removed jobs leave the list, new jobs enter it,
        /// changed jobs are drawn again; a full refresh reads the source again.
        /// </summary>
        public void OnUpdateJobList(UpdateItem[] updateIDs, bool fullRefresh)
        {
            InvokeOnGui(delegate
            {
                try
                {
                    // A null id array is handled like a full refresh.
                    if (fullRefresh || updateIDs == null)
                    {
                        ReloadJobs();
                        return;
                    }

                    bool reload = false;
                    List<Guid> removed = new List<Guid>();
                    foreach (UpdateItem update in updateIDs)
                    {
                        if (update.IsActionDelete)
                        {
                            // Deletes for jobs not shown are ignored.
                            if (_shownJobIds.Contains(update.ID))
                            {
                                removed.Add(update.ID);
                            }
                        }
                        else if (update.IsActionInsert || !_shownJobIds.Contains(update.ID))
                        {
                            // New jobs or jobs not yet shown are not added one by one; a single
                            // ReloadJobs after the loop picks all of them up, so three inserts
                            // cause one reload.
                            reload = true;
                        }
                        else
                        {
                            _jobGrid.UpdateJob(update.ID);
                        }
                    }
                    // Removals happen before the reload, so the reload sees the reduced list.
                    RemoveJobs(removed);
                    if (reload)
                    {
                        ReloadJobs();
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, parse errors included, is only traced, so a bad update does
                    // not escape into the UI message loop.
                    Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "OnUpdateJobList", ex.Message));
                }
            });
        }

        /// <summary>
        /// The proof control evaluation of jobs changed: their state is read and drawn again.
        /// </summary>
        public void OnUpdateProofControlledJobs(UpdateItem[] updateIDs, bool fullRefresh)
        {
            InvokeOnGui(delegate
            {
                foreach (Guid jobId in GetShownJobIds())
                {
                    // With fullRefresh every shown job is refreshed. Otherwise only ids in
                    // updateIDs are refreshed, and a null array refreshes nothing.
                    if (!fullRefresh && !ContainsId(updateIDs, jobId))
                    {
                        continue;
                    }
                    // Jobs that are not JobGridViewJob are skipped.
                    JobGridViewJob job = _jobGrid.GetJob(jobId) as JobGridViewJob;
                    if (job != null)
                    {
                        job.UpdateProofControlAddOnStatus();
                        _jobGrid.UpdateJobState(jobId);
                    }
                }
            });
        }

        private static bool ContainsId(UpdateItem[] updateIDs, Guid id)
        {
            if (updateIDs == null)
            {
                return false;
            }
            foreach (UpdateItem update in updateIDs)
            {
                if (update.ID == id)
                {
                    return true;
                }
            }
            return false;
        }

        private void InvokeOnGui(MethodInvoker action)
        {
            // Once disposed, the control has no handle and BeginInvoke would throw, so the update
            // is dropped.
            if (IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                // BeginInvoke queues the action without waiting, so the calling thread is not
                // blocked.
                BeginInvoke(action);
                return;
            }
            // Already on the UI thread, the action runs at once.
            action();
        }
        #endregion

        #region Selection
        /// <summary>
        /// Publishes the selected jobs and images of the list.
        /// </summary>
        private void JobGridJobSelectionChanged(object sender, EventArgs e)
        {
            // Both the selected jobs and the selected images are republished on every selection
            // change.
            PublishSelection(_jobSelection, _jobGrid.SelectedJobs, _isHistory ? SelectableType.HistoryJob : SelectableType.Job);
            PublishSelection(_imageSelection, _jobGrid.SelectedSubitems, _isHistory ? SelectableType.HistoryImage : SelectableType.Image);
        }

        private static void PublishSelection(ISelectionPublish<SelectionItem> publish, List<Guid> ids, SelectableType type)
        {
            if (publish == null)
            {
                return;
            }
            if (ids == null || ids.Count == 0)
            {
                // An empty selection clears what was published.
                publish.DeselectAll();
                return;
            }

            List<SelectionItem> items = new List<SelectionItem>();
            foreach (Guid id in ids)
            {
                // Each id is tagged with this tab's type and with the job list as its source.
                items.Add(new SelectionItem(id, type, SelectionSource.FromJobList));
            }
            publish.SetSelection(items, true, true);
        }
        #endregion

        public override void CleanUp()
        {
            // Unhooking before the base cleanup stops the selection from being published
            // afterwards.
            _jobGrid.JobSelectionChanged -= JobGridJobSelectionChanged;
            base.CleanUp();
        }
    }
}
