using System.Xml;

namespace QUARORIO.PrinterProfile
{
    /// <summary>
    /// What the MX engine tells of a profile: the measurement device type it was measured with
    /// (the name of a QUARORIO.ColorDomain.DeviceType member) and the chart group of its test chart.
    /// Read from the profile parameters document (PrinterProfileParams).
    /// </summary>
    public class ProfileData
    {
        public ProfileData()
        {
            DeviceType = string.Empty;
            ChartGroup = string.Empty;
        }

        /// <summary>
        /// MeasurementParams/DeviceType of the document; empty when it has none.
        /// </summary>
        public string DeviceType { get; set; }

        /// <summary>
        /// MeasurementParams/ChartGroup of the document; empty when it has none.
        /// </summary>
        public string ChartGroup { get; set; }

        /// <summary>
        /// The data of a PrinterProfileParams document; an empty document gives empty data.
        /// </summary>
        public static ProfileData FromXml(string xml)
        {
            ProfileData data = new ProfileData();
            if (string.IsNullOrEmpty(xml))
            {
                return data;
            }
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(xml);
            XmlNode deviceType = doc.SelectSingleNode("/PrinterProfileParams/MeasurementParams/DeviceType");
            XmlNode chartGroup = doc.SelectSingleNode("/PrinterProfileParams/MeasurementParams/ChartGroup");
            data.DeviceType = deviceType == null ? string.Empty : deviceType.InnerText.Trim();
            data.ChartGroup = chartGroup == null ? string.Empty : chartGroup.InnerText.Trim();
            return data;
        }
    }
}
