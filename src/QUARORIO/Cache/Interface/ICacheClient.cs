namespace QUARORIO.Cache.Interface
{
    /// <summary>
    /// Interface for the the cache callback
	/// </summary>
	public interface ICacheClient<T>
	{
        /// <summary>
        /// notification for CacheChange
        /// </summary>
        /// <param name="item">cache item that is changed</param>
		void OnCacheItemUpdate(T item);
	}
}
