/*
 * Unified drying settings with no active drying time property, yet with an
 * IsActiveDryingTimeEnabled query, plus an IsActiveDryingEnabled query and an upgrade from legacy
 * settings.
 */
namespace QUARORIO.CPTypes.Printer
{
    public interface IEx900AdvancedPaperUnifiedDryingSettings
    {
        bool ActiveDryingEnabled { get; set; }

        bool FanDuringPrintingEnabled { get; set; }

        int ActiveDryingPower { get; set; }

        int AirDryingTime { get; set; }

        bool IsCustomMedia { get; set; }

        bool IsActiveDryingEnabled();

        bool IsActiveDryingPowerEnabled();

        bool IsAirDryingEnabled();

        bool IsFanDuringPrintingEnabled();

        bool IsActiveDryingTimeEnabled();

        /// <summary>
        /// Takes no arguments and returns nothing, so any source values must come from the
        /// implementation's own state.
        /// </summary>
        void UpgradeFromLegacySettings();
    }


}
