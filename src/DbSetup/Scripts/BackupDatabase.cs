using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
    /// <summary>
    /// Saves the database through the accessor of the engine in use (into GMGVAR(CURRENTBACKUP),
    /// else beside the database).
    /// </summary>
    internal class BackupDatabase : ISriptMethodExecution
    {
        public bool Execute(Script theScript, SetupStatus status)
        {
            return theScript.DbEngineAccessor.PerformBackup(theScript, status);
        }
    }
}
