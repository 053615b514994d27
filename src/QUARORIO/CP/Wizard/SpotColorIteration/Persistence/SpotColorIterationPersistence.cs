/*
 * Keeps the spot color iteration wizard's page settings in one mapped .config file in the suite's
 * app data folder, reached through a single lazily created shared instance. The first read of
 * Instance prepares that file: it copies a template from the application base directory if one is
 * there, and otherwise writes a default set of appSettings. The store method merges a
 * SpotColorIterationPersistenceData dictionary into appSettings and saves it. Each restore method
 * reopens the file and copies a fixed group of keys into a new data object. Errors are logged and
 * not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using BasicTools.Logging;
using QUARORIO.BasicTools;

namespace QUARORIO.CP.Wizard.SpotColorIteration.Persistence
{
    public class SpotColorIterationPersistence
    {
        private static SpotColorIterationPersistence _instance = null;
        private static object _syncObj = new object();
        private static string _persistenceConfig = "SpotColorIterationPersistence.config";
        private static string _persistenceConfigFilePath = string.Empty;
        /// <summary>
        /// Built once during initialization and shared by every store and restore call. Each call
        /// reopens the file through this map, so it reads what was last saved rather than an
        /// in-memory copy.
        /// </summary>
        private static ExeConfigurationFileMap _configFileMap = null;

        public static SpotColorIterationPersistence Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncObj)
                    {
                        // Checked again inside the lock so that two threads that both passed the
                        // outer check still create only one instance.
                        if (_instance == null)
                        {
                            _instance = new SpotColorIterationPersistence();
                            // Runs once, on the instance just created. Later reads of Instance
                            // return the existing object without preparing the file again.
                            _instance.InitPersistenceConfigurationFile();
                        }
                    }
                }
                return _instance;
            }
        }

        private void InitPersistenceConfigurationFile()
        {
            try
            {
                // Every later read and write goes to this per-suite app data path, not to the copy
                // in the application folder.
                _persistenceConfigFilePath = Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), _persistenceConfig);

                Configuration config;
                // An existing user file is kept as it is, so saved wizard values survive restarts.
                // The template is copied only when no user file exists.
                if (!File.Exists(_persistenceConfigFilePath))
                {
                    string sourcePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _persistenceConfig);

                    if (File.Exists(sourcePath))
                    {
                        File.Copy(sourcePath, _persistenceConfigFilePath, true);
                    }
                }

                _configFileMap = new ExeConfigurationFileMap();
                _configFileMap.ExeConfigFilename = _persistenceConfigFilePath;
                config = ConfigurationManager.OpenMappedExeConfiguration(_configFileMap, ConfigurationUserLevel.None);
                // Reached when there was no user file and no template to copy. Save creates the
                // file with these defaults. The restore methods index these keys directly, and a
                // key absent from the file makes them fail.
                if (!File.Exists(config.FilePath))
                {
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("Printer", Guid.Empty.ToString()));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("PrintSettings", Guid.Empty.ToString()));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("IsDotProofMode", "false"));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("ChartID", ""));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("SpotcolorName", ""));
                    // With a count of "0", the spot color restore looks up no SpotN keys until a
                    // store writes real ones.
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("SpotcolorSelectionCount", "0"));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("ProofStandard", Guid.Empty.ToString()));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("ColorTolerance", ""));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("ColorDifferenceFormula", "-1"));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("IsManualOptimizationMode", ""));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("MaximumNumberOfCycles", ""));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("GamutLowerTolerance", "-1"));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("GamutUpperTolerance", "-1"));
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement("IsDummyAvailable", "false"));
                    config.Save();
                }
            }
            catch (ConfigurationException configurationException)
            {
                Logging.LogException(configurationException);
            }
            catch (Exception exception)
            {
                Logging.LogException(exception);
            }
        }

        /// <summary>
        /// The argument is dereferenced outside the try, so it must not be null. A null dictionary
        /// makes the call do nothing. Existing keys are overwritten, new keys are appended, and
        /// nothing is removed. For example, saving three spots and then one leaves Spot1 and Spot2
        /// in the file, but a count of 1 means only Spot0 is read back.
        /// </summary>
        public void StoreIterationWizardPersistenceDataToConfigurationFile(SpotColorIterationPersistenceData spotColorIterationPersistenceData)
        {
            Dictionary<string, string> iterationWizardPersistenceData = spotColorIterationPersistenceData.IterationWizardPersistenceData;

            if (iterationWizardPersistenceData != null)
            {
                try
                {
                    Configuration config = ConfigurationManager.OpenMappedExeConfiguration(_configFileMap, ConfigurationUserLevel.None);
                    // This method never creates the file; that happens only during initialization.
                    // If the file is missing, the data is silently not saved.
                    if (config != null && File.Exists(config.FilePath))
                    {
                        foreach (KeyValuePair<string, string> keyValuePair in iterationWizardPersistenceData)
                        {
                            if (config.AppSettings.Settings[keyValuePair.Key] != null)
                            {
                                config.AppSettings.Settings[keyValuePair.Key].Value = keyValuePair.Value;
                            }
                            else
                            {
                                config.AppSettings.Settings.Add(new KeyValueConfigurationElement(keyValuePair.Key, keyValuePair.Value));
                            }
                        }
                        config.Save();
                    }
                }
                catch (Exception exception)
                {
                    Logging.LogException(exception);
                }
            }
        }

        /// <summary>
        /// Returns Printer and PrintSettings. Returns null when the file is missing or when any
        /// lookup fails, for example when a key was deleted from the file by hand.
        /// </summary>
        public SpotColorIterationPersistenceData RestoreSelectPrinterPagePersistenceDataFromAppConfig()
        {
            SpotColorIterationPersistenceData selectPrinterPagePersistenceData = null;
            try
            {
                Configuration config = ConfigurationManager.OpenMappedExeConfiguration(_configFileMap, ConfigurationUserLevel.None);

                if (config != null && File.Exists(config.FilePath))
                {
                    selectPrinterPagePersistenceData = new SpotColorIterationPersistenceData();
                    selectPrinterPagePersistenceData.AddIterationWizardPersistenceData("Printer", config.AppSettings.Settings["Printer"].Value);
                    selectPrinterPagePersistenceData.AddIterationWizardPersistenceData("PrintSettings", config.AppSettings.Settings["PrintSettings"].Value);
                }
            }
            catch (Exception exception)
            {
                Logging.LogException(exception);
                return null;
            }
            return selectPrinterPagePersistenceData;
        }

        public SpotColorIterationPersistenceData RestoreSelectSpotColorsPagePersistenceDataFromAppConfig()
        {
            SpotColorIterationPersistenceData selectSpotColorsPagePersistenceData = null;

            try
            {
                Configuration config = ConfigurationManager.OpenMappedExeConfiguration(_configFileMap, ConfigurationUserLevel.None);

                if (config != null && File.Exists(config.FilePath))
                {
                    selectSpotColorsPagePersistenceData = new SpotColorIterationPersistenceData();
                    // The stored SpotcolorSelectionCount string is also passed back to the caller,
                    // together with the SpotN entries read below.
                    selectSpotColorsPagePersistenceData.AddIterationWizardPersistenceData("IsDotProofMode", config.AppSettings.Settings["IsDotProofMode"].Value);
                    selectSpotColorsPagePersistenceData.AddIterationWizardPersistenceData("ChartID", config.AppSettings.Settings["ChartID"].Value);
                    selectSpotColorsPagePersistenceData.AddIterationWizardPersistenceData("SpotcolorName", config.AppSettings.Settings["SpotcolorName"].Value);
                    selectSpotColorsPagePersistenceData.AddIterationWizardPersistenceData("SpotcolorSelectionCount", config.AppSettings.Settings["SpotcolorSelectionCount"].Value);

                    // TryParse leaves 0 when the stored value is empty or not numeric, so no spot
                    // names are read in that case.
                    int selectedSpotcoloSelectionCount = 0;
                    int.TryParse(config.AppSettings.Settings["SpotcolorSelectionCount"].Value, out selectedSpotcoloSelectionCount);

                    // The "Spot{0}" pattern matches _spotStr in the data class. A stored count of
                    // "3" reads Spot0, Spot1 and Spot2. If any of these keys is missing, the
                    // lookup throws, the outer catch runs, and the whole result becomes null.
                    for (int spotIndex = 0; spotIndex < selectedSpotcoloSelectionCount; spotIndex++)
                    {
                        string spotColorName = string.Empty;
                        try
                        {
                            spotColorName = string.Format("Spot{0}", spotIndex);
                        }
                        catch (Exception)
                        {
                        }

                        if (!string.IsNullOrEmpty(spotColorName))
                        {
                            selectSpotColorsPagePersistenceData.AddIterationWizardPersistenceData(spotColorName, config.AppSettings.Settings[spotColorName].Value);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Logging.LogException(exception);
                return null;
            }
            return selectSpotColorsPagePersistenceData;
        }

        /// <summary>
        /// Unlike the other restore methods, this one never returns null. It returns an empty
        /// object when the file is missing or the read fails, so callers must check whether
        /// ProofStandard is present.
        /// </summary>
        public SpotColorIterationPersistenceData RestoreSelectProofStandardPagePersistenceDataFromAppConfig()
        {
            SpotColorIterationPersistenceData selectProofStainedardPagePersistenceData = new SpotColorIterationPersistenceData();
            try
            {
                Configuration config = ConfigurationManager.OpenMappedExeConfiguration(_configFileMap, ConfigurationUserLevel.None);
                if (config != null && File.Exists(config.FilePath))
                {
                    selectProofStainedardPagePersistenceData.AddIterationWizardPersistenceData("ProofStandard", config.AppSettings.Settings["ProofStandard"].Value);
                }
            }
            catch (Exception exception)
            {
                Logging.LogException(exception);
            }
            return selectProofStainedardPagePersistenceData;
        }

        /// <summary>
        /// Returns the four tolerance and optimization keys. Null is returned on a missing file or
        /// a failed lookup, as with the printer page.
        /// </summary>
        public SpotColorIterationPersistenceData RestoreMatchSpotColorsPagePersistenceDataFromAppConfig()
        {
            SpotColorIterationPersistenceData spotColorIterationPersistenceData = null;

            try
            {
                Configuration config = ConfigurationManager.OpenMappedExeConfiguration(_configFileMap, ConfigurationUserLevel.None);

                if (config != null && File.Exists(config.FilePath))
                {
                    spotColorIterationPersistenceData = new SpotColorIterationPersistenceData();
                    spotColorIterationPersistenceData.AddIterationWizardPersistenceData("ColorTolerance", config.AppSettings.Settings["ColorTolerance"].Value);
                    spotColorIterationPersistenceData.AddIterationWizardPersistenceData("ColorDifferenceFormula", config.AppSettings.Settings["ColorDifferenceFormula"].Value);
                    spotColorIterationPersistenceData.AddIterationWizardPersistenceData("IsManualOptimizationMode", config.AppSettings.Settings["IsManualOptimizationMode"].Value);
                    spotColorIterationPersistenceData.AddIterationWizardPersistenceData("MaximumNumberOfCycles", config.AppSettings.Settings["MaximumNumberOfCycles"].Value);
                }

            }
            catch (Exception exception)
            {
                Logging.LogException(exception);
                return null;
            }
            return spotColorIterationPersistenceData;
        }

        /// <summary>
        /// Returns the two gamut tolerances and IsDummyAvailable. The defaults written at first
        /// start are "-1", "-1" and "false".
        /// </summary>
        public SpotColorIterationPersistenceData RestoreGamutTolerancesPersistenceDataFromAppConfig()
        {
            SpotColorIterationPersistenceData spotColorIterationPersistenceData =null;

            try
            {
                Configuration config = ConfigurationManager.OpenMappedExeConfiguration(_configFileMap, ConfigurationUserLevel.None);

                if (config != null && File.Exists(config.FilePath))
                {
                    spotColorIterationPersistenceData = new SpotColorIterationPersistenceData();
                    spotColorIterationPersistenceData.AddIterationWizardPersistenceData("GamutLowerTolerance", config.AppSettings.Settings["GamutLowerTolerance"].Value);
                    spotColorIterationPersistenceData.AddIterationWizardPersistenceData("GamutUpperTolerance", config.AppSettings.Settings["GamutUpperTolerance"].Value);
                    spotColorIterationPersistenceData.AddIterationWizardPersistenceData("IsDummyAvailable", config.AppSettings.Settings["IsDummyAvailable"].Value);
                }
            }
            catch (Exception exception)
            {
                Logging.LogException(exception);
                return null;
            }
            return spotColorIterationPersistenceData;
        }
    }
}
