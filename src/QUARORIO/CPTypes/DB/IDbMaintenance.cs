/*
 * Database maintenance operations; BackupDatabase takes the file name by ref, so an implementation
 * may change it.
 */
namespace QUARORIO.CPTypes.DB
{
    public interface IDbMaintenance
    {
        void DoCheckpoint();
        void CleanupTrackingTables();
        void Shrink();

        void CreateDatabase(string connectionString);

        void BackupDatabase(ref string backupFileName);

        void CopyDatabaseFile(string fileName);
    }
}
