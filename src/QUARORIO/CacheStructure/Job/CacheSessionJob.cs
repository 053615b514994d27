/*
 * Supplies cached jobs with their frame IDs during a cache cycle. The job-to-frames map is fetched
 * once in the constructor and cleared on Dispose. For each job, ProvideContextTo sorts that job's
 * list in place and passes it on, or passes null when the job has no entry.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Cache.Interface;
using QUARORIO.Caching;

namespace QUARORIO.CacheStructure.Job
{
    public class CacheSessionJob : ICacheCycleSession<ICachedJobControl>, IDisposable
    {
        private readonly Dictionary<Guid, List<Guid>> _framesByJobs;

        public CacheSessionJob(IFrameRelationCache frameRelationCache)
        {
            _framesByJobs = frameRelationCache.GetFramesByJobs();
        }

        void IDisposable.Dispose()
        {
            _framesByJobs.Clear();
            GC.SuppressFinalize(this);
        }

        void ICacheCycleSession<ICachedJobControl>.ProvideContextTo(ICachedJobControl cachedJob)
        {
            List<Guid> framesInJob = null;
            if (_framesByJobs.TryGetValue(((ICacheItemControl)cachedJob).ID, out framesInJob) && framesInJob != null)
            {
                // Sorting keeps the list in a stable order, because CachedJob compares the
                // previous and new lists element by element in sequence.
                framesInJob.Sort();
            }

            cachedJob.UpdateAndEvaluateFrameIdList(framesInJob);
        }
    }
}
