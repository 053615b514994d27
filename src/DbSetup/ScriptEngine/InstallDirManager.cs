using System;
using System.IO;
using System.Windows.Forms;
using DBBraraNex5_0_0.DbAdaption;
using Microsoft.Win32;

namespace DbSetup.ScriptEngine
{
    /// <summary>
    /// Finds where the database lives and which engine it uses. The place is the one
    /// RegisterDatabasePath registered (HKLM\Software\QUARORIO\System: ColorProofSuite_AppData
    /// for the folder, DBInit for the data source, also under Wow6432Node); without a registered
    /// folder the given default folder is used.
    /// </summary>
    public static class InstallDirManager
    {
        private const string SystemKey = @"Software\QUARORIO\System";
        private const string SystemKeyWow = @"Software\Wow6432Node\QUARORIO\System";
        private const string AppDataValue = "ColorProofSuite_AppData";
        private const string DataSourceValue = "DBInit";

        private static string ReadSystemValue(string valueName)
        {
            foreach (string keyPath in new[] { SystemKey, SystemKeyWow })
            {
                try
                {
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyPath))
                    {
                        string value = key?.GetValue(valueName) as string;
                        if (!string.IsNullOrEmpty(value))
                            return value;
                    }
                }
                catch (Exception)
                {
                    // A key that can't be read counts as not registered.
                }
            }
            return null;
        }

        /// <summary>
        /// The registered application data folder when it exists, else defaultDirectory.
        /// </summary>
        public static string GetAppDataDir(string defaultDirectory)
        {
            string registered = ReadSystemValue(AppDataValue);
            if (!string.IsNullOrEmpty(registered) && Directory.Exists(registered))
                return registered;
            return defaultDirectory;
        }

        /// <summary>
        /// The engine of the installed database: from the registered data source (".sdf" is SQL
        /// Compact), else from the database file found in the application data folder; SQLite when
        /// nothing is found.
        /// </summary>
        public static DbProviderOption DetermineDatabaseProvider()
        {
            string dataSource = ReadSystemValue(DataSourceValue);
            if (!string.IsNullOrEmpty(dataSource))
                return dataSource.IndexOf("." + VariableConstants.DBEXTENSIONSQLCOMPACT, StringComparison.OrdinalIgnoreCase) >= 0
                    ? DbProviderOption.SQLCe
                    : DbProviderOption.SQLite;

            string dir = GetAppDataDir(Application.StartupPath);
            string name = VariableConstants.DBNAME_VALUE;
            if (!File.Exists(Path.Combine(dir, name + "." + VariableConstants.DBEXTENSIONSQLITE))
                && File.Exists(Path.Combine(dir, name + "." + VariableConstants.DBEXTENSIONSQLCOMPACT)))
                return DbProviderOption.SQLCe;
            return DbProviderOption.SQLite;
        }

        /// <summary>
        /// Stores GMGVAR(InstallDir) and GMGVAR(AppDataDir): the given folders, or (for null) the
        /// current install folder and the folder that holds the database of the accessor's engine
        /// (registered folder first, then the current one).
        /// </summary>
        public static void DetermineInstallDir(IDbScriptEngineAccessor accessor, VariableManager variableManager, string installDir, string appDataDir)
        {
            if (!string.IsNullOrEmpty(installDir))
                variableManager.StoreVariableValue(VariableConstants.INSTALL_DIR_VAR, installDir);

            if (string.IsNullOrEmpty(appDataDir))
            {
                string current = variableManager.GetVariableValue(VariableConstants.APPDATA_DIR_VAR);
                string registered = GetAppDataDir(null);
                string dbFile = PathHelper.ChangeExtension(variableManager.GetVariableValue(VariableConstants.DBNAME_VAR), accessor.DBFileExtension);
                if (registered != null && (File.Exists(Path.Combine(registered, dbFile)) || !File.Exists(Path.Combine(current ?? string.Empty, dbFile))))
                    appDataDir = registered;
                else
                    appDataDir = current;
            }
            if (!string.IsNullOrEmpty(appDataDir))
                variableManager.StoreVariableValue(VariableConstants.APPDATA_DIR_VAR, appDataDir);
        }
    }
}
