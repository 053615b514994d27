/*
 * Locates the Compact database file and records its folder in the registry. Execute first checks
 * the folder in AppDataDir from the script variables. If the file is not there, it wipes the
 * registry value and runs up to three folder searches, each through the recursive
 * GetPathIfFileExists, stopping at the first hit. Each search sits in its own try, so a failure is
 * logged to status and the next location is still tried.
 */
using System;
using System.Linq;
using System.Data;
using System.IO;
using Microsoft.Win32;
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
    class SqlCompactDeterminDatabasePath : DbSetup.ScriptEngine.ISriptMethodExecution
    {
        #region ISriptMethodExecution Members

        /// <summary>
        /// Keeps the existing setup if the .sdf is already under AppDataDir. Otherwise it clears
        /// the registry value and searches Program Files, then Program Files (x86), then the
        /// QUARORIO folder next to the all-users desktop. The first hit's folder is written back.
        /// It returns true even when nothing is found, leaving the value removed.
        /// </summary>
        public bool Execute(ScriptEngine.Script theScript, SetupStatus status)
        {
            // check to see if the db file exists
            string databaseFileName = PathHelper.ChangeExtension(theScript.VariableManager.GetVariableValue("GMGVAR(GMGDBName)"), "sdf");
            // The expected path is AppDataDir joined with the .sdf name; if that file exists, the
            // registry is left as it is and no search runs.
            string databasePathInProgramData = System.IO.Path.Combine(theScript.VariableManager.GetVariableValue("GMGVAR(AppDataDir)"), databaseFileName);
            if (File.Exists(databasePathInProgramData))
            {
                status.ExtendLastInfo("Database file exists at registry path '" + Path.GetDirectoryName(databasePathInProgramData) + "'... ");
                return true;
            }

            // Cleared before searching, so if every search misses, no value remains under either
            // key.
            RemoveAnyExistingRegistryEntryRelatedToAppData();
            string databasepath = string.Empty;
            // Declared outside the try so the x86 step can compare against it; it stays empty if
            // the first GetFolderPath threw.
            string programFilesDir = string.Empty;

            #region try in program files
            try
            {
                programFilesDir = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                string quarorioDir = Path.Combine(programFilesDir, "QUARORIO");
                databasepath = GetPathIfFileExists(databaseFileName, quarorioDir);
                // The registry gets the folder that actually holds the file, which may be a
                // subfolder of the searched directory because the search recurses.
                if (!string.IsNullOrEmpty(databasepath))
                    SaveDatabasePathToRegistry(Path.GetDirectoryName(databasepath));
            }
            catch (Exception e)
            {
                status.AddInfoLine("SqlCompactDeterminDatabasePath error reading \"Program Files\": " + e.Message);
            }
            #endregion try in program files
            #region could be 32x in 64
            if (string.IsNullOrEmpty(databasepath))
            {
                try
                {
                    string programFilesX86Dir = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                    // Skipped when both special folders resolve to the same path, so one tree is
                    // not searched twice.
                    if (!programFilesDir.Equals(programFilesX86Dir, StringComparison.InvariantCultureIgnoreCase))
                    {
                        string quarorioDir = Path.Combine(programFilesX86Dir, "QUARORIO");
                        databasepath = GetPathIfFileExists(databaseFileName, quarorioDir);
                        if (!string.IsNullOrEmpty(databasepath))
                            SaveDatabasePathToRegistry(Path.GetDirectoryName(databasepath));
                    }
                }
                catch (Exception e)
                {
                    status.AddInfoLine("SqlCompactDeterminDatabasePath error reading \"Program Files (x86)\": " + e.Message);
                }
            }
            #endregion could be 32x in 64
            #region try in users public
            if (string.IsNullOrEmpty(databasepath))
            {
                try
                {
                    // Parent of the all-users desktop plus the fixed subfolder, e.g.
                    // "C:\Users\Public\Desktop" gives "C:\Users\Public" joined with that folder
                    // name.
                    string userPublicPath = Path.Combine(Path.GetDirectoryName(
                        Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory)), "QUARORIO");

                    databasepath = GetPathIfFileExists(databaseFileName, userPublicPath);
                    if (!string.IsNullOrEmpty(databasepath))
                        SaveDatabasePathToRegistry(Path.GetDirectoryName(databasepath));
                }
                catch (Exception e)
                {
                    status.AddInfoLine("SqlCompactDeterminDatabasePath error reading \"Users\\Public\\QUARORIO\": " + e.Message);
                }
            }
            #endregion

            if (!string.IsNullOrEmpty(databasepath))
                status.ExtendLastInfo("Database file found at '" + Path.GetDirectoryName(databasepath) + "'... ");
            else
                status.ExtendLastInfo("Database not found... ");

            return true; // always success
        }

        /// <summary>
        /// CreateSubKey opens the key or creates it when missing, so no existence check is needed;
        /// the value is deleted under both the plain and the Wow6432Node path.
        /// </summary>
        private void RemoveAnyExistingRegistryEntryRelatedToAppData()
        {
            // remove if exists
            RegistryKey rk = Registry.LocalMachine.CreateSubKey("Software\\QUARORIO\\System");
            if (rk.GetValue("ColorProofSuite_AppData") != null)
                rk.DeleteValue("ColorProofSuite_AppData");

            rk = Registry.LocalMachine.CreateSubKey("Software\\Wow6432Node\\QUARORIO\\System");
            if (rk.GetValue("ColorProofSuite_AppData") != null)
                rk.DeleteValue("ColorProofSuite_AppData");
        }

        /// <summary>
        /// Appends a trailing backslash when absent, e.g. "D:\db" becomes "D:\db\" while "D:\db\"
        /// stays, then writes the same value under both the plain and the Wow6432Node key.
        /// </summary>
        private void SaveDatabasePathToRegistry(string databasePath)
        {
            if (!databasePath.EndsWith("\\"))
                databasePath = databasePath + "\\";

            RegistryKey rk = Registry.LocalMachine.CreateSubKey("Software\\QUARORIO\\System");
            rk.SetValue("ColorProofSuite_AppData", databasePath);
            rk = Registry.LocalMachine.CreateSubKey("Software\\Wow6432Node\\QUARORIO\\System");
            rk.SetValue("ColorProofSuite_AppData", databasePath);
        }

        /// <summary>
        /// Checks if a file is present in directory or any below
        /// </summary>
        /// <param name="fileName">file name to look for</param>
        /// <param name="directory">directrory to search in</param>
        /// <returns>full path + file name or String.empty</returns>
        private string GetPathIfFileExists(string fileName, string directory)
        {
            // Depth-first: files in the current folder are checked before any subfolder,
            // subfolders are visited in the order Directory.GetDirectories returns them, and the
            // walk stops at the first hit.
            string foundPath = string.Empty;
            string fileNameToCheck = Path.Combine(directory, fileName);
            // A folder that is a reparse point, such as a junction, is neither searched nor
            // descended into, which also keeps link loops out of the recursion.
            if (Directory.Exists(directory)
                && !(new DirectoryInfo(directory).Attributes.HasFlag(FileAttributes.ReparsePoint))) // not junction
            {
                // Compared case-insensitively as full paths, which works because GetFiles returns
                // entries prefixed with the same directory string used in fileNameToCheck; the
                // returned string keeps the casing found on disk.
                if (Directory.GetFiles(directory).Any(x => x.Equals(fileNameToCheck, StringComparison.InvariantCultureIgnoreCase)))
                    foundPath = Directory.GetFiles(directory).First(x => x.Equals(fileNameToCheck, StringComparison.OrdinalIgnoreCase));

                if (string.IsNullOrEmpty(foundPath))
                {
                    foreach (string dir in Directory.GetDirectories(directory))
                    {
                        // An exception from an unreadable subfolder is not caught here; it reaches
                        // Execute's catch for the current location and ends that location's
                        // search.
                        foundPath = GetPathIfFileExists(fileName, dir);
                        if (!string.IsNullOrEmpty(foundPath))
                            break;
                    }
                }
            }

            return foundPath;
        }

        #endregion
    }
}
