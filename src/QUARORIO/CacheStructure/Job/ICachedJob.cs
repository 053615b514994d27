using System;
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobListView;

namespace QUARORIO.CacheStructure.Job
{
    /// <summary>
    /// Acts as both list header and list properties; FrameIDsSorted holds frame IDs, not frame
    /// objects.
    /// </summary>
    public interface ICachedJob: IListHeader, IListProperties
    {
        /// <summary>
        /// Job id of the job
        /// </summary>
        Guid JobID { get; }

        /// <summary>
        /// the cached job part of the ICachedJob
        /// </summary>
        IJob Job { get; }

        /// <summary>
        /// Flat list of frames of the current job
        /// </summary>
        List<Guid> FrameIDsSorted { get; }
    }
}
