using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
    /// <summary>
    /// Reads the version of the database into GMGVAR(DBVERSION) through the engine in use.
    /// </summary>
    internal class DetermineDBVersion : ISriptMethodExecution
    {
        public bool Execute(Script theScript, SetupStatus status)
        {
            return theScript.DbEngineAccessor.DetermineDbVersion(theScript, status);
        }
    }
}
