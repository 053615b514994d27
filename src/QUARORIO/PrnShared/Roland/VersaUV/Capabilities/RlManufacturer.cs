/*
 * Root <Manufacturer> type for the "RolandLEC" namespace. Its Models override only makes each
 * <Model> element deserialize as RlPrinterModel, with the values kept in the base class.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Roland.VersaUV.Capabilities
{

    #region Printer

    [XmlRoot(ElementName = "Manufacturer", Namespace = "RolandLEC")]
    [Serializable]
    public class RlManufacturer : Manufacturer
    {

        [XmlElement(ElementName = "Model", Type = typeof(RlPrinterModel))]
        public override Model[] Models
        {
            get { return base.Models; }
            set { base.Models = value; }
        }

    }
    #endregion
}
