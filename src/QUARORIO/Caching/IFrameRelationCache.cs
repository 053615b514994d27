using System;
using System.Collections.Generic;

namespace QUARORIO.Caching
{
    /// <summary>
    /// Provide job &lt;-&gt; frame relations
    /// </summary>
    public interface IFrameRelationCache
    {
        /// <summary>
        /// Maps all frames sorted by jobs
        /// </summary>
        Dictionary<Guid, List<Guid>> GetFramesByJobs();
    }
}
