/*
 * Declares two unified drying settings contracts with the same members: flags for active drying
 * and the fan during printing, integer power and times, a custom media flag, and queries telling
 * whether each control is enabled.
 */
namespace QUARORIO.CPTypes.Printer
{
    public interface IEpSCPx300AdvancedPaperUnifiedDryingSettings
    {
        bool ActiveDryingEnabled { get; set; }

        bool FanDuringPrintingEnabled { get; set; }

        int ActiveDryingPower { get; set; }

        int ActiveDryingTime { get; set; }

        int AirDryingTime { get; set; }

        bool IsCustomMedia { get; set; }

        /// <summary>
        /// These queries are separate members from the properties, and the interface does not tie
        /// their results to the stored values.
        /// </summary>
        bool IsFanDuringPrintingEnabled();
        bool IsActiveDryingPowerEnabled();
        bool IsAirDryingEnabled();
        bool IsActiveDryingTimeEnabled();
    }

    /// <summary>
    /// Its members match the x300 contract, but the two types are unrelated, so one cannot be used
    /// where the other is expected.
    /// </summary>
    public interface IEpSCPx500AdvancedPaperUnifiedDryingSettings
    {
        bool ActiveDryingEnabled { get; set; }

        bool FanDuringPrintingEnabled { get; set; }

        int ActiveDryingPower { get; set; }

        int ActiveDryingTime { get; set; }

        int AirDryingTime { get; set; }

        bool IsCustomMedia { get; set; }

        bool IsFanDuringPrintingEnabled();
        bool IsActiveDryingPowerEnabled();
        bool IsAirDryingEnabled();
        bool IsActiveDryingTimeEnabled();
    }
}
