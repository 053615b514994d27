namespace QUARORIO.Cache.Interface
{
    /// <summary>
	/// base interface for a cached item
	/// </summary>
	/// <typeparam name="TUpdateItem">generic type</typeparam>
	public interface IUpdateableCacheItem<TUpdateItem>
	{
        /// <summary>
        /// Updates the cached item with the data of the carrier.
        /// </summary>
        /// <param name="carrier">Contains the updated data.</param>
        /// <returns>True if something has been changed, false otherwise</returns>
        bool PerformUpdate(TUpdateItem carrier);
    }
}
