/*
 * Keeps the export job dialog's settings in a per-user XML config file in the suite's app-data
 * folder, behind a lazily created singleton. On first access to Instance, the class resolves that
 * file's path. If the file is missing, it copies one from the executable's folder when one exists
 * there; otherwise it writes a default set of appSettings keys. The store method and the three
 * restore methods each reopen the file through the shared _configFileMap. They therefore depend on
 * that initialization having run. Errors are logged and swallowed, so a failed store writes
 * nothing and a failed restore returns an empty or partial data object.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace QUARORIO.CP.Dialogs
{
    public class ExportJobDialogPersistence
    {
        /// <summary>
        /// The one shared instance, created on the first read of Instance and never replaced.
        /// </summary>
        private static ExportJobDialogPersistence _instance = null;
        private static object _syncObj = new object();
        /// <summary>
        /// The same file name is looked up both in the app-data folder and in the executable's base
        /// directory.
        /// </summary>
        private static string _persistenceConfig = "PersistenceApp.config";
        /// <summary>
        /// The full per-user path, set only by InitPersistenceConfigurationFile.
        /// </summary>
        private static string _persistenceConfigFilePath = String.Empty;
        /// <summary>
        /// Set only during initialization; every later read and write opens the configuration
        /// through this same map.
        /// </summary>
        private static ExeConfigurationFileMap _configFileMap = null;

        public static ExportJobDialogPersistence Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists. The inner check stops
                // two threads that both saw null from each creating an instance.
                if (_instance == null)
                {
                    lock (_syncObj)
                    {
                        if (_instance == null)
                        {
                            _instance = new ExportJobDialogPersistence();
                            // Runs only once, for the instance that is actually created.
                            _instance.InitPersistenceConfigurationFile();
                        }
                    }
                }
                return _instance;
            }
        }

        //Initialize config file
        private void InitPersistenceConfigurationFile()
        {
            try
            {
                string localAppDataPath = QUARORIO.BasicTools.SoftwareSuiteEnvironment.GetAppDataPathForSuite();
                _persistenceConfigFilePath = Path.Combine(localAppDataPath, _persistenceConfig);

                //First time Client is launched in current machine then copy PersistenceApp.config from installed directory
                if (!File.Exists(_persistenceConfigFilePath)) {
                    string persistenceConfigFileInInstalledDir =  Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, _persistenceConfig);
                    if (File.Exists(persistenceConfigFileInInstalledDir))
                    {
                        // The overwrite flag has no effect here because the target was just
                        // checked to be absent.
                        File.Copy(persistenceConfigFileInInstalledDir, _persistenceConfigFilePath, true);
                    }
                }

                _configFileMap = new ExeConfigurationFileMap();
                _configFileMap.ExeConfigFilename = _persistenceConfigFilePath;
                // With ConfigurationUserLevel.None, the mapped ExeConfigFilename is the file that
                // gets opened. This works even if the file does not exist yet.
                Configuration config = ConfigurationManager.OpenMappedExeConfiguration(_configFileMap, ConfigurationUserLevel.None);
                // The file is still missing only when neither the app-data copy nor the installed
                // copy existed. Defaults are added only then. A copied file missing some of these
                // keys keeps them missing.
                if (!System.IO.File.Exists(config.FilePath))
                {
                    // Sixteen dialog keys and three more follow, 19 in all. Flags start as
                    // "false", text as empty, and window size as "0".
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("SendExportImportEmail", "false"));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("JobExportImportEmailContactName", ""));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("JobExportImportEmailRecipientsTo", ""));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("JobExportImportEmailRecipientsCC", ""));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("JobExportImportEmailRecipientsBCC", ""));

                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("SendRemoteProofingEmail", "false"));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("JobRemoteProofingEmailContactName", ""));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("JobRemoteProofingEmailRecipientsTo", ""));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("JobRemoteProofingEmailRecipientsCC", ""));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("JobRemoteProofingEmailRecipientsBCC", ""));

                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("SecurityOptionUsePasswordProtection", "false"));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("DisableModificationAfterJobImport", "false"));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("SecurityOptionPassword", ""));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("SecurityOptionConfirmPassword", ""));

                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("CopyToFTP", "false"));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("DeleteFileAfterFtpUpload", "false"));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("EmbeddedUseCase", "false"));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("WindowWidth", "0"));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("WindowHeight", "0"));

                    // Saving creates the per-user file at the mapped path, so later calls find it
                    // through File.Exists.
                    config.Save();
                }
            }
            catch (ConfigurationException ex)
            {
                // Both handlers only log, so Instance still returns an object even if the path
                // lookup, copy or save failed.
                global::BasicTools.Logging.Logging.LogException(ex);
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }
        }

        //Save config parameter
        public void StoreJobExportDialogPersistenceDataToConfigurationFile(ExportJobDialogPersistenceData exportJobDialogPersistenceData)
        {
            // A null dictionary skips the whole store, leaving the file unchanged.
            Dictionary<string, string> sectionData = exportJobDialogPersistenceData.GetJobDialogPersistenceData;
            if (sectionData != null)
            {
                try
                {
                    Configuration config = ConfigurationManager.OpenMappedExeConfiguration(_configFileMap, ConfigurationUserLevel.None);
                    // Nothing is written unless the per-user file already exists. Storing never
                    // creates the file.
                    if (config != null && File.Exists(config.FilePath))
                    {
                        foreach (KeyValuePair<string, string> entry in sectionData)
                        {
                            // Only existing values are updated; no keys are added. An unknown key
                            // gives a null setting, and the resulting exception is caught below
                            // before Save runs. In that case none of the dictionary's values reach
                            // the file.
                            config.AppSettings.Settings[entry.Key].Value = entry.Value;
                        }
                        // One Save after the loop writes all changed values together.
                        config.Save();
                    }
                }
                catch (Exception ex)
                {
                    global::BasicTools.Logging.Logging.LogException(ex);
                }
            }
        }

        //Read properties editor settings from config and store it
        public ExportJobDialogPersistenceData RestorePropertyEditorSettingsFromAppConfig()
        {
            // Created before the try, so the caller always gets an object, even if it is empty.
            ExportJobDialogPersistenceData exportJobDialogPersistenceData = new ExportJobDialogPersistenceData();
            try
            {
                Configuration config = ConfigurationManager.OpenMappedExeConfiguration(_configFileMap, ConfigurationUserLevel.None);
                // If the file is missing, the returned object has no entries.
                if (config != null && File.Exists(config.FilePath))
                {
                    // Reads 16 keys in a fixed order. EmbeddedUseCase and the window size are left
                    // to their own restore methods. If a key is missing, the exception stops the
                    // reads there, and the entries already added are returned.
                    exportJobDialogPersistenceData.AddJobExportDialoPersistenceData("SendExportImportEmail", config.AppSettings.Settings["SendExportImportEmail"].Value);
                    exportJobDialogPersistenceData.AddJobExportDialoPersistenceData("JobExportImportEmailContactName", config.AppSettings.Settings["JobExportImportEmailContactName"].Value);
                    exportJobDialogPersistenceData.AddJobExportDialoPersistenceData("JobExportImportEmailRecipientsTo", config.AppSettings.Settings["JobExportImportEmailRecipientsTo"].Value);
                    exportJobDialogPersistenceData.AddJobExportDialoPersistenceData("JobExportImportEmailRecipientsCC", config.AppSettings.Settings["JobExportImportEmailRecipientsCC"].Value);
                    exportJobDialogPersistenceData.AddJobExportDialoPersistenceData("JobExportImportEmailRecipientsBCC", config.AppSettings.Settings["JobExportImportEmailRecipientsBCC"].Value);

                    exportJobDialogPersistenceData.AddJobExportDialoPersistenceData("SendRemoteProofingEmail", config.AppSettings.Settings["SendRemoteProofingEmail"].Value);
                    exportJobDialogPersistenceData.AddJobExportDialoPersistenceData("JobRemoteProofingEmailContactName", config.AppSettings.Settings["JobRemoteProofingEmailContactName"].Value);
                    exportJobDialogPersistenceData.AddJobExportDialoPersistenceData("JobRemoteProofingEmailRecipientsTo", config.AppSettings.Settings["JobRemoteProofingEmailRecipientsTo"].Value);
                    exportJobDialogPersistenceData.AddJobExportDialoPersistenceData("JobRemoteProofingEmailRecipientsCC", config.AppSettings.Settings["JobRemoteProofingEmailRecipientsCC"].Value);
                    exportJobDialogPersistenceData.AddJobExportDialoPersistenceData("JobRemoteProofingEmailRecipientsBCC", config.AppSettings.Settings["JobRemoteProofingEmailRecipientsBCC"].Value);

                    // The password and confirmation values are returned just as they are stored in
                    // the file.
                    exportJobDialogPersistenceData.AddJobExportDialoPersistenceData("SecurityOptionUsePasswordProtection", config.AppSettings.Settings["SecurityOptionUsePasswordProtection"].Value);
                    exportJobDialogPersistenceData.AddJobExportDialoPersistenceData("DisableModificationAfterJobImport", config.AppSettings.Settings["DisableModificationAfterJobImport"].Value);
                    exportJobDialogPersistenceData.AddJobExportDialoPersistenceData("SecurityOptionPassword", config.AppSettings.Settings["SecurityOptionPassword"].Value);
                    exportJobDialogPersistenceData.AddJobExportDialoPersistenceData("SecurityOptionConfirmPassword", config.AppSettings.Settings["SecurityOptionConfirmPassword"].Value);

                    exportJobDialogPersistenceData.AddJobExportDialoPersistenceData("CopyToFTP", config.AppSettings.Settings["CopyToFTP"].Value);
                    exportJobDialogPersistenceData.AddJobExportDialoPersistenceData("DeleteFileAfterFtpUpload", config.AppSettings.Settings["DeleteFileAfterFtpUpload"].Value);
                }

            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }
            return exportJobDialogPersistenceData;
        }

        //Read Embedding Option from config and store it
        public ExportJobDialogPersistenceData RestoreEmbeddingOptionFromAppConfig()
        {
            // A separate method, so the embedding flag can be read without loading the whole
            // dialog state.
            ExportJobDialogPersistenceData exportJobDialogPersistenceData = new ExportJobDialogPersistenceData();
            try
            {
                Configuration config = ConfigurationManager.OpenMappedExeConfiguration(_configFileMap, ConfigurationUserLevel.None);
                if (config != null && File.Exists(config.FilePath))
                {
                    // The value comes back as the stored string, such as "false", and the caller
                    // must parse it.
                    exportJobDialogPersistenceData.AddJobExportDialoPersistenceData("EmbeddedUseCase", config.AppSettings.Settings["EmbeddedUseCase"].Value);
                }
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }
            return exportJobDialogPersistenceData;
        }

        //Read Window width and height from config and store it
        public ExportJobDialogPersistenceData RestoreWindowSizeFromAppConfig()
        {
            // Returns an empty object if the file is missing or cannot be read.
            ExportJobDialogPersistenceData exportJobDialogPersistenceData = new ExportJobDialogPersistenceData();
            try
            {
                Configuration config = ConfigurationManager.OpenMappedExeConfiguration(_configFileMap, ConfigurationUserLevel.None);
                if (config != null && File.Exists(config.FilePath))
                {
                    // Width and height are read as strings. A freshly seeded file gives "0" for
                    // both, so callers must handle a zero size. If WindowWidth is present but
                    // WindowHeight is missing, only the width is returned.
                    exportJobDialogPersistenceData.AddJobExportDialoPersistenceData("WindowWidth", config.AppSettings.Settings["WindowWidth"].Value);
                    exportJobDialogPersistenceData.AddJobExportDialoPersistenceData("WindowHeight", config.AppSettings.Settings["WindowHeight"].Value);
                }
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }
            return exportJobDialogPersistenceData;
        }
    }
}
