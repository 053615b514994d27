/*
 * Backs up a single ICC profile by handing a one-entry path list to the inherited ExecuteInternal.
 */
using System.Collections.Generic;
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
    // Backups the PSOcoated_v3.icc profile.
    class BackupPSOICCs : BackupChangedFiles, ISriptMethodExecution
    {
        /// <summary>
        /// Uses the same *FileSystem* prefix form as the other backup lists.
        /// </summary>
        List<string> iccfiles = new List<string>
        {          
    
                @"*FileSystem*\Profiles_ICC\PSOcoated_v3.icc"
                
        };

        
        public bool Execute(DbSetup.ScriptEngine.Script theScript, SetupStatus status)
        {
            return ExecuteInternal(theScript, status, iccfiles);
        }
    }
}
