using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using BasicTools.Logging;
using QUARORIO.BasicTools;
using QUARORIO.CPTypes.Printer.Cutting;
using static QUARORIO.CPTypes.Printer.Cutting.Blades;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.Serialization;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;

namespace QUARORIO.Printers.Roland.Versa
{
    /// <summary>
    /// Used to serialize Roland cutting settings
    /// </summary>
    public class RolandCuttingDescriptor : ICuttingSettingsSerializer
    {
        /// <summary>
        /// A single shared instance: GetProperties, CurrentSettings and the error fallback of
        /// CreateSettings all return this same object.
        /// </summary>
        private RolandCuttingSettings _cuttingSettings;

        /// <summary>
        /// Default constructor
        /// </summary>
        public RolandCuttingDescriptor()
        {
            _cuttingSettings = new RolandCuttingSettings();
        }

        /// <summary>
        /// Validates the blades in the collection and returns only the supported ones
        /// </summary>
        /// <param name="bladeCollection">The collection of blades which should be validated</param>
        /// <returns>The collection containing only the validated blades</returns>
        public IList<BladeType> GetSupportedBladesFromOfferedSet(IList<BladeType> bladeCollection)
        {
            // Every offered blade is accepted unchanged.
            return bladeCollection;
        }

        /// <summary>
        /// Gets the xml settings from source (PrnShared settings)
        /// </summary>
        /// <param name="src">The PrnShared settings</param>
        /// <returns>The Roland settings xml</returns>
        public string GetSettingsXml(ICuttingSettings src)
        {
            if (src is RolandCuttingSettings)
            {
                return ((RolandCuttingSettings)src).GetXml();
            }
            // Settings of any other type serialize to an empty string.
            return String.Empty;
        }

        /// <summary>
        /// Creates a settings descriptor for Roland with default values for the given blade
        /// </summary>
        /// <param name="blade">The blade type to be in the settings</param>
        /// <returns>The xml descriptor</returns>
        public string GetSettingsXml(BladeType blade)
        {
            return GetSettingsXml(blade, false);
        }

        /// <summary>
        /// Creates a settings descriptor for Roland with default values for the given blade
        /// </summary>
        /// <param name="blade">The blade type to be in the settings</param>
        /// <param name="isPreference">if used for default printer settings or for default proof blade</param>
        /// <returns>The xml descriptor</returns>
        public string GetSettingsXml(BladeType blade, bool isPreference)
        {
            // This mutates the shared CurrentSettings, so the blade and preference flag stay set
            // for later callers.
            CurrentSettings.CurrentBlade = blade;
            CurrentSettings.IsPreference = isPreference;
            return (CurrentSettings as RolandCuttingSettings).GetXml();
        }

        /// <summary>
        /// Retrieves the blade type from the settings xml
        /// </summary>
        /// <param name="settingsXml">The settings descriptor</param>
        /// <returns>The blade type</returns>
        public BladeType GetBladeFromCuttingDescription(string settingsXml)
        {
            if (string.IsNullOrEmpty(settingsXml))
            {
                // Empty or unreadable XML falls back to the automatic blade.
                return BladeType.Roland_AutomaticBlade;
            }
            ICuttingSettings settings = CreateSettings(settingsXml);
            if (settings == null)
            {
                return BladeType.Roland_AutomaticBlade;
            }
            return settings.CurrentBlade;
        }

        /// <summary>
        /// Returns the current values as an implementer of ICuttingSettings interface
        /// </summary>
        /// <returns>Reference to the stored cutting settings</returns>
        public ICuttingSettings GetProperties(ICuttingSettings settings)
        {
            if (settings == null)
            {
                return null;
            }
            // The caller's settings are copied into the shared instance; the returned object is
            // not the one passed in.
            _cuttingSettings.CopyFrom(settings);
            return _cuttingSettings;
        }

        /// <summary>
        /// Creates Roland settings object using the xml descriptor
        /// </summary>
        /// <param name="settingsXml">The settings xml</param>
        /// <returns>The Roland settings object</returns>
        public ICuttingSettings CreateSettings(string settingsXml)
        {
            if (string.IsNullOrEmpty(settingsXml))
            {
                return null;
            }
            try
            {
                RolandCuttingSettings rlSettings = new RolandCuttingSettings();
                // The XML is read as an interface-serialized fragment and then copied into a new
                // Roland object, so the result does not share state with CurrentSettings.
                InterfaceSerializerFromPrnShared<IcpCuttingSettings> logObj = Helper.XmlFragment2Object<InterfaceSerializerOfIcpCuttingSettings>(settingsXml);
                ICuttingSettings cutSettings = (ICuttingSettings)logObj.Node;
                rlSettings.CopyFrom(cutSettings);
                return rlSettings;
            }
            catch (InvalidOperationException exc)
            {
                Logging.LogException(exc);
                // Malformed XML returns the shared current settings rather than null; only null or
                // empty input yields null.
                return CurrentSettings;
            }
            catch (XmlException exc)
            {
                Logging.LogException(exc);
                return CurrentSettings;
            }
        }

        /// <summary>
        /// Saves a blade preset to the cutting settings xml
        /// </summary>
        /// <param name="settings">The settings to be saved</param>
        public void SaveBladePreset(ICuttingSettings settings)
        {
            // Presets are written to a fixed file in the suite's app data folder; that file must
            // exist, or Load throws.
            string settingsPathCutting = Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), "PrinterSettings\\CuttingPrinterDefaults.xml");

            XmlDocument doc = new XmlDocument();
            doc.Load(settingsPathCutting);
            RolandCuttingSettings cSettings = settings as RolandCuttingSettings;

            string bladeString = cSettings.CurrentBlade.ToString();
            // The node is chosen by the blade enum name; if no node exists for the blade, the next
            // line throws NullReferenceException.
            XmlNode bladeNode = doc.SelectSingleNode("/Printers/Defaults/InterfaceSerializerOfIcpCuttingSettings[CurrentBlade = '"+ bladeString +"']");
            // CustomSettings is stored as its integer value, not its enum name.
            bladeNode.SelectSingleNode("CustomSettings").InnerText = ((int) cSettings.CustomSettings).ToString();
            bladeNode.SelectSingleNode("CurrentBladeName").InnerText = cSettings.CurrentBladeName;
            bladeNode.SelectSingleNode("Offset").InnerText = cSettings.Offset.ToString(CultureInfo.InvariantCulture);
            bladeNode.SelectSingleNode("Pressure").InnerText = cSettings.Pressure.ToString();
            bladeNode.SelectSingleNode("Speed").InnerText = cSettings.Speed.ToString();
            bladeNode.SelectSingleNode("CutPasses").InnerText = cSettings.CutPasses.ToString();
            // Booleans are written in lower case to match XML boolean text ("true"/"false").
            bladeNode.SelectSingleNode("UsePerforation").InnerText = cSettings.UsePerforation.ToString().ToLower();
            // Decimal values use the invariant culture so the file does not depend on the user's
            // locale.
            bladeNode.SelectSingleNode("PerforationCutLenght").InnerText = cSettings.PerforationCutLenght.ToString(CultureInfo.InvariantCulture);
            bladeNode.SelectSingleNode("PerforationBarLenght").InnerText = cSettings.PerforationBarLenght.ToString(CultureInfo.InvariantCulture);
            bladeNode.SelectSingleNode("PerforationBarPressure").InnerText = cSettings.PerforationBarPressure.ToString();
            doc.Save(settingsPathCutting);
        }

        /// <summary>
        /// Gets a reference to the instance of the settings object, the properties of which are feeding the propertygrid
        /// </summary>
        public ICuttingSettings CurrentSettings
        {
            get
            {
                return _cuttingSettings;
            }
        }
    }
    
}
