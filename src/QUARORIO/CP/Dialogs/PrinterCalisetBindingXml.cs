using System.Xml.Serialization;
using QUARORIO.CP.Printer;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// A printer/calibration set binding as it travels to and from OpenColor: the printer's
    /// hardware configuration and its print mode settings, each as the binding's XML.
    /// </summary>
    public class PrinterCalisetBindingXml
    {
        [XmlElement(ElementName = "printerHardwareXml")]
        public string PrinterHardwareXml;

        [XmlElement(ElementName = "printerSettingsXml")]
        public string PrinterSettingsXml;

        public PrinterCalisetBindingXml()
        {
        }

        public PrinterCalisetBindingXml(PrinterCalisetBinding binding)
        {
            PrinterHardwareXml = binding.GetHardwareXml();
            PrinterSettingsXml = binding.GetSettingsXml();
        }
    }
}
