/*
 * Makes XmlSerializer read each repeated "Model" element of an EpsonSCS Manufacturer as an
 * EpPrinterModel, while the values are still stored in the base Models array.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Epson.HTM2.Capabilities
{
    [Serializable]
    [XmlRoot(ElementName = "Manufacturer", Namespace = "EpsonSCS")]
    public class EpManufacturer : Manufacturer
    {
        #region overridden: printer
        [XmlElement(ElementName = "Model", Type = typeof(EpPrinterModel))]
        public override Model[] Models { get { return base.Models; } set { base.Models = value; } }
        #endregion
    }
}
