/*
 * Kinds of change a database update event reports, including a full refresh.
 */
namespace QUARORIO.PrnShared.Common.Db
{
    public enum DbUpdateEventType
    {
        Added,
        Updated,
        StatusUpdated,
        Deleted,
        FullRefresh
    }
}
