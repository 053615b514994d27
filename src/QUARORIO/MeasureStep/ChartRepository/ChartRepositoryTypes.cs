/*
 * Declares the enumerations that chart repository data uses when it goes through XmlSerializer,
 * plus an internal hook for normalizing chart objects against a RepositoryRoot.
 */
using System.Xml.Serialization;

namespace QUARORIO.MeasureStep.ChartRepository
{
    #region Enumerations

    public enum AvailChartType
    {
        /// <summary>
        /// XmlEnum fixes the text written to XML, so renaming the member does not change stored
        /// documents as long as the attribute string stays the same.
        /// </summary>
        [XmlEnum("Linearization")]
        Linearization,

        [XmlEnum("Calibration")]
        Calibration,
        /// <summary>
        /// This member has no XmlEnum, so XmlSerializer writes its member name as it stands.
        /// </summary>
        ALL_CHARTS
    }

    /// <summary>
    /// No member here has an XmlEnum attribute, so serialized values are the member names
    /// themselves, and renaming a member changes the XML text.
    /// </summary>
    public enum AvailFileFormat
    {
        Tiff,
        Pdf,
        ALL_FORMATS
    }

    public enum AvailMeasurementDevice
    {
        [XmlEnum("GretagMacbethSpectroscan")]
        GretagMacbethSpectroscan,

        [XmlEnum("GretagMacbethEyeOne_iO")]
        GretagMacbethEyeOne_iO,

        [XmlEnum("GretagMacbethEyeOne")]
        GretagMacbethEyeOne,

        [XmlEnum("GretagMacbethICColor")]
        GretagMacbethICColor,

        [XmlEnum("GretagMacbethISis")]
        GretagMacbethISis,

        [XmlEnum("XRiteDTP20")]
        XRiteDTP20,

        [XmlEnum("XRiteDTP41")]
        XRiteDTP41,

        [XmlEnum("XRiteDTP70")]
        XRiteDTP70,

        [XmlEnum("BarbieriSpectroLFP")]
        BarbieriSpectroLFP,

        [XmlEnum("BarbieriSpectroSwing")]
        BarbieriSpectroSwing,

        [XmlEnum("BarbieriSpectroPad")]
        BarbieriSpectroPad,

        [XmlEnum("GretagMacbethISis2")]
        GretagMacbethISis2,

        [XmlEnum("KonicaMinoltaFD9")]
        KonicaMinoltaFD9,

        [XmlEnum("I13")]
        I13,
        
        [XmlEnum("IO3")]
        IO3,
        /// <summary>
        /// The last member has no XmlEnum attribute, unlike the ones above it, so its serialized
        /// form is its member name.
        /// </summary>
        Xrite500Series,
    }

    #endregion
    #region INormalizeable4Chart Interface

    /// <summary>
    /// Internal, so only this assembly can implement it, and Normalize receives the RepositoryRoot
    /// the chart belongs to.
    /// </summary>
    internal interface INormalizeable4Chart
    {
        void Normalize(RepositoryRoot rt);
    }

    #endregion
}
