/*
 * Default values and settings-store names for the cleanup of measurement output data: cleanup is
 * off by default with a 60-day period, and it is stored under one setting group and two keys.
 */
namespace QUARORIO.CPTypes.MeasurementFolder
{
    /// <summary>
    /// Constants for measurement folder related settings
    /// </summary>
    public class MeasurementFolder
    {
        public const bool DEFAULT_CLEANUP_ENABLED = false;
        public const int DEFAULT_CLEANUP_AFTER_DAYS = 60;
        public const string SETTING_GROUP_MEASUREMENT_FOLDER = "MeasurementOutputDataFolder";
        public const string SETTING_KEY_ENABLE_CLEANUP = "EnableMeasurementOutputDataCleanup";
        public const string SETTING_KEY_CLEANUP_PERIOD_DAYS = "MeasurementOutputDataCleanupPeriodDays";
    }
}
