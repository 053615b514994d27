/*
 * Keeps a set of jobs, each owning an ordered list of items, and turns them into a flat, doubly
 * linked sequence of displayed rows for a grid. Adding, removing, collapsing and expanding all end
 * in a call to ReLinkJobList, as does a successful Sort. ReLinkJobList rebuilds the
 * PrevItem/NextItem links, the row count, the last-item flags and the alternating job shading, and
 * it clears the row lookup cache. GetItemByIndex and GetIndexForItem translate between row numbers
 * and items, and the selection methods set Selected flags on jobs and items. Most members guard
 * shared state by locking the job dictionary itself. Because C# locks are reentrant on the same
 * thread, members that call each other while holding the lock do not deadlock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BasicTools.Logging;

namespace QUARORIO.ColorProof.JobGridView
{
    internal class JobList
    {
        /// <summary>
        /// Jobs keyed by their ID. The enumeration order of this dictionary is the display order
        /// used by ReLinkJobList and by the row scans, and the dictionary also serves as the lock
        /// object.
        /// </summary>
        private Dictionary<Guid, IJob> _jobs;
        /// <summary>
        /// Cache for GetItemByIndex: the item last returned and its row index, so a neighbouring
        /// row can be reached with one link step. An index of -1 means no cached row, and
        /// ReLinkJobList resets both because the links change.
        /// </summary>
        private IJobItem _previousAskedItem;
        /// <summary>
        /// Number of displayed rows, computed by ReLinkJobList: every item of an expanded job, but
        /// only the header items of a collapsed job.
        /// </summary>
        private int _itemCount;
        private int _previousAskedIndex = -1;

        public JobList()
        {
            _jobs = new Dictionary<Guid, IJob>();
        }

        /// <summary>
        /// A value set here is replaced on the next relink, which recounts from zero.
        /// </summary>
        public int ItemCount
        {
            get { return _itemCount; }
            set { _itemCount = value; }
        }

        /// <summary>
        /// Recomputed on every read by scanning all jobs under the lock.
        /// </summary>
        public int SelectedJobsCount
        {
            get { return GetSelectedJobsCount(); }
        }

        /// <summary>
        /// Throws on null. A duplicate ID makes Dictionary.Add throw ArgumentException before any
        /// relink. Otherwise it returns the displayed row count after relinking.
        /// </summary>
        public int AddNewJob(IJob job)
        {
            if (job == null)
            {
                throw new NullReferenceException();
            }

            lock (_jobs)
            {
                _jobs.Add(job.ID, job);
                ReLinkJobList();
            }

            return _itemCount;
        }

        /// <summary>
        /// Merges only the jobs whose IDs are not yet present and silently skips duplicates, then
        /// relinks once. The relink takes the lock itself, after the merge lock has been released.
        /// </summary>
        public int AddJobRange(Dictionary<Guid, IJob> jobs)
        {
            if (jobs == null)
            {
                throw new NullReferenceException();
            }

            lock (_jobs)
            {
                foreach (var pair in jobs)
                {
                    if (!_jobs.ContainsKey(pair.Key))
                        _jobs.Add(pair.Key, pair.Value);
                }
            }

            ReLinkJobList();
            return _itemCount;
        }

        /// <summary>
        /// Adds the job to the current selection and leaves other jobs untouched. The job is
        /// flagged, its header items are selected and all its other items are deselected, so a
        /// selected job shows as a selected header row. An unknown ID changes nothing.
        /// </summary>
        public void AddJobToSelection(Guid jobId)
        {
            lock (_jobs)
            {
                foreach (var pair in _jobs)
                {
                    if (pair.Key == jobId)
                    {
                        pair.Value.Selected = true;

                        for (int i = 0; i < pair.Value.JobItems.Count; i++)
                        {
                            if (pair.Value.JobItems[i].ItemType != JobItemType.Header)
                            {
                                pair.Value.JobItems[i].Selected = false;
                            }
                            else
                            {
                                pair.Value.JobItems[i].Selected = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the job's own flag and the flag of every one of its items. An unknown ID is a
        /// no-op.
        /// </summary>
        public void RemoveSingleJobFromSelection(Guid jobId)
        {
            lock (_jobs)
            {
                if (_jobs.ContainsKey(jobId))
                {
                    _jobs[jobId].Selected = false;
                }

                foreach (var pair in _jobs)
                {
                    if(pair.Key == jobId)
                    {
                        for (int i = 0; i < pair.Value.JobItems.Count; i++)
                        {
                            pair.Value.JobItems[i].Selected = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives the job the same marking as AddJobToSelection, but only after every job and item
        /// has been cleared, so this job alone remains selected. An unknown ID leaves nothing
        /// selected.
        /// </summary>
        public void SelectSingleJob(Guid jobId)
        {
            DeselectAllJobs();
            lock (_jobs)
            {
                foreach (var pair in _jobs)
                {
                    if (pair.Key == jobId)
                    {
                        pair.Value.Selected = true;
                        for (int i = 0; i < pair.Value.JobItems.Count; i++)
                        {
                            if (pair.Value.JobItems[i].ItemType != JobItemType.Header)
                            {
                                pair.Value.JobItems[i].Selected = false;
                            }
                            else
                            {
                                pair.Value.JobItems[i].Selected = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears Selected on every job and on every item of every job.
        /// </summary>
        public void DeselectAllJobs()
        {
            lock (_jobs)
            {
                foreach (var pair in _jobs)
                {
                    pair.Value.Selected = false;

                    for (int i = 0; i < pair.Value.JobItems.Count; i++)
                    {
                        pair.Value.JobItems[i].Selected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Flags every job and selects only its header items, which is the same per-job state that
        /// SelectSingleJob produces.
        /// </summary>
        public void SelectAllJobs()
        {
            DeselectAllJobs();
            lock (_jobs)
            {
                foreach (var pair in _jobs)
                {
                    pair.Value.Selected = true;
                    for (int i = 0; i < pair.Value.JobItems.Count; i++)
                    {
                        if (pair.Value.JobItems[i].ItemType == JobItemType.Header)
                            pair.Value.JobItems[i].Selected = true;
                        else
                            pair.Value.JobItems[i].Selected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the links and last-item flags of each item before the jobs are dropped, so items
        /// still referenced elsewhere do not point into the old sequence. The relink then resets
        /// the row count to zero and clears the cache.
        /// </summary>
        public void DeleteAllJobs()
        {
            lock (_jobs)
            {
                foreach (var jobID in _jobs.Keys)
                {
                    for (int itemIndex = 0; itemIndex < _jobs[jobID].JobItems.Count; itemIndex++)
                    {
                        _jobs[jobID].JobItems[itemIndex].PrevItem = null;
                        _jobs[jobID].JobItems[itemIndex].NextItem = null;
                        _jobs[jobID].JobItems[itemIndex].IsLastDisplayedItem = false;
                    }
                }

                _jobs.Clear();
                ReLinkJobList();
            }
        }

        /// <summary>
        /// IDs that are not present are skipped. The items of each removed job are unlinked as in
        /// DeleteAllJobs, and one relink covers the whole batch.
        /// </summary>
        public void DeleteJob(List<Guid> ids)
        {
            lock (_jobs)
            {
                foreach (var jobID in ids)
                {
                    if (_jobs.ContainsKey(jobID))
                    {
                        for (int itemIndex = 0; itemIndex < _jobs[jobID].JobItems.Count; itemIndex++)
                        {
                            _jobs[jobID].JobItems[itemIndex].PrevItem = null;
                            _jobs[jobID].JobItems[itemIndex].NextItem = null;
                            _jobs[jobID].JobItems[itemIndex].IsLastDisplayedItem = false;
                        }

                        _jobs.Remove(jobID);
                    }
                }
                ReLinkJobList();
            }
        }

        /// <summary>
        /// Removes the first item, searching all jobs in order, whose ItemID equals frameID, and
        /// returns whether one was found. If that item carried the last-displayed flag, the flag
        /// moves to the item before it. The relink runs even when nothing matched.
        /// </summary>
        public bool DeleteFrame(Guid frameID)
        {
            bool ok = false;

            lock (_jobs)
            {
                foreach (KeyValuePair<Guid, IJob> pair in _jobs)
                {
                    for (int j = 0; j < pair.Value.JobItems.Count; j++)
                    {
                        if (pair.Value.JobItems[j].ItemID.Equals(frameID))
                        {
                            if (pair.Value.JobItems[j].IsLastDisplayedItem)
                            {
                                pair.Value.JobItems[j - 1].IsLastDisplayedItem = true;
                            }
                            pair.Value.JobItems.Remove(pair.Value.JobItems[j]);
                            ok = true;
                            // This break stops the item loop, and the check below then stops the
                            // job loop, so at most one item is removed.
                            break;
                        }
                    }

                    if (ok)
                        break;
                }
                ReLinkJobList();
            }

            return ok;
        }

        /// <summary>
        /// Clears Collapsed on every job, then relinks so that every item becomes a row.
        /// </summary>
        public void ExpandAll()
        {
            lock (_jobs)
            {
                foreach (var pair in _jobs)
                {
                    pair.Value.Collapsed = false;
                }
                ReLinkJobList();
            }
        }

        /// <summary>
        /// Sets Collapsed on every job, so after relinking only header items are rows.
        /// </summary>
        public void CollapseAll()
        {
            lock (_jobs)
            {
                foreach (var pair in _jobs)
                {
                    pair.Value.Collapsed = true;
                }
                ReLinkJobList();
            }
        }

        /// <summary>
        /// Each ID must be present. The dictionary indexer throws KeyNotFoundException for an
        /// unknown ID, which leaves the earlier jobs already changed and skips the relink.
        /// </summary>
        public void ColapseJobs(List < Guid > jobsID) 
        {
            lock (_jobs)
            {
                for (int i = 0; i < jobsID.Count; i++)
                {
                    _jobs[jobsID[i]].Collapsed = true;
                }
                ReLinkJobList();
            }
        }

        /// <summary>
        /// Same ID rule as ColapseJobs, with Collapsed cleared instead of set.
        /// </summary>
        public void ExpandJobs(List<Guid> jobsID)
        {
            lock (_jobs)
            {
                for (int i = 0; i < jobsID.Count; i++)
                {
                    _jobs[jobsID[i]].Collapsed = false;
                }
                ReLinkJobList();
            }
        }

        /// <summary>
        /// Returns true whenever it returns normally; an unknown ID throws KeyNotFoundException
        /// instead.
        /// </summary>
        public bool CollapseJob(Guid jobID)
        {
            lock (_jobs)
            {
                _jobs[jobID].Collapsed = true;
                ReLinkJobList();
            }
            return true;
        }

        public bool ExpandJob(Guid jobID)
        {
            lock (_jobs)
            {
                _jobs[jobID].Collapsed = false;
                ReLinkJobList();
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the links and the row count from the current jobs and their item lists, which
        /// picks up items added to or removed from a job directly.
        /// </summary>
        public void UpdateAllJobs()
        {
            lock (_jobs)
            {
                ReLinkJobList();
            }
        }

        /// <summary>
        /// Returns null for an unknown ID instead of throwing.
        /// </summary>
        public IJob GetJob(Guid jobID)
        {
            IJob job = null;

            if (_jobs.ContainsKey(jobID))
            {
                job = _jobs[jobID];
            }

            return job;
        }

        /// <summary>
        /// Returns a new list, in dictionary order, that holds the same job references.
        /// </summary>
        public List<IJob> GetAllJobs()
        {
            List<IJob> jobs = new List<IJob>();

            lock (_jobs)
            {
                foreach (var pair in _jobs)
                {
                    jobs.Add(pair.Value);
                }
            }

            return jobs;
        }

        public bool JobAdded(Guid jobID)
        {
            lock (_jobs)
            {
                return _jobs.ContainsKey(jobID);
            }
        }

        /// <summary>
        /// Sorts the jobs with the given comparer and rebuilds the dictionary in that order by
        /// clearing it and re-adding the pairs, then relinks so the rows follow the new order.
        /// OrderBy is a stable sort, so jobs that the comparer ranks as equal keep their previous
        /// relative order.
        /// </summary>
        public void Sort(IJobComparer<KeyValuePair<Guid, IJob>> comparer)
        {
            List<KeyValuePair<Guid, IJob>> jobsCopy = new List<KeyValuePair<Guid, IJob>>();
           
            lock (_jobs)
            {
                try
                {
                    foreach (KeyValuePair<Guid, IJob> pair in _jobs)
                    {
                        jobsCopy.Add(pair);
                    }

                    // The key selector passes each pair through unchanged for the comparer. ToList
                    // forces the sort here, so a comparer exception surfaces before Clear and
                    // leaves the dictionary as it was.
                    jobsCopy =
                        jobsCopy.OrderBy(x => new KeyValuePair<Guid, IJob>(x.Key, x.Value) , comparer).ToList();

                    _jobs.Clear();

                    for (int i = 0; i < jobsCopy.Count; i++)
                    {
                        _jobs.Add(jobsCopy[i].Key, jobsCopy[i].Value);
                    }

                    ReLinkJobList();
                }
                catch (Exception ex)
                {
                    // The exception is logged and not rethrown, so a failed sort keeps the
                    // previous order and skips the relink.
                    Logging.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Returns the item shown at row index, or null if there is none. When index equals the
        /// cached row or is one away from it, a single step along PrevItem or NextItem answers it.
        /// Otherwise, or when that step yields null, the rows are counted from the start.
        /// </summary>
        public IJobItem GetItemByIndex(int index)
        {
            IJobItem item = null;

            lock (_jobs)
            {
                if (_previousAskedIndex != -1 && _previousAskedItem != null)
                {
                    // Stepping moves the cache to the new row even when the link was null. A null
                    // result then falls through to the full scan below.
                    if (_previousAskedIndex - 1 == index)
                    {
                        item = _previousAskedItem.PrevItem;
                        _previousAskedItem = item;
                        _previousAskedIndex = index;
                    }
                    else if (_previousAskedIndex + 1 == index)
                    {
                        item = _previousAskedItem.NextItem;
                        _previousAskedItem = item;
                        _previousAskedIndex = index;
                    }
                    else if (_previousAskedIndex == index)
                    {
                        item = _previousAskedItem;
                    }
                }

                // The full scan also refreshes the cache when it finds the row.
                if (item == null)
                {
                    int ind = -1;
                    int j = 0;

                    foreach (var job in _jobs.Values)
                    {
                        foreach (var jobItem in job.JobItems)
                        {
                            // An item counts as a row when it has a forward link, or when it
                            // belongs to the last job, whose final displayed item has no NextItem.
                            // Unlinked items in earlier collapsed jobs are skipped. Example:
                            // collapsed A (H_A, S_A), then expanded B (H_B, S_B): H_A is row 0,
                            // S_A is skipped, H_B is row 1 and S_B is row 2.
                            if (jobItem.NextItem != null || _jobs.Count - 1 == j)
                            {
                                ind++;
                            }

                            if (ind == index)
                            {
                                _previousAskedIndex = ind;
                                _previousAskedItem = jobItem;
                                return jobItem;
                            }
                        }
                        j++;
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Selects the jobs of |count|+1 consecutive rows starting at firstIndex. A negative count
        /// walks forward along NextItem, and a positive one walks backward along PrevItem. Each
        /// visited row marks its parent job and that job's first item as selected, and existing
        /// selections are kept. Example: count -2 from row 1 visits rows 1, 2 and 3. Steps past
        /// either end yield null and do nothing.
        /// </summary>
        public void SelectJobRange(int count, int firstIndex)
        {
            lock (_jobs)
            {
                int tCount = Math.Abs(count);

                IJobItem item = GetItemByIndex(firstIndex);
                for (int i = 0; i <= tCount; i++)
                {
                    if (item != null)
                    {
                        item.ParentJob.Selected = true;
                        item.ParentJob.JobItems[0].Selected = true;

                        if (count < 0)
                        {
                            item = item.NextItem;
                        }
                        else
                        {
                            item = item.PrevItem;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// IDs of the jobs whose own Selected flag is set, in dictionary order.
        /// </summary>
        public List<Guid> GetSelectedJobs()
        {
            List<Guid> ids = new List<Guid>();

            lock (_jobs)
            {
                foreach (var pair in _jobs)
                {
                    if (pair.Value.Selected)
                    {
                        ids.Add(pair.Key);
                    }
                }
            }

            return ids;
        }

        /// <summary>
        /// Item IDs of the selected SubItem items from every job, whether or not that job is
        /// collapsed.
        /// </summary>
        public List<Guid> GetSelectedSubitems()
        {
            List<Guid> ids = new List<Guid>();

            lock (_jobs)
            {
                foreach(var pair in _jobs)
                {
                    foreach (IJobItem item in pair.Value.JobItems)
                    {
                        if (item.Selected && item.ItemType == JobItemType.SubItem)
                        {
                            ids.Add(item.ItemID);
                        }
                    }
                }
            }

            return ids;
        }

        /// <summary>
        /// Scans all pairs rather than looking up the key. Returns false for an unknown ID.
        /// </summary>
        public bool IsJobSelected(Guid jobId)
        {
            bool isSelected = false;

            lock (_jobs)
            {
                foreach (var pair in _jobs)
                {
                    if (pair.Key == jobId && pair.Value.Selected == true)
                    {
                        isSelected = true;
                    }
                }
            }

            return isSelected;
        }

        /// <summary>
        /// Takes the first key in dictionary order. On an empty dictionary the loop never runs and
        /// nothing is selected. SelectSingleJob re-enters the lock already held here.
        /// </summary>
        public void SelectFirstJobInList()
        {
            lock (_jobs)
            {
                Guid id = Guid.Empty;
                foreach (var pair in _jobs)
                {
                    id = pair.Key;
                    break;
                }

                if (id != Guid.Empty)
                {
                    SelectSingleJob(id);
                }
            }
        }

        /// <summary>
        /// Copies the pairs to a list to reach the last one in dictionary order. An empty
        /// dictionary selects nothing.
        /// </summary>
        public void SelectLastJobInList()
        {
            lock (_jobs)
            {
                var matchingJobs = new List<KeyValuePair<Guid, IJob>>(_jobs);

                if (matchingJobs.Count > 0)
                {
                    SelectSingleJob(matchingJobs[matchingJobs.Count - 1].Key);
                }
            }
        }

        /// <summary>
        /// Returns the display row of the item with itemId, counting the way ReLinkJobList builds
        /// rows. A collapsed job contributes one row, and any of its items maps to that row. An
        /// expanded job contributes one row per item. Example: collapsed A, then expanded B (H_B,
        /// S_B): any item of A gives 0, H_B gives 1 and S_B gives 2. An ID that is not found
        /// returns the total row count.
        /// </summary>
        public int GetIndexForItem(Guid itemId)
        {
            int index = 0;
            bool ok = false;

            lock (_jobs)
            {
                foreach (var pair in _jobs.Values)
                {
                    if (pair.Collapsed)
                    {
                        foreach (var item in pair.JobItems)
                        {
                            if (item.ItemID == itemId)
                            {
                                ok = true;
                                break;
                            }
                        }

                        if (!ok)
                            index++;
                    }
                    else
                    {
                        foreach (var item in pair.JobItems)
                        {
                            if (item.ItemID == itemId)
                            {
                                ok = true;
                                break;
                            }
                            index++;
                        }
                    }

                    if (ok)
                        break;
                }
            }
            return index;
        }

        /// <summary>
        /// Returns the row of the last row belonging to the item's job: the job's single row when
        /// it is collapsed, otherwise the row of its final item. Throws on a null item.
        /// </summary>
        public int GetIndexForLastVisibleSubItemOfItemsJob(IJobItem item)
        {
            if (item == null)
            {
                throw new NullReferenceException();
            }

            int xIndex = 0;

            if (item.ParentJob.Collapsed)
            {
                xIndex = GetIndexForItem(item.ParentJob.JobItems[0].ItemID);
            }
            else
            {
                xIndex = GetIndexForItem(item.ParentJob.JobItems[item.ParentJob.JobItems.Count - 1].ItemID);
            }

            return xIndex;
        }

        /// <summary>
        /// Returns the row of the job's first item; for a collapsed job this is its single row.
        /// Throws on a null item.
        /// </summary>
        public int GetIndexForHeaderOfItemsJob(IJobItem item)
        {
            if (item == null)
            {
                throw new NullReferenceException();
            }

            return GetIndexForItem(item.ParentJob.JobItems[0].ItemID);
        }

        /// <summary>
        /// Rebuilds the display sequence in two passes over a snapshot of the jobs. The first pass
        /// clears the links and last flags on every item, so items that stay unlinked keep no stale
        /// neighbours. The second pass links rows in order, and each linked item adds one to the
        /// count. Example: expanded A (H_A, S1, S2), then collapsed B (H_B, S3): the links run
        /// H_A–S1–S2–H_B, S3 stays unlinked, H_B has no NextItem and ItemCount is 4.
        /// </summary>
        private void ReLinkJobList()
        {
            lock (_jobs)
            {
                IJobItem prevItem = null;
                ItemCount = 0;

                // Cached row positions are no longer valid once the links are rebuilt.
                _previousAskedIndex = -1;
                _previousAskedItem = null;

                IJob[] jobCopy;

                jobCopy = new IJob[_jobs.Values.Count];
                _jobs.Values.CopyTo(jobCopy, 0);

                for (int i = 0; i < jobCopy.Length; i++)
                {
                    for (int j = 0; j < jobCopy[i].JobItems.Count; j++)
                    {
                        jobCopy[i].JobItems[j].PrevItem = null;
                        jobCopy[i].JobItems[j].NextItem = null;
                        jobCopy[i].JobItems[j].IsLastDisplayedItem = false;
                    }
                }

                int index = 0;
                for (int i = 0; i < jobCopy.Length; i++)
                {
                    // The 1-based position of the job, used below for alternate shading.
                    index++;
                    for (int j = 0; j < jobCopy[i].JobItems.Count; j++)
                    {
                        if (!jobCopy[i].Collapsed)
                        {
                            jobCopy[i].JobItems[j].PrevItem = prevItem;
                            prevItem = jobCopy[i].JobItems[j];

                            if (j < jobCopy[i].JobItems.Count - 1)
                            {
                                jobCopy[i].JobItems[j].NextItem = jobCopy[i].JobItems[j + 1];
                            }
                            else if (i < _jobs.Count - 1)
                            {
                                jobCopy[i].JobItems[j].NextItem = jobCopy[i + 1].JobItems[0];
                            }

                            jobCopy[i].JobItems[j].IsLastDisplayedItem = false;
                            _itemCount++;
                        }
                        else if (jobCopy[i].JobItems[j].ItemType == JobItemType.Header)
                        {
                            jobCopy[i].JobItems[j].PrevItem = prevItem;
                            prevItem = jobCopy[i].JobItems[j];

                            if (i + 1 < jobCopy.Length)
                            {
                                jobCopy[i].JobItems[j].NextItem = jobCopy[i + 1].JobItems[0];
                            }

                            _itemCount++;
                        }
                        // Marks the job's final item as last displayed whether or not the job is
                        // collapsed. The line runs once per item and gives the same result each
                        // time.
                        jobCopy[i].JobItems[jobCopy[i].JobItems.Count - 1].IsLastDisplayedItem = true;
                    }

                    // Jobs at even positions (2, 4, ...) get IsAlternate, so shading alternates
                    // job by job rather than row by row.
                    if (index % 2 == 0)
                    {
                        jobCopy[i].IsAlternate = true;
                    }
                    else
                    {
                        jobCopy[i].IsAlternate = false;
                    }
                }
            }
        }

        private int GetSelectedJobsCount()
        {
            int count = 0;
            lock (_jobs)
            {
                foreach (var pair in _jobs)
                {
                    if (pair.Value.Selected)
                    {
                        count++;
                    }
                }
            }
            return count;
        }
    }

    /// <summary>
    /// Event data carrying a job ID, an item ID and whether the item is selected; it has no
    /// behaviour of its own.
    /// </summary>
    public class JobSelectedEventArgs : EventArgs
    {
        private Guid _jobId;
        private Guid _itemId;
        private bool _isItemSelected;

        public Guid JobId
        {
            get { return _jobId; }
            set { _jobId = value; }
        }

        public Guid ItemId
        {
            get { return _itemId; }
            set { _itemId = value; }
        }

        public bool IsItemSelected
        {
            get { return _isItemSelected; }
            set { _isItemSelected = value; }
        }
    }
}
