namespace QUARORIO.PrnService.Properties
{
    /// <summary>
    /// The application settings of the print service driver, with their default values. A value
    /// set in the program's configuration file takes precedence over the default.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Copies the non-square scale factors of the calibration onto jobs for the Roland LG/RMO
        /// models (RlExecutorPrintJob).
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NonSquareRolandLG
        {
            get
            {
                return ((bool)(this["NonSquareRolandLG"]));
            }
        }
    }
}
