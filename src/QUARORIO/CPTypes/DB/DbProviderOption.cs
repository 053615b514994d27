/*
 * Chooses the database engine: SQL Server Compact or SQLite.
 */
namespace QUARORIO.CPTypes.DB
{
    public enum DbProviderOption
    {
        SQLCe, SQLite
    }
}
