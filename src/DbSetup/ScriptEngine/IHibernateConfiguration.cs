/*
 * Supplies the Hibernate connection string, dialect name and driver name for one database.
 */
namespace DbSetup.ScriptEngine
{
    public interface IHibernateConfiguration
    {
        string GetHibernateConnectionString(string appDataDirectory, string dbName, string accountName, string password);
        string GetHibernateDialectString();
        string GetHibernateDriverString();
    }
}
