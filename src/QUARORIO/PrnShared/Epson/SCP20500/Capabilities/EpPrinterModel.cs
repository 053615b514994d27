/*
 * Model entry for XML binding that tells the serializer which concrete types to use: InkSet, Paper
 * and PrintMode elements become EpInkSet, EpPaper and EpPrintMode. The getters and setters only
 * forward to the base arrays.
 */
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Epson.SCP20500.Capabilities
{
    [XmlRoot(ElementName = "Model", Namespace = "EpsonSCP")]
    public class EpPrinterModel : Printer.Model
    {
        [XmlElement(ElementName = "InkSet", Type = typeof(EpInkSet))]
        public override Printer.InkSet[] InkSets { get { return base.InkSets; } set { base.InkSets = value; } }

        [XmlElement(ElementName = "Paper", Type = typeof(EpPaper))]
        public override Printer.Paper[] Papers { get { return base.Papers; } set { base.Papers = value; } }

        [XmlElement(ElementName = "PrintMode", Type = typeof(EpPrintMode))]
        public override Printer.PrintMode[] PrintModes { get { return base.PrintModes; } set { base.PrintModes = value; } }

        public override string Name { get { return base.Name; } set { base.Name = value; } }
    }
}
