/*
 * Calls SwitchToSqlCompactDbEngine(false) on the script's setup settings and always reports
 * success.
 */
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
    internal class SwitchToSqlCompactDbConnection : ISriptMethodExecution
    {
        public bool Execute(Script theScript, SetupStatus status)
        {
            theScript.SetupSettings.SwitchToSqlCompactDbEngine(false);

            return true;
        }
    }
}
