/*
 * Switches the script's setup settings to the SQL Server engine through SwitchToSqlServerDbEngine
 * and always reports success.
 */
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
    class SwitchToSqlServerDbConnection : DbSetup.ScriptEngine.ISriptMethodExecution
    {
        #region ISriptMethodExecution Members

        public bool Execute(ScriptEngine.Script theScript, SetupStatus status)
        {
            theScript.SetupSettings.SwitchToSqlServerDbEngine();
            return true;
        }

        #endregion
    }
}
