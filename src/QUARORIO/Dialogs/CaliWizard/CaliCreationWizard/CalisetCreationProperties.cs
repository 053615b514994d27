/*
 * Holds the name, version and comment of a calibration set being created, and derives an output
 * condition name from the name and version.
 */
using QUARORIO.Localized.Resources;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using System.Xml.Serialization;

namespace QUARORIO.Dialogs.CaliWizard.CaliCreationWizard
{
    /// <summary>
    /// Serialized through the QUARORIO XML attributes under a "Calibrationset" node, holding Name,
    /// Version and Comment.
    /// </summary>
    [QUARORIOXmlSerializable(NodeName = "Calibrationset")]
    public class CalisetCreationProperties
    {
        /// <summary>
        /// All three properties share this enum group and the "Calibration Set" category. The
        /// display attribute names Properties.Resources and the search-value keys for localized
        /// text, and the Priority values 10, 9 and 8 rank Name, Version and Comment.
        /// </summary>
        [QUARORIOEnumGroup(new string[] { "CalisetCreationProperties" })]
        [QUARORIODisplay("Name", "Calibration Set", "Calibration Set Name", Priority = 10, ResourceType = typeof(Properties.Resources), DisplayNameSearchValue = "CaliCreationName", CategoryNameSearchValue = "CaliCreationCalibrationSet", DisplayDescriptionSearchValue = "CaliCreationNameDescription")]
        [QUARORIOXmlSerializeProperty(NodeName = "Name")]
        public string Name { get { return _name; } set { _name = value; } }

        [QUARORIOEnumGroup(new string[] { "CalisetCreationProperties" })]
        [QUARORIODisplay("Version", "Calibration Set", "Calibration Set Version", Priority = 9, ResourceType = typeof(Properties.Resources), DisplayNameSearchValue = "CaliCreationVersion", CategoryNameSearchValue = "CaliCreationCalibrationSet", DisplayDescriptionSearchValue = "CaliCreationVersionDescription")]
        [QUARORIOXmlSerializeProperty(NodeName = "Version")]
        public string Version { get { return _version; } set { _version = value; } }

        [QUARORIOEnumGroup(new string[] { "CalisetCreationProperties" })]
        [QUARORIODisplay("Comment", "Calibration Set", "Calibration Set Comment", Priority = 8, ResourceType = typeof(Properties.Resources), DisplayNameSearchValue = "CaliCreationComment", CategoryNameSearchValue = "CaliCreationCalibrationSet", DisplayDescriptionSearchValue = "CaliCreationCommentDescription")]
        [QUARORIOXmlSerializeProperty(NodeName = "Comment")]
        public string Comment { get { return _comment; } set { _comment = value; } }

        [XmlIgnore]
        public string OutputConditionName
        {
            // Computed on each read from the current name and version, and marked XmlIgnore, so it
            // is never stored and always follows the latest values.
            get { return CP.Dialogs.OpenColorOutputCondition.GetName(_name, _version); }
        }


        private string _name = string.Empty;
        /// <summary>
        /// New sets start with version "V1" and an empty name and comment, so OutputConditionName
        /// is built from an empty name until one is set.
        /// </summary>
        private string _version = "V1";
        private string _comment = string.Empty;

    }
}
