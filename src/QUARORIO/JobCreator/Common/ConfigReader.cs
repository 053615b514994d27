/*
 * Reads appSettings values from the configuration of the calling assembly's DLL in the suite's
 * root bin folder. The default comes back when the key is absent or reading fails; the integer
 * reader also returns it when the text does not parse.
 */
using System;
using System.IO;
using System.Configuration;
using System.Reflection;
using BasicTools.Logging;
using QUARORIO.BasicTools;

namespace QUARORIO.JobCreator.Common
{
    public static class ConfigReader
    {
        public static int ReadIntFromConfig(string configType, int defaultValue)
        {
            int value;
            // The default is passed on as text, so a missing key parses back to the default. Text
            // such as "abc" fails TryParse and also gives the default.
            if (int.TryParse((ReadFromConfig(configType, defaultValue.ToString())), out value))
            {
                return value;
            }
            return defaultValue;
        }

        public static string ReadFromConfig(string configType, string defaultValue)
        {
            try
            {
                string configurationFile = Assembly.GetCallingAssembly().GetName().Name + ".dll";

                Configuration config = ConfigurationManager.OpenExeConfiguration(Path.Combine(SoftwareSuiteEnvironment.GetRootBinPathForSuite(), configurationFile));

                if (config.AppSettings.Settings[configType] != null)
                {
                    return config.AppSettings.Settings[configType].Value;
                }

                return defaultValue;
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                return defaultValue;
            }
        }
    }
}
