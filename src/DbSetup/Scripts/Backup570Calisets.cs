/*
 * Moves a fixed set of calibration files (three paper folders, each with .mxc, .csc and .xcsc)
 * under the AppDataDir root to backup names tagged with the database version, by handing its list
 * to the shared ExecuteInternal routine of BackupChangedFiles; absent files are skipped, and the
 * first failure stops the run.
 */
using DbSetup.ScriptEngine;
using System.Collections.Generic;

namespace DbSetup.Scripts
{
    internal class Backup570Calisets : BackupChangedFiles, ISriptMethodExecution
    {
        /// <summary>
        /// Each entry starts with the *FileSystem* placeholder, which BackupAndRemove replaces with
        /// the AppDataDir value before checking that the file exists.
        /// </summary>
        List<string> califiles = new List<string>() {
            @"*FileSystem*\Calibrations\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_V1_Epson-ILS30_M1.mxc",
            @"*FileSystem*\Calibrations\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_V1_Epson-ILS30_M1.csc",
            @"*FileSystem*\Calibrations\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_V1_Epson-ILS30_M1.xcsc",
            @"*FileSystem*\Calibrations\Epson\x900\GMGgloss250\Epson_x900_720x1440dpi10c_GMGgloss250_V1_Epson-ILS30_M1.mxc",
            @"*FileSystem*\Calibrations\Epson\x900\GMGgloss250\Epson_x900_720x1440dpi10c_GMGgloss250_V1_Epson-ILS30_M1.csc",
            @"*FileSystem*\Calibrations\Epson\x900\GMGgloss250\Epson_x900_720x1440dpi10c_GMGgloss250_V1_Epson-ILS30_M1.xcsc",
            @"*FileSystem*\Calibrations\Epson\x900\GMGsemimatteLight\Epson_x900_720x1440dpi10c_GMGsemimatteLight_V1_Epson-ILS30_M1.mxc",
            @"*FileSystem*\Calibrations\Epson\x900\GMGsemimatteLight\Epson_x900_720x1440dpi10c_GMGsemimatteLight_V1_Epson-ILS30_M1.csc",
            @"*FileSystem*\Calibrations\Epson\x900\GMGsemimatteLight\Epson_x900_720x1440dpi10c_GMGsemimatteLight_V1_Epson-ILS30_M1.xcsc"
        };
        public bool Execute(Script theScript, SetupStatus status)
        {
            // Returns false when DBVERSION is empty or any move throws.
            return ExecuteInternal(theScript, status, califiles);
        }
    }
}
