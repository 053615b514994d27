using System.Data.Common;
using DbSetup.LiteMigration;
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
    /// <summary>
    /// Gives a new SQLite database the central change log that the program's updates engine reads:
    /// the DbChangeLog table and the triggers of the tracked tables, as the conversion from Compact
    /// makes them.
    /// </summary>
    internal class CreateSQLiteChangeLog : CompactToSQLiteConverter, ISriptMethodExecution
    {
        public bool Execute(Script theScript, SetupStatus status)
        {
            using (DbConnection connection = targetProvider.CreateConnection())
            {
                connection.ConnectionString = theScript.DbEngineAccessor.GetConnectionString(
                    theScript.VariableManager.GetVariableValue(VariableConstants.APPDATA_DIR_VAR),
                    theScript.VariableManager.GetVariableValue(VariableConstants.DBNAME_VAR), null, null);
                connection.Open();
                SetTrackingSystem(connection);
                foreach (string tableName in _trackedTables)
                {
                    SetTrackingSystem(connection, tableName);
                }
            }
            return true;
        }
    }
}
