/*
 * Builds MeasurementDevice instances from an XML string, an XML node, or a type and UV flag. The
 * XML paths return null when loading reports failure, instead of returning a partly filled device.
 */
namespace QUARORIO.CP.CaliContainers
{
    using System.Xml;

    public static class MeasurementDeviceFactory
    {
        /// <summary>
        /// A parse exception other than XmlException, such as an unknown device name, passes
        /// through to the caller.
        /// </summary>
        public static MeasurementDevice CreateDevice(string measurementDeviceXml)
        {
            MeasurementDevice measurementDevice = new MeasurementDevice();
            if (!measurementDevice.SetXml(measurementDeviceXml))
            {
                return null;
            }
            else
            {
                return measurementDevice;
            }
        }

        public static MeasurementDevice CreateDevice(XmlNode measurementDeviceXmlNode)
        {
            MeasurementDevice measurementDevice = new MeasurementDevice();
            if (!measurementDevice.SetXml(measurementDeviceXmlNode))
            {
                return null;
            }
            else
            {
                return measurementDevice;
            }
        }

        /// <summary>
        /// The software filter keeps its empty-string default.
        /// </summary>
        public static MeasurementDevice CreateDevice(MeasurementDeviceType type, bool uvFilter)
        {
            return new MeasurementDevice
                       {
                           DeviceType = type,
                           UVFilter = uvFilter
                       };
        }
    }
}
