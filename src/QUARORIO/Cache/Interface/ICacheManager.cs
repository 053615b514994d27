using System;

namespace QUARORIO.Cache.Interface
{
    /// <summary>
    /// Interface to the CacheManager
    /// </summary>
    public interface ICacheManager<T>
    {
        /// <summary>
        /// get the cache item with the properies from the parameter
        /// </summary>
        /// <param name="itemID">id the item to get</param>
        /// <param name="cacheClient">reference to the item adder</param>
        /// <param name="skipInitialNotification">TURE if callback should be skipped the first time 
        /// and called later when item is loaded</param>
        void GetCacheItem(Guid itemID, ICacheClient<T> cacheClient, bool skipInitialNotification);

        /// <summary>
        /// get the cache item with the properies from the parameter
        /// </summary>
        /// <param name="itemID">id the item to get</param>
        /// <param name="cacheClient">reference to the item adder</param>
        /// <param name="updateType">the kind of changes to be notified about</param>
        /// <param name="skipInitialNotification">TURE if callback should be skipped the first time 
        /// and called later when item is loaded</param>
        void GetCacheItem(Guid itemID, ICacheClient<T> cacheClient, CacheUpdateType updateType, bool skipInitialNotification);

        /// <summary>
        /// Get the cache item with the properties from the parameter
        /// </summary>
        /// <param name="itemID">id of the item to get</param>
        /// <param name="cacheClient">refernce for the item adder</param>
        /// <returns>the current value of the cached item or NULL if item is not cached</returns>
        T GetCacheItem(Guid itemID, ICacheClient<T> cacheClient);

        /// <summary>
        /// Cancel listen of a item
        /// </summary>
        /// <param name="itemID">id of the item you don't want to get own updates</param>
        /// <param name="cacheClient">refernce for the item adder</param>
        void Cancel(Guid itemID, ICacheClient<T> cacheClient);
    }
}
