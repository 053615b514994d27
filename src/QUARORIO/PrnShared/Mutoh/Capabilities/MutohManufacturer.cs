/*
 * Serves as the root "Manufacturer" element of the Mutoh configuration XML in the "MutohVJ"
 * namespace.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Mutoh.Capabilities
{
    [Serializable]
    [XmlRoot(ElementName = "Manufacturer", Namespace = "MutohVJ")]
    public class MutohManufacturer : global::QUARORIO.PrnShared.Printer.Manufacturer
    {
        /// <summary>
        /// Makes XmlSerializer build every "Model" element as a MutohPrinterModel, so the
        /// Mutoh-specific members below it are read.
        /// </summary>
        [XmlElement(ElementName = "Model", Type = typeof(MutohPrinterModel))]
        public override Model[] Models
        {
            get { return base.Models; }
            set { base.Models = value; }
        }
    }
}
