using System;
using System.Configuration;
using System.Globalization;
using System.Reflection;

namespace QUARORIO.BasicTools
{
    /// <summary>
    /// Switches of an assembly, read from the appSettings of the assembly's own configuration file
    /// (the file named after the assembly with ".config" appended). A key that is missing, or a
    /// configuration file that is missing or unreadable, gives the default value.
    /// </summary>
    public abstract class AssemblyConfig
    {
        private readonly KeyValueConfigurationCollection _settings;

        protected AssemblyConfig(Assembly assembly)
        {
            try
            {
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(assembly.Location);
                _settings = configuration.AppSettings.Settings;
            }
            catch (ConfigurationErrorsException)
            {
                _settings = null;
            }
        }

        protected T GetValue<T>(string key, T defaultValue)
        {
            KeyValueConfigurationElement element = _settings != null ? _settings[key] : null;
            if (element == null || string.IsNullOrEmpty(element.Value))
            {
                return defaultValue;
            }

            try
            {
                return (T)Convert.ChangeType(element.Value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return defaultValue;
            }
        }
    }
}
