/*
 * Script step that switches the setup's active database engine to SQLite and always reports
 * success.
 */
using DbSetup.ScriptEngine;
using System.Data.Common;

namespace DbSetup.Scripts
{
    internal class SwitchToSQLiteDbConnection : ISriptMethodExecution
    {
        public bool Execute(Script theScript, SetupStatus status)
        {
            theScript.SetupSettings.SwitchToSQLiteDbEngine();
            return true;
        }
    }
}
