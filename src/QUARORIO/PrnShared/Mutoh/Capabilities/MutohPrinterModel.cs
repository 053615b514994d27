/*
 * Maps the "Model" element of the Mutoh configuration XML. The overrides give concrete XmlElement
 * types, so ink sets, papers and print modes deserialize as their Mutoh subclasses. MutohPrinting
 * relies on this when it casts print modes to MutohPrintMode.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Mutoh.Capabilities
{
    [XmlRoot(ElementName = "Model", Namespace = "MutohVJ")]
    public class MutohPrinterModel : global::QUARORIO.PrnShared.Printer.Model
    {
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        [XmlElement(ElementName = "InkSet", Type = typeof(MutohInkSet))]
        public override InkSet[] InkSets
        {
            get { return base.InkSets; }
            set { base.InkSets = value; }
        }

        [XmlElement(ElementName = "Paper", Type = typeof(MutohPaper))]
        public override Paper[] Papers
        {
            get { return base.Papers; }
            set { base.Papers = value; }
        }

        /// <summary>
        /// Without this Type, print modes would be read as the base PrintMode, and the Mutoh
        /// filters would skip them.
        /// </summary>
        [XmlElement(ElementName = "PrintMode", Type = typeof(MutohPrintMode))]
        public override PrintMode[] PrintModes
        {
            get { return base.PrintModes; }
            set { base.PrintModes = value; }
        }
    }
}
