/*
 * Backs up the files named in the FileToBackup script variable by splitting its value on ';',
 * trimming each name and passing the list to the inherited ExecuteInternal.
 */
using System.Collections.Generic;
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
    // Backups the files listed (separated by ';') in the FileToBackup script variable.
    class BackupFiles : BackupChangedFiles, ISriptMethodExecution
    {
        public bool Execute(DbSetup.ScriptEngine.Script theScript, SetupStatus status)
        {
            List<string> fileslistToBackup =
                new List<string>(
                    theScript.VariableManager.GetVariableValue("GMGVAR(FileToBackup)").Split(';'));
            // For example, "a.db3; b.db3" yields "a.db3" and "b.db3"; a trailing ';' still leaves
            // one empty entry.
            fileslistToBackup = fileslistToBackup.ConvertAll(f => f.Trim());
        
            return ExecuteInternal(theScript, status, fileslistToBackup);
        }       
    }
}
