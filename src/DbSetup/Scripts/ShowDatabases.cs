using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
    /// <summary>
    /// Lists the databases of the engine in use (version, contents) through its accessor.
    /// </summary>
    internal class ShowDatabases : ISriptMethodExecution
    {
        public bool Execute(Script theScript, SetupStatus status)
        {
            return theScript.DbEngineAccessor.ShowDatabases(theScript, status);
        }
    }
}
