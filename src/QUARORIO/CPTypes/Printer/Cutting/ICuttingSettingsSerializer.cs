/*
 * Converts cutting settings to and from XML strings, filters a blade list down to supported
 * blades, saves blade presets and exposes the current settings.
 */
using static QUARORIO.CPTypes.Printer.Cutting.Blades;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.Printer.Cutting
{
    public interface ICuttingSettingsSerializer
    {
        /// <summary>
        /// Takes the offered blade list, such as the one from ICuttingPrinterModel, and returns the
        /// supported subset.
        /// </summary>
        IList<BladeType> GetSupportedBladesFromOfferedSet(IList<BladeType> bladeCollection);

        ICuttingSettings GetProperties(ICuttingSettings settingsXml);

        ICuttingSettings CreateSettings(string settingsXml);

        string GetSettingsXml(ICuttingSettings settings);

        string GetSettingsXml(BladeType blade);

        /// <summary>
        /// The blade and flag arguments match the CurrentBlade and IsPreference members of
        /// ICuttingSettings.
        /// </summary>
        string GetSettingsXml(BladeType blade, bool isPreference);

        void SaveBladePreset(ICuttingSettings settings);

        ICuttingSettings CurrentSettings { get; }
    }
}
