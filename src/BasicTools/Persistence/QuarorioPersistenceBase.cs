/*
 * Keeps a string dictionary in sync with the appSettings section of a config file held in the
 * suite's app-data folder. The constructor settles the file path, seeding it once from a copy
 * beside the executable. Store then overwrites the file's settings with the dictionary. Restore
 * refills the dictionary from the file. Both log and swallow any exception, so callers get no
 * failure signal.
 */
namespace BasicTools.Persistence
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;

    using QUARORIO.BasicTools;

    public abstract class QuarorioPersistenceBase
    {
        public abstract string ConfigFilePath { get; }

        private ExeConfigurationFileMap _configFileMap;

        private Dictionary<string, string> _persistenceData = new Dictionary<string, string>();

        public QuarorioPersistenceBase()
        {
            // ConfigFilePath is read from the base constructor, before any derived constructor
            // body runs, so an override must not rely on derived instance fields.
            if (string.IsNullOrEmpty(ConfigFilePath))
            {
                throw new ArgumentNullException();
            }

            string appDataPath = SoftwareSuiteEnvironment.GetAppDataPathForSuite();
            var appConfigfileName = Path.Combine(appDataPath, ConfigFilePath);
            // The bundled copy is used only when no app-data file exists, so saved settings are
            // never replaced. If neither file exists, the map still points at the app-data path.
            if (!File.Exists(appConfigfileName))
            {
                var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigFilePath);
                if (File.Exists(path))
                {
                    File.Copy(path, appConfigfileName, true);
                }
            }
            _configFileMap = new ExeConfigurationFileMap();
            _configFileMap.ExeConfigFilename = appConfigfileName;
        }

        public Dictionary<string, string> PersistenceData
        {
            get { return _persistenceData; }
            set { _persistenceData = value; }
        }

        public void StorePersistenceDataToConfigurationFile()
        {
            try
            {
                Configuration config = ConfigurationManager.OpenMappedExeConfiguration(_configFileMap, ConfigurationUserLevel.None);

                if (config != null)
                {
                    // Clearing first means keys removed from the dictionary are also removed from
                    // the file, not left behind.
                    config.AppSettings.Settings.Clear();
                    foreach (KeyValuePair<string, string> kvp in _persistenceData)
                    {
                        config.AppSettings.Settings.Add(kvp.Key, kvp.Value);
                    }
                    config.Save();
                }
            }
            catch (Exception e)
            {
                Logging.Logging.LogException(e);
            }
        }

        public void RestorePersistenceDataFromAppConfig()
        {
            try
            {
                // The dictionary is cleared before the file is opened, so a failure leaves it
                // empty or partly filled rather than holding old values.
                _persistenceData.Clear();
                Configuration config = ConfigurationManager.OpenMappedExeConfiguration(_configFileMap, ConfigurationUserLevel.None);

                if (config != null)
                {
                    foreach (KeyValueConfigurationElement kvp in config.AppSettings.Settings)
                    {
                        _persistenceData.Add(kvp.Key, kvp.Value);
                    }
                }
            }
            catch (Exception e)
            {
                Logging.Logging.LogException(e);
            }
        }
    }
}
