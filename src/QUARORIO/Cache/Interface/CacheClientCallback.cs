/*
 * Callback shape that hands a cache client an item of type T.
 */
namespace QUARORIO.Cache.Interface
{
	public delegate void CacheClientCallback<T>(T item);
}
