/*
 * Manufacturer entry for XML binding in the EpsonSCP namespace; each Model element is read and
 * written as an EpPrinterModel.
 */
using System;
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Epson.SCP20500.Capabilities
{
    [Serializable]
    [XmlRoot(ElementName = "Manufacturer", Namespace = "EpsonSCP")]
    public class EpManufacturer : Printer.Manufacturer
    {
        [XmlElement(ElementName = "Model", Type = typeof(EpPrinterModel))]
        public override Printer.Model[] Models { get { return base.Models; } set { base.Models = value; } }
    }
}
