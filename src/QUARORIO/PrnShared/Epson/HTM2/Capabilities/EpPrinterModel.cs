/*
 * The overrides forward every read and write straight to the base model's storage, so the base
 * model sees the same arrays. They exist only to carry serializer attributes. Name adds no
 * attribute of its own.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnShared.Epson.HTM2.Capabilities
{
    /// <summary>
    /// Printer model whose arrays are bound to the concrete printer-specific types, so the
    /// serializer can create the right classes on read.
    /// </summary>
    [XmlRoot(ElementName = "Model", Namespace = "EpsonSCS")]
    public class EpPrinterModel : Model
    {
        #region overridden: Model
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        /// <summary>
        /// Each ink set is read and written as an "InkSet" element holding an EpInkSet. Papers and
        /// PrintModes below follow the same pattern with EpPaper and EpPrintMode.
        /// </summary>
        [XmlElement(ElementName = "InkSet", Type = typeof(EpInkSet))]
        public override InkSet[] InkSets
        {
            get { return base.InkSets; }
            set { base.InkSets = value; }
        }

        [XmlElement(ElementName = "Paper", Type = typeof(EpPaper))]
        public override Paper[] Papers
        {
            get { return base.Papers; }
            set { base.Papers = value; }
        }

        [XmlElement(ElementName = "PrintMode", Type = typeof(EpPrintMode))]
        public override PrintMode[] PrintModes
        {
            get { return base.PrintModes; }
            set { base.PrintModes = value; }
        }
        #endregion
    }
}
