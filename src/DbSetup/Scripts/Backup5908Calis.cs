/*
 * Renames eighteen calibration files to backup names tagged with the database version, through
 * BackupChangedFiles.ExecuteInternal. They are the same three paper folders under two printer
 * directories, with .mx3, .csc and .xcsc files in each. Nothing here touches the database; the run
 * only moves files on disk and logs each new name to the setup status.
 */
using DbSetup.ScriptEngine;
using System.Collections.Generic;

namespace DbSetup.Scripts
{
    internal class Backup5908Calis : BackupChangedFiles, ISriptMethodExecution
    {
        /// <summary>
        /// Order matters only on failure: ExecuteInternal stops at the first exception, so later
        /// entries stay in place while earlier ones are already renamed. An entry listed twice
        /// would be moved once and then skipped as missing. The trailing comma after the last entry
        /// is allowed in C# collection initializers.
        /// </summary>
        List<string> califiles = new List<string>() {
            @"*FileSystem*\Calibrations\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi8c_GMGsemimatte250_V1_Epson-ILS30_M1.mx3",
            @"*FileSystem*\Calibrations\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi8c_GMGsemimatte250_V1_Epson-ILS30_M1.csc",
            @"*FileSystem*\Calibrations\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi8c_GMGsemimatte250_V1_Epson-ILS30_M1.xcsc",
            @"*FileSystem*\Calibrations\Epson\x900\GMGgloss250\Epson_x900_720x1440dpi8c_GMGgloss250_V1_Epson-ILS30_M1.mx3",
            @"*FileSystem*\Calibrations\Epson\x900\GMGgloss250\Epson_x900_720x1440dpi8c_GMGgloss250_V1_Epson-ILS30_M1.csc",
            @"*FileSystem*\Calibrations\Epson\x900\GMGgloss250\Epson_x900_720x1440dpi8c_GMGgloss250_V1_Epson-ILS30_M1.xcsc",
            @"*FileSystem*\Calibrations\Epson\x900\GMGsemimatteLight\Epson_x900_720x1440dpi8c_GMGsemimatteLight_V1_Epson-ILS30_M1.mx3",
            @"*FileSystem*\Calibrations\Epson\x900\GMGsemimatteLight\Epson_x900_720x1440dpi8c_GMGsemimatteLight_V1_Epson-ILS30_M1.csc",
            @"*FileSystem*\Calibrations\Epson\x900\GMGsemimatteLight\Epson_x900_720x1440dpi8c_GMGsemimatteLight_V1_Epson-ILS30_M1.xcsc",
            @"*FileSystem*\Calibrations\Epson\x890\GMGsemimatte250\Epson_x890_720x1440dpi8c_GMGsemimatte250_V1_Epson-ILS30_M1.mx3",
            @"*FileSystem*\Calibrations\Epson\x890\GMGsemimatte250\Epson_x890_720x1440dpi8c_GMGsemimatte250_V1_Epson-ILS30_M1.csc",
            @"*FileSystem*\Calibrations\Epson\x890\GMGsemimatte250\Epson_x890_720x1440dpi8c_GMGsemimatte250_V1_Epson-ILS30_M1.xcsc",
            @"*FileSystem*\Calibrations\Epson\x890\GMGgloss250\Epson_x890_720x1440dpi8c_GMGgloss250_V1_Epson-ILS30_M1.mx3",
            @"*FileSystem*\Calibrations\Epson\x890\GMGgloss250\Epson_x890_720x1440dpi8c_GMGgloss250_V1_Epson-ILS30_M1.csc",
            @"*FileSystem*\Calibrations\Epson\x890\GMGgloss250\Epson_x890_720x1440dpi8c_GMGgloss250_V1_Epson-ILS30_M1.xcsc",
            @"*FileSystem*\Calibrations\Epson\x890\GMGsemimatteLight\Epson_x890_720x1440dpi8c_GMGsemimatteLight_V1_Epson-ILS30_M1.mx3",
            @"*FileSystem*\Calibrations\Epson\x890\GMGsemimatteLight\Epson_x890_720x1440dpi8c_GMGsemimatteLight_V1_Epson-ILS30_M1.csc",
            @"*FileSystem*\Calibrations\Epson\x890\GMGsemimatteLight\Epson_x890_720x1440dpi8c_GMGsemimatteLight_V1_Epson-ILS30_M1.xcsc",
        };
        public bool Execute(Script theScript, SetupStatus status)
        {
            // The result is true when every listed file was moved or absent, and false on an empty
            // version string or any thrown error.
            return ExecuteInternal(theScript, status, califiles);
        }
    }
}
