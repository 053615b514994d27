using System;

using QUARORIO.Cache.Interface;
using QUARORIO.Caching.JobListView;

namespace QUARORIO.CacheStructure.Frame
{
    /// <summary>
    /// Control interface for a cached frame. It combines the frame view, list display, cache
    /// control and disposal.
    /// </summary>
    public interface ICachedFrameControl : ICachedFrame, IListProperties, ICacheItemControl, IDisposable
    {
    }
}
