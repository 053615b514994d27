/*
 * Single job handle combining cached job, list view, control, disposal and update interfaces, plus
 * an update from a new frame ID list.
 */
using System;
using System.Collections.Generic;

using QUARORIO.Cache.Interface;
using QUARORIO.Caching.JobListView;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CacheStructure.Job
{
    public interface ICachedJobControl : ICachedJob, IListHeader, IListProperties, ICacheItemControl, IDisposable, IUpdateableCacheItem<UpdateJobProgressItem>, IUpdateableCacheItem<UpdateItem>
    {
        void UpdateAndEvaluateFrameIdList(List<Guid> newFrameList);
    }
}
