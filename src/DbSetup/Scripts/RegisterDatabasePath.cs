namespace DbSetup.Scripts
{
    using DbSetup.ScriptEngine;
    using Microsoft.Win32;
    using System;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// This Script can be used to create initial location entry in the registry and write it for 32 and 64 bit
    /// </summary>
    class RegisterDatabasePath : ISriptMethodExecution
    {
        /// <summary>
        /// Creates registry entries...
        /// </summary>
        /// <param name="theScript"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public bool Execute(Script theScript, SetupStatus status)
        {
            status.ExtendLastInfo(Environment.NewLine);

            string databaseLocation = theScript.VariableManager.GetVariableValue("GMGVAR(AppDataDir)");
            string databaseName = theScript.VariableManager.GetVariableValue("GMGVAR(GMGDBName)");
            string databaseFileName = PathHelper.ChangeExtension(databaseName, theScript.DbEngineAccessor.DBFileExtension);
            string databaseFullPath = Path.Combine(databaseLocation, databaseFileName);

            string dbFilePath = string.Empty;
            string programFilesPath = string.Empty;

            // Check if the database is at the location - not overwriting the database...
            if (File.Exists(databaseFullPath))
            {
                // Database has been found at the given location in the registry
                string dataSource = theScript.DbEngineAccessor.GetDataSource(databaseLocation, databaseName);
                // An existing database file is used as is: only DBInit is written, and the AppData
                // values are neither removed nor rewritten.
                this.WriteToLocalMachineRegistry(status, @"Software\QUARORIO\System", @"DBInit", dataSource);
                status.AddInfoLine(string.Concat("Database file exists at registry path: '", dataSource, "'"));
                status.AddInfo("RegisterDatabasePath... ");
                return true;
            }

            // Remove any malchecked database entry location from registry
            this.RemoveAnyExistingRegistryEntryRelatedToAppData();

            // Check if the database can be found in Program Files...
            if (string.IsNullOrEmpty(dbFilePath))
            {
                try
                {
                    programFilesPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                    var programFilesWithQuarorioFolderPath = Path.Combine(programFilesPath, "QUARORIO");
                    dbFilePath = this.GetPathIfFileExists(databaseFileName, programFilesWithQuarorioFolderPath);
                }
                catch (Exception e)
                {
                    status.AddInfoLine("DeterminDatabasePath error reading \"Program Files\": " + e.Message);
                }
            }

            // If not then check if exists in Program Files (x86)...
            if (string.IsNullOrEmpty(dbFilePath))
            {
                try
                {
                    var programFilesx86Path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                    // On 32-bit Windows both special folders resolve to the same path, so the same
                    // tree is not searched twice.
                    if (!programFilesPath.Equals(programFilesx86Path, StringComparison.InvariantCultureIgnoreCase))
                    {
                        var programFilesx86WithQuarorioFolderPath = Path.Combine(programFilesx86Path, "QUARORIO");
                        dbFilePath = this.GetPathIfFileExists(databaseFileName, programFilesx86WithQuarorioFolderPath);
                    }
                }
                catch (Exception e)
                {
                    status.AddInfoLine("DeterminDatabasePath error reading \"Program Files (x86)\": " + e.Message);
                }
            }

            // Then check the public folder too...
            if (string.IsNullOrEmpty(dbFilePath))
            {
                try
                {
                    // The parent folder of the common desktop is taken as the public users folder.
                    var usersPublicPath = Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory));
                    var publicWithQuarorioFolderPath = Path.Combine(usersPublicPath, "QUARORIO");
                    dbFilePath = this.GetPathIfFileExists(databaseFileName, publicWithQuarorioFolderPath);
                }
                catch (Exception e)
                {
                    status.AddInfoLine("DeterminDatabasePath error reading \"Users\\Public\\QUARORIO\": " + e.Message);
                }
            }

            // Found in one of the folders...
            if (!string.IsNullOrEmpty(dbFilePath))
            {
                // Database has been found, so we can store this to the registry...
                var path = Path.GetDirectoryName(dbFilePath);
                var filename = Path.GetFileNameWithoutExtension(dbFilePath);
                string dataSource = theScript.DbEngineAccessor.GetDataSource(path, filename);
                status.AddInfoLine("Database file found at '" + path + "'");
                this.SaveDatabasePathToRegistry(status, path, dataSource);
                status.AddInfo("RegisterDatabasePath... ");
                return true;
            }

            status.ExtendLastInfo(@"Database not found... ");
            return false;
        }

        private void RemoveAnyExistingRegistryEntryRelatedToAppData()
        {
            // CreateSubKey opens the key for writing and creates it if it is missing. Both the
            // native and the WOW64 views are cleared.
            RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\QUARORIO\System");
            if (key.GetValue("ColorProofSuite_AppData") != null) key.DeleteValue("ColorProofSuite_AppData");
            key = Registry.LocalMachine.CreateSubKey(@"Software\Wow6432Node\QUARORIO\System");
            if (key.GetValue("ColorProofSuite_AppData") != null) key.DeleteValue("ColorProofSuite_AppData");
        }


        /// <summary>
        /// Save the database path to the registry (64 and 32 bit)
        /// </summary>
        /// <param name="status"></param>
        /// <param name="databasePath"></param>
        /// <param name="dataSource"></param>
        private void SaveDatabasePathToRegistry(SetupStatus status, string databasePath, string dataSource)
        {
            // A trailing backslash is added so that readers can append file names directly.
            if (!databasePath.EndsWith("\\"))
            {
                databasePath += "\\";
            }

            this.WriteToLocalMachineRegistry(status, @"Software\QUARORIO\System", @"DBInit", dataSource);
            this.WriteToLocalMachineRegistry(status, @"Software\QUARORIO\System", @"ColorProofSuite_AppData", databasePath);
            // Note: This has to be also written for the 32 bit additionally since the desktop apps are 32 bit and wont reqad th 64 bit reg key... searching mapped as well...
            // 64 bit registry will be read via 32 bit app, too, since .NET 2015-06-30
            this.WriteToLocalMachineRegistry(status, @"Software\Wow6432Node\QUARORIO\System", @"ColorProofSuite_AppData", databasePath);
        }

        /// <summary>
        /// Writes the given data to the local machine registry path, key.
        /// </summary>
        /// <param name="status">Reference to the setup status needed for logging purpose.</param>
        /// <param name="keyPath">The full registry key path (like "Software\abc\123").</param>
        /// <param name="keyName">The name of the key.</param>
        ///<param name="value">The value of the key.</param>
        /// <returns>Successfull or not as bool.</returns>
        private bool WriteToLocalMachineRegistry(SetupStatus status, string keyPath, string keyName, string value)
        {
            try
            {
                // CreateSubKey returns with the writable subkey...
                using (var registryKey = Registry.LocalMachine.CreateSubKey(keyPath, RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    if (registryKey != null)
                    {
                        registryKey.SetValue(keyName, value, RegistryValueKind.String);
                        status.AddInfoLine("Registry value '" + keyName + "' has been set to: '" + value + "'");
                        return true;
                    }

                    status.AddInfoLine("Failed to open or create the registry key: '" + keyPath + "'.");
                    return false;
                }
            }
            catch (Exception ex)
            {
                status.AddInfo(ex);
                return false;
            }
        }

        /// <summary>
        /// This finds the file and invokes itself for each sub folder found.
        /// </summary>
        /// <remarks>
        /// The method never invokes its self for a link (said bug has a functional side, so it was not removed).
        /// Should be possible to change if you so wish.</remarks>
        /// <param name="fileName">Name of the file to find.</param>
        /// <param name="directory">Directory to start the search from.</param>
        /// <returns>
        /// The full path, include file name.
        /// If nothing is found it will return an empty string.
        /// </returns>
        private string GetPathIfFileExists(string fileName, string directory)
        {
            if (string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(directory))
            {
                return string.Empty;
            }

            if (!Directory.Exists(directory))
            {
                return string.Empty;
            }

            var directoryInfo = new DirectoryInfo(directory);
            if (directoryInfo.Attributes.HasFlag(FileAttributes.ReparsePoint))
            {
                return string.Empty;
            }

            var fileNameToCheck = Path.Combine(directory, fileName);
            // Searching with the file name as the pattern can also match short 8.3 names, so only
            // an exact full-path match (ignoring case) is accepted.
            var filePath = Directory.EnumerateFiles(directory, fileName, SearchOption.TopDirectoryOnly).FirstOrDefault(x => x.Equals(fileNameToCheck, StringComparison.OrdinalIgnoreCase));
            if (!string.IsNullOrEmpty(filePath))
            {
                return filePath;
            }

            // Depth-first search; the first match wins, and reparse-point folders are never
            // entered, which avoids loops through links.
            foreach (var subDirectory in Directory.EnumerateDirectories(directory))
            {
                filePath = this.GetPathIfFileExists(fileName, subDirectory);
                if (!string.IsNullOrEmpty(filePath))
                {
                    return filePath;
                }
            }

            return string.Empty;
        }
    }
}
