/*
 * Script step that switches the setup settings to the target connection and always returns true.
 */
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
    internal class SwitchToTargetDbConnection : ISriptMethodExecution
    {
        public bool Execute(Script theScript, SetupStatus status)
        {
            theScript.SetupSettings.SwithToTarget(false);
            return true;
        }
    }
}
