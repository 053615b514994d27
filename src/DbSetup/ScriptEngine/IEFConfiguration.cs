/*
 * Supplies an Entity Framework connection string for a SQL CE database.
 */
namespace DbSetup.ScriptEngine
{
    public interface IEFConfiguration
    {
        string GetSqlCeConnectionStringForEntityFramework(string appDataDirectory, string dbName, string accountName);
    }
}
