/*
 * Groups two cache managers: one for cached jobs and one, named Images, for cached frames.
 */
using QUARORIO.Cache.Interface;
using QUARORIO.CacheStructure.Frame;
using QUARORIO.CacheStructure.Job;

namespace QUARORIO.Caching.Interfaces
{
    public interface IMainCache
    {
        ICacheManager<ICachedJob> Jobs { get; }
        ICacheManager<ICachedFrame> Images { get; }
    }
}
