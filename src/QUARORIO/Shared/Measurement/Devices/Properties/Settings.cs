namespace QUARORIO.Shared.Measurement.Devices.Properties
{
    /// <summary>
    /// User settings of the measuring devices, kept between sessions in the user's config file.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Name of a QUARORIODeviceConstants.PatchIntensity member.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Auto")]
        public string PatchIntensity
        {
            get { return ((string)(this["PatchIntensity"])); }
            set { this["PatchIntensity"] = value; }
        }

        /// <summary>
        /// Patches the i1iO measures between two calibrations; 0 means no limit.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public uint MeasurementsBetweenRecalibration_Limit_iO
        {
            get { return ((uint)(this["MeasurementsBetweenRecalibration_Limit_iO"])); }
            set { this["MeasurementsBetweenRecalibration_Limit_iO"] = value; }
        }

        /// <summary>
        /// Name of a QUARORIODeviceConstants.TableMeasurementModes member.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("StandardMeasure")]
        public string TableMeasurementMode
        {
            get { return ((string)(this["TableMeasurementMode"])); }
            set { this["TableMeasurementMode"] = value; }
        }
    }
}
