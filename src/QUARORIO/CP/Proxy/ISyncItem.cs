/*
 * Exposes an item's sync parent and read or write locking.
 */
namespace QUARORIO.CP.Proxy
{
    public interface ISyncItem
	{
        SyncItemBase SyncParent
        {
            get;
        }
		bool Lock(bool forWrite);
		bool Unlock(bool forWrite);
	}
}
