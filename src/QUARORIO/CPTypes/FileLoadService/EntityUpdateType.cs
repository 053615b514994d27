/*
 * How an update affects an entity, from new and updated to blocked or missing.
 */
namespace QUARORIO.CPTypes.FileLoadService
{
    public enum EntityUpdateType
    {
        New, 
        Update,
        Error,
        Installed,
        Delete,
        Blocked,
        UpdateBlocked,
        Updated,
        Missing,
        Upgrade,
        UpgradeProduct,
    }
}
