/*
 * Builds a job and its frames from two caches. A job update replaces the wanted frame-ID list, and
 * comparing it with the previous list requests new frames and cancels dropped ones. Frame updates
 * are kept only when their ID is on the current wanted list. After each update, if at least as
 * many frames have arrived as are wanted, OnJobReady receives the root job, a copy of the
 * collected frames and the constructor args. Calling GetCompleteJobTreeFromCache again cancels all
 * earlier requests and clears collected state before asking for the new job.
 */
using BasicTools.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using QUARORIO.Cache.Interface;
using QUARORIO.CacheStructure.Frame;
using QUARORIO.CacheStructure.Job;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Types;

namespace QUARORIO.CP.CacheTools
{
    public class JobFromCache : ICacheClient<ICachedJob>,
                                ICacheClient<ICachedFrame>
    {
        public event EventHandler<JobChangedEventArgs> JobChanged;
        public event EventHandler<FrameChangedEventArgs> FrameChanged;
        public event EventHandler<FramesRemovedFromJobEventArgs> FramesRemovedFromJob;
        public event JobReady OnJobReady;

        private readonly ICacheManager<ICachedJob> _jobsCache;
        private readonly ICacheManager<ICachedFrame> _frameCache;
        private object _args;
        private Guid _jobID;
        private bool _allowEmptyJobs;
        private IJob _rootJob;
        private List<Guid> _wantedFramesSorted;
        private readonly Dictionary<Guid, IFrame> _returnedFrames = new Dictionary<Guid, IFrame>();
        /// <summary>
        /// Held while the wanted list is being replaced or cancelled;
        /// VerifyComplettnessAndFireEvent only tries it with a zero timeout, so while another
        /// thread holds it, readiness is skipped rather than awaited.
        /// </summary>
        private readonly object _wantedFrameSync = new object();
        /// <summary>
        /// Stands in for a null old or new list so the merge in AnticipateFrameList can always
        /// create both enumerators.
        /// </summary>
        private readonly static List<Guid> s_emptyList = new List<Guid>();

        public JobFromCache(ICacheManager<ICachedJob> jobsCache, ICacheManager<ICachedFrame> frameCache, object args)
        {
            if (jobsCache == null || frameCache == null)
                throw new ArgumentNullException();

            _jobsCache = jobsCache;
            _frameCache = frameCache;
            _args = args;
        }
        
        public void GetCompleteJobTreeFromCache(Guid jobID)
        {
            GetCompleteJobTreeFromCache(jobID, false);
        }

        public void GetCompleteJobTreeFromCache(Guid jobID, bool allowEmptyJobs)
        {
            Guid old = _jobID;

            if (old != Guid.Empty)
            {
                _jobsCache.Cancel(old, this);
                lock (_wantedFrameSync)
                {
                    // Taking the list and nulling the field in one step means frame callbacks
                    // arriving during the cancel loop fail the wanted-list check and are ignored.
                    var list = Interlocked.Exchange(ref _wantedFramesSorted, null);
                    if (list != null)
                    {
                        foreach (var frameID in list)
                        {
                            _frameCache.Cancel(frameID, this);
                        }
                    }
                }
            }

            lock (_returnedFrames)
            {
                _returnedFrames.Clear();
            }

            _rootJob = null;
            _wantedFramesSorted = null;

            _jobID = jobID;

            // Passing Guid.Empty only resets: the previous requests are cancelled and state is
            // cleared, but nothing new is requested.
            if (jobID != Guid.Empty)
            {
                _allowEmptyJobs = allowEmptyJobs;
                _jobsCache.GetCacheItem(jobID, this, false);
            }
        }

        public Guid JobID
        {
            get
            {
                return _jobID;
            }
        }



        void ICacheClient<ICachedFrame>.OnCacheItemUpdate(ICachedFrame item)
        {
            var wf = _wantedFramesSorted;
            // BinarySearch is only correct if the list is sorted in Guid.CompareTo order, the same
            // order the merge in AnticipateFrameList relies on.
            if (wf != null && wf.BinarySearch(item.FrameID) >= 0)
            {
                if (FrameChanged != null)
                    FrameChanged(this, new FrameChangedEventArgs(item));

                lock (_returnedFrames)
                {
                    // The indexer overwrites, so repeated updates of one frame replace its entry
                    // instead of raising the count used for readiness.
                    _returnedFrames[item.FrameID] = item.Frame;
                }

                VerifyComplettnessAndFireEvent();
            }
        }

        void ICacheClient<ICachedJob>.OnCacheItemUpdate(ICachedJob item)
        {
            if (JobChanged != null)
                JobChanged(this, new JobChangedEventArgs(item));

            _rootJob = item.Job;

            List<Guid> removedFrames;
            // Must run before the readiness check so the count is compared against the new wanted
            // list, not the old one.
            AnticipateFrameList(item.FrameIDsSorted, out removedFrames);

            if (removedFrames != null && FramesRemovedFromJob != null)
            {
                FramesRemovedFromJob(this, new FramesRemovedFromJobEventArgs(item.JobID, removedFrames));
            }

            VerifyComplettnessAndFireEvent();
        }

        private void VerifyComplettnessAndFireEvent()
        {
            //do not fire processed event until finished with changing the frame list
            if (Monitor.TryEnter(_wantedFrameSync, 0))
            {
                try
                {
                    bool emptyList = false;

                    var list = _wantedFramesSorted;
                    // With no wanted list, readiness is only possible when empty jobs are allowed;
                    // otherwise the event waits for a job update.
                    if (list != null || _allowEmptyJobs)
                    {
                        lock (_returnedFrames)
                        {
                            // Example: 3 wanted IDs and 2 returned frames gives 2 >= 3, false; the
                            // third frame makes it true. A null list with empty jobs allowed gives
                            // 0 >= 0, so the event fires with no frames.
                            emptyList = _returnedFrames.Count >= (list?.Count ?? 0);
                        }
                    }
                    if (emptyList)
                    {
                        //fire
                        List<IFrame> readonlyFrameList = null;
                        
                        lock (_returnedFrames)
                        {
                            // A copy is handed out so handlers never see later changes to the
                            // dictionary.
                            readonlyFrameList = _returnedFrames.Values.ToList();
                        }

                        if (OnJobReady != null)
                            OnJobReady(this, _rootJob, readonlyFrameList, _args);
                    }
                }
                finally
                {
                    Monitor.Exit(_wantedFrameSync);
                }
            }
        }

        private void AnticipateFrameList(List<Guid> newWantedFramesSorted, out List<Guid> removedFrames)
        {
            removedFrames = null;

            lock (_wantedFrameSync)
            {
                // Merges the old and new sorted lists in one pass. Example with A < B < C, old [A,
                // C], new [B, C]: A before B, so A is removed and cancelled; C after B, so B is
                // requested; C equals C, so both advance.
                var oldIter = (Interlocked.Exchange(ref _wantedFramesSorted, newWantedFramesSorted) ?? s_emptyList).GetEnumerator();
                var newIter = (newWantedFramesSorted ?? s_emptyList).GetEnumerator();

                bool oldValid = oldIter.MoveNext();
                bool newValid = newIter.MoveNext();

                while (oldValid || newValid)
                {
                    int compare;
                    if (!newValid)
                    {
                        // The new list is used up, so each remaining old ID counts as removed.
                        compare = -1;
                    }
                    else
                    {
                        if (!oldValid)
                        {
                            // The old list is used up, so each remaining new ID is requested.
                            compare = 1;
                        }
                        else
                        {
                            compare = oldIter.Current.CompareTo(newIter.Current);
                        }
                    }

                    //the same frame in both lists
                    if (compare == 0)
                    {
                        oldValid = oldIter.MoveNext();
                        newValid = newIter.MoveNext();
                        continue;
                    }
                    //only in old list, so remove
                    if (compare < 0)
                    {
                        if (removedFrames == null)
                            removedFrames = new List<Guid>();

                        removedFrames.Add(oldIter.Current);

                        _frameCache.Cancel(oldIter.Current, this);

                        lock (_returnedFrames)
                        {
                            // Dropping the stored frame keeps the returned count aligned with the
                            // smaller wanted list.
                            _returnedFrames.Remove(oldIter.Current);
                        }

                        oldValid = oldIter.MoveNext();
                        continue;
                    }
                    else
                    {
                        //only in new list, so request it
                        _frameCache.GetCacheItem(newIter.Current, this, false);
                        newValid = newIter.MoveNext();
                        continue;
                    }
                }
            }
        }

        public class JobChangedEventArgs : EventArgs
        {
            public readonly ICachedJob CachedJob;

            public JobChangedEventArgs(ICachedJob cachedJob)
            {
                CachedJob = cachedJob;
            }
        }

        public class FrameChangedEventArgs : EventArgs
        {
            public readonly ICachedFrame CachedFrame;

            public FrameChangedEventArgs(ICachedFrame cachedFrame)
            {
                CachedFrame = cachedFrame;
            }
        }

        public class FramesRemovedFromJobEventArgs : EventArgs
        {
            public readonly Guid JobID;
            public readonly List<Guid> FrameIDs;

            public FramesRemovedFromJobEventArgs(Guid jobID, List<Guid> frameIDs)
            {
                JobID = jobID;
                FrameIDs = frameIDs;
            }
        }

        /// <summary>
        /// Signature of OnJobReady; frames holds the frames collected so far, in no particular
        /// order, and args is the object given to the constructor.
        /// </summary>
        public delegate void JobReady(object sender, IJob job, List<IFrame> frames, object args);
    }
}
