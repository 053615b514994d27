/*
 * Delegates to the script engine accessor's MakeFinalSqlServerDbMigrationSripts for the given
 * script and returns whatever it reports.
 */
using DbSetup;

namespace DbSetup.Scripts
{
    class MakeFinalSqlServerDbMigrationSripts : DbSetup.ScriptEngine.ISriptMethodExecution
    {
        #region ISriptMethodExecution Members

        public bool Execute(ScriptEngine.Script theScript, SetupStatus status)
        {
            return theScript.SetupSettings.ScriptEngineAccessor.MakeFinalSqlServerDbMigrationSripts(theScript);
        }

        #endregion
    }
}
