using System;

namespace QUARORIO.Cache.Interface
{
    /// <summary>
    /// interface of the cache item factory
    /// </summary>
    public interface ICacheItemFactory<TCacheable>
    {
        ICacheCycleSession<TCacheable> CreateSession();

        /// <summary>
        /// Creates one item per ID; a session can then pass context via ProvideContextTo.
        /// </summary>
        TCacheable CreateCacheItem(Guid itemID);
    }
}
