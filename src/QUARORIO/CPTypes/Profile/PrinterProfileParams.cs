/*
 * Carries a printer profile's measurement device type. It is filled either by XmlSerializer under
 * the root element PrinterProfileParams, or by SetXml through the project's attribute-driven
 * filler.
 */
using QUARORIO.ColorDomain;
using QUARORIO.Tools.XML;
using System.Xml.Serialization;

namespace QUARORIO.CPTypes.Profile
{
    [XmlRoot(@"PrinterProfileParams")]
	public class PrinterProfileParams
	{
        #region Constructors

        public PrinterProfileParams()
        {
            // Stays OTHERS until SetXml or the setter replaces it.
            DeviceType = DeviceType.OTHERS;
        }

        #endregion

        #region Methods
        /// <summary>
        /// HISTORIC-VALUE: Converts xml data to PrinterProfileParams.
        /// </summary>
        public void SetXml(string xml)
        {
            // For this filler, the QUARORIOXmlSerializeProperty attribute on DeviceType names the
            // node DeviceType under MeasurementParams.
            QUARORIOXmlSerializableAttribute.FillObject(xml, this);
        }

        #endregion Methods

        #region Properties
        [XmlElement("MeasurementParams/DeviceType")]
        [QUARORIOXmlSerializeProperty(NodePath = "MeasurementParams", NodeName = "DeviceType")]
		public DeviceType DeviceType { get; set; }

        #endregion Properties
    }
}
