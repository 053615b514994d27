/*
 * Keeps the set of job tiles for one printer's queue strip in step with job add and remove
 * requests, creating one observer per job and raising events so the view can add or drop the
 * matching tile. Init records its collaborators and loads the initial jobs from XML on a
 * thread-pool thread. Jobs this instance moves itself are held as locked, so echoed list updates
 * for them are ignored until RemoveJobsLock releases them. Per-job printer info changes are summed
 * into queue-wide totals and passed on to listeners and the printer reassign manager.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.XML;


namespace QUARORIO.ColorProof.JobListView.Queue
{
    public class JobQueueStripListObserver : IQueueStripList, IJobQueueItemGenerator
    {
        /// <summary>
        /// Action codes carried by UpdateItem; any other value is ignored by both update paths.
        /// </summary>
        private const uint ActionAddJobs = 1u;
        private const uint ActionRemoveJobs = 2u;

        private ICPSystem _cpSystem;
        private Guid      _printerId;

        private IListSource _listSource;
        private IQueueStripItemFactory _listFactory;

        /// <summary>
        /// Ids touched by this instance's own AddJobs or RemoveJobs, which OnJobListUpdate skips
        /// while _isJobsMovingJobsLocked is true.
        /// </summary>
        private List<Guid> _lockedJobsId = new List<Guid>();
        private List<Guid> _excludeJobs = new List<Guid>();
        /// <summary>
        /// Ids with a live observer; guarded by a lock because it is written from thread-pool loads
        /// as well as from callers.
        /// </summary>
        private List<Guid> _createdJobIds = new List<Guid>();
        private bool _fastAreaPreview;

        private int _jobsNumberAll;
        private int _jobsNumberWarning;
        private int _jobsNumberError;
        private double _jobsCoverageSquareMeter;
        private bool _isJobsMovingJobsLocked;  
      
        /// <summary>
        /// Last move made by this instance, used by ForceUpdate to undo it.
        /// </summary>
        private uint _lastAction;

        public IQuarorioResult Init(ICPSystem cpSystem, IListSource listSource, string jobListXml, IQueueStripItemFactory listFactory, bool fastAreaPreview, Guid printerId)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            _cpSystem = cpSystem;
            _printerId = printerId;

            _listSource = listSource;
            _listFactory = listFactory;
            _fastAreaPreview = fastAreaPreview;

                // Returns success at once; the jobs are created later on a pool thread, so tiles
                // may arrive after Init returns.
                System.Threading.ThreadPool.QueueUserWorkItem(LoadNotFinishedJobsDuringStartup, jobListXml);
            
            return result;
        }


        /// <summary>
        /// Remove lock
        /// </summary>
        public void RemoveJobsLock(bool value, ICollection<Guid> jobs)
        {
            foreach (Guid id in jobs)
                _excludeJobs.Add(id);

             _isJobsMovingJobsLocked = value;
            if (!value)
            {
                // The intersection must be taken before clearing, since clearing empties
                // _lockedJobsId.
                bool intersect = IsIntersect(_lockedJobsId, _excludeJobs);
                _lockedJobsId.Clear();
                ForceUpdate(intersect);
                _excludeJobs.Clear();
            }
        }

        /// <summary>
        /// With fromThisQueue true, emits the opposite of _lastAction for each excluded id;
        /// otherwise the list is empty and nothing happens.
        /// </summary>
        private void ForceUpdate(bool fromThisQueue)
        {
            List<UpdateItem> updateItems = new List<UpdateItem>();
            if (fromThisQueue)
            {
            foreach (Guid id in _excludeJobs)
            {
                if (_lastAction == ActionRemoveJobs)
                    updateItems.Add( new UpdateItem(id, ActionAddJobs));
                else
                    updateItems.Add(new UpdateItem(id, ActionRemoveJobs));
            }
            }

            UpdateItem[] updates = updateItems.ToArray();
            UpdateJobList(updates);
        }

        /// <summary>
        /// Removes the tiles at once and locks the ids so the echoed removal from the list source
        /// is not applied a second time.
        /// </summary>
        public void RemoveJobs(List<Guid> jobIds)
        {
            UpdateItem[] updates = new UpdateItem[jobIds.Count];

            for (int i = 0; i < jobIds.Count; i++)
            {
                updates[i] = new UpdateItem(jobIds[i], ActionRemoveJobs);
                _lockedJobsId.Add(jobIds[i]);
            }

            _isJobsMovingJobsLocked = true;
            _lastAction = ActionRemoveJobs;
            UpdateJobList(updates);
        }

        public void AddJobs(List<Guid> jobIds)
        {
            UpdateItem[] updates = new UpdateItem[jobIds.Count];

            for (int i = 0; i < jobIds.Count; i++)
            {
                updates[i] = new UpdateItem(jobIds[i], ActionAddJobs);
                _lockedJobsId.Add(jobIds[i]);
            }

            _isJobsMovingJobsLocked = true;
            _lastAction = ActionAddJobs;            
            UpdateJobList(updates);
        }

        /// <summary>
        /// Splits by action and runs all adds before all removes, so an id that is both added and
        /// removed ends without a tile.
        /// </summary>
        private void UpdateJobList(UpdateItem[] updateIDs)
        {
            if (updateIDs != null && updateIDs.Length > 0)
            {
                List<Guid> RemoveJobIDs = new List<Guid>();
                List<Guid> Add2JobIDs = new List<Guid>();

                foreach (UpdateItem currItem in updateIDs)
                {
                    if (currItem.Action == ActionAddJobs)
                        Add2JobIDs.Add(currItem.ID);
                    else if (currItem.Action == ActionRemoveJobs)
                        RemoveJobIDs.Add(currItem.ID);
                }

                foreach (Guid id in Add2JobIDs)
                    CreateNewJob(id);

                foreach (Guid id in RemoveJobIDs)
                    OnJobQueueItemRemovedEvent(id);
            }
        }

        public void OnJobListUpdate(UpdateItem[] updateIDs, bool fullRefresh)
        {           
            // Example: with tiles A and B, a full refresh raises removal for A and B, then queues
            // a reload that recreates tiles from the list source.
            if (fullRefresh)
            {
                // A full refresh ignores updateIDs and reloads through the list source, because
                // the state object is null there. Existing tiles are removed first.
                List<Guid> existingJobIds;
                // Works on a copy because OnJobQueueItemRemovedEvent removes from _createdJobIds
                // while the loop runs.
                lock (_createdJobIds)
                    existingJobIds = new List<Guid>(_createdJobIds);
                foreach (Guid id in existingJobIds)
                    OnJobQueueItemRemovedEvent(id);
                System.Threading.ThreadPool.QueueUserWorkItem(this.LoadNotFinishedJobsDuringStartup);
                return;
            }

            if (updateIDs != null && updateIDs.Length > 0)
            {
                List<Guid> RemoveJobIDs = new List<Guid>();
                List<Guid> Add2JobIDs = new List<Guid>();

                foreach (UpdateItem currItem in updateIDs)
                {
                    // An item is skipped only when its id is locked and the lock is active; after
                    // RemoveJobsLock(false) every item passes.
                    if (!_lockedJobsId.Contains(currItem.ID) || !_isJobsMovingJobsLocked)//check if unlock request was not came yet
                    {
                        if (currItem.Action == ActionAddJobs)
                            Add2JobIDs.Add(currItem.ID);
                        else if (currItem.Action == ActionRemoveJobs)
                            RemoveJobIDs.Add(currItem.ID);
                    }
                }              

                foreach (Guid id in Add2JobIDs)
                    CreateNewJob(id);

                foreach (Guid id in RemoveJobIDs)
                    OnJobQueueItemRemovedEvent(id);
            }
        }

        public event EventHandler<JobQueueItemRemovedEventArgs> JobQueueItemRemovedEvent;

        private bool IsIntersect(List<Guid> first, List<Guid> second)
        {
            foreach (Guid g in first)
            {
                if (second.Contains(g))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Drops the id from the tracked set before notifying, so handlers see the updated set.
        /// </summary>
        private void OnJobQueueItemRemovedEvent(Guid jobId)
        {
            lock (_createdJobIds)
                _createdJobIds.Remove(jobId);
            if (JobQueueItemRemovedEvent != null)
                JobQueueItemRemovedEvent(this, new JobQueueItemRemovedEventArgs(jobId));
        }

        /// <summary>
        /// The handler is attached before the observer is published, so info changes raised from
        /// then on reach the totals.
        /// </summary>
        private void CreateNewJob(Guid job2AddID)
        {
            QuarorioJobQueueItemObserver stripeItem = new QuarorioJobQueueItemObserver(_cpSystem, _listFactory, _fastAreaPreview, job2AddID);
            stripeItem.PrinterInfoChanged +=cachedJob_PrinterInfoChanged;
            lock (_createdJobIds)
                _createdJobIds.Add(job2AddID);

            OnNewQueueJobItemGenerated(stripeItem);
        }
  
        public event EventHandler<JobQueueItemGeneratedEventArgs> NewQueueJobItemGenerated;

        private void OnNewQueueJobItemGenerated(IJobQueueItemDataAccessor jobObserver)
        {
            if (NewQueueJobItemGenerated != null)
                NewQueueJobItemGenerated(this, new JobQueueItemGeneratedEventArgs(jobObserver));
        }

        #region Informations
        /// <summary>
        /// Deltas are summed, so totals stay correct only if each job reports its additions and
        /// removals as matching positive and negative deltas.
        /// </summary>
        private void cachedJob_PrinterInfoChanged(object sender, PrinterInfoChangedEventArgs e)
        {
            _jobsNumberAll += e.JobsNumberAllDelta;
            _jobsNumberError += e.JobsNumberErrorDelta;
            _jobsNumberWarning += e.JobsNumberWarningDelta;
            _jobsCoverageSquareMeter += e.JobsCoverageSquareMeterDelta;
                        
            RaiseJobUpdate();
        }

        public event EventHandler<QueueJobInfoEventArg> JobUpdate;

        private void RaiseJobUpdate()
        {
            // The manager is told the new coverage even when no JobUpdate handler is attached.
            _cpSystem.AutoJobReassignPrinterManager.HandlePrinterAreaChanged(_printerId, _jobsCoverageSquareMeter);
            // The delegate is copied so a handler removed on another thread between the check and
            // the call cannot cause a null call.
            var temp = JobUpdate;
            if (temp == null) return;
            temp(this, new QueueJobInfoEventArg(new QueuejobInfo(_jobsNumberAll, _jobsNumberWarning, _jobsNumberError, _jobsCoverageSquareMeter, _cpSystem.SystemDefaults.DefaultUnit)));
        }
        #endregion

        /// <summary>
        /// Null or empty state means the list is fetched from the list source, which is the path
        /// used by a full refresh.
        /// </summary>
        private void LoadNotFinishedJobsDuringStartup(object jobListObject)
        {
            try
            {
                String jobListXml = (String)jobListObject ?? String.Empty;

                if (String.IsNullOrEmpty(jobListXml))
                {
                    _listSource.GetJobListViewMainItems("State", true, ref jobListXml);
                }

                XmlDocument xmlDoc = new XmlDocument();
                // A null resolver stops the document from loading external entities or DTDs.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(jobListXml);

                using (XmlNodeList searchJobNodeList = xmlDoc.SelectNodes("/Jobs/Job"))
                {
                    if (searchJobNodeList != null && searchJobNodeList.Count > 0)
                    {
                        foreach (XmlNode job in searchJobNodeList)
                        {
                            // Each /Jobs/Job must have an ID child holding a Guid; a missing or
                            // malformed one throws and ends the load, leaving tiles made so far in
                            // place.
                            Guid jobId = new Guid(XmlTool.SelectSingleNode(job, "ID").InnerText);

                            CreateNewJob(jobId);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
