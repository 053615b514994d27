/*
 * Hands database removal to the script engine accessor and returns its result.
 */
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
    class RemoveDatabase : ISriptMethodExecution
    {
        public bool Execute(Script theScript, SetupStatus status)
        {
            return theScript.SetupSettings.ScriptEngineAccessor.RemoveDatabase(theScript, status);
        }
    }
}
