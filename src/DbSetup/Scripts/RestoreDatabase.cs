/*
 * Restores the database from a backup file chosen through setup variables. The restore itself is
 * handed to the engine accessor's PerformRestore, whose result becomes the step's success flag.
 */
using System.IO;
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
    /// <summary>
    /// Replaces the database by a backup: the file GMGVAR(DBFILE), or with GMGVAR(USELASTVERSION)
    /// "1" the last backup BackupDatabase wrote (GMGVAR(CURRENTBACKUP), else beside the database).
    /// </summary>
    internal class RestoreDatabase : ISriptMethodExecution
    {
        public bool Execute(Script theScript, SetupStatus status)
        {
            VariableManager variables = theScript.VariableManager;
            string appDataDir = variables.GetVariableValue(VariableConstants.APPDATA_DIR_VAR);
            string dbName = variables.GetVariableValue(VariableConstants.DBNAME_VAR);
            // The backup file name is patched, so the DBFILE value may contain further variables.
            string backupFile = variables.PatchVariables2String(variables.GetVariableValue(VariableConstants.DBFILEVARIABLE));
            if (variables.GetVariableValue(VariableConstants.USELASTVERSION) == "1")
            {
                string backupDir = variables.PatchVariables2String(variables.GetVariableValue(VariableConstants.CURRENTBACKUP_VAR));
                // With dbName "main" and a backup extension "bak", the result is "<dir>\main.bak",
                // where <dir> falls back to the app data folder when CURRENTBACKUP is empty.
                backupFile = Path.Combine(string.IsNullOrEmpty(backupDir) ? appDataDir : backupDir, dbName + "." + theScript.DbEngineAccessor.BackupFileExtension);
            }
            // The chosen file is appended to the current status line before the restore starts.
            status.ExtendLastInfo(backupFile + " ");
            return theScript.DbEngineAccessor.PerformRestore(theScript, status, appDataDir, dbName, backupFile);
        }
    }
}
