/*
 * Maps a root "Manufacturer" element in the "EpsonSCP" XML namespace; Models overrides the base
 * property only to attach serialization attributes, and both accessors pass straight through to
 * the base storage.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Epson.SCPx500.Capabilities
{
    /// <summary>
    /// Top of the configuration XML; Models sets the concrete model type to EpPrinterModel.
    /// </summary>
    [XmlRoot(ElementName = "Manufacturer", Namespace = "EpsonSCP")]
	[Serializable]
    public class EpManufacturer : QUARORIO.PrnShared.Printer.Manufacturer
    {
        #region XML serialization
        /// <summary>
        /// Type makes XmlSerializer create an EpPrinterModel for each "Model" element instead of
        /// the declared Model type.
        /// </summary>
        [XmlElement(ElementName = "Model", Type = typeof(EpPrinterModel))]
        public override Model[] Models
        {
            get
            {
                return base.Models;
            }
            set
            {
                // Deserialized models are kept in the base property, so base-class code sees them.
                base.Models = value;
            }
        }
        #endregion
    }
}
