/*
 * Model type for the "RolandLEC" namespace. The overrides keep the data in the base Model and only
 * attach XmlElement types, so ink sets, papers and print modes deserialize as RlInkSet, RlPaper
 * and RlPrintMode. Unlike Rl2PrinterModel, it has no rotary configurations.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Roland.VersaUV.Capabilities
{

    [XmlRoot(ElementName = "Model", Namespace = "RolandLEC")]
    public class RlPrinterModel : Model
    {

        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        [XmlElement(ElementName = "InkSet", Type = typeof(RlInkSet))]
        public override InkSet[] InkSets
        {
            get { return base.InkSets; }
            set { base.InkSets = value; }
        }

        [XmlElement(ElementName = "Paper", Type = typeof(RlPaper))]
        public override Paper[] Papers
        {
            get { return base.Papers; }
            set { base.Papers = value; }
        }

        [XmlElement(ElementName = "PrintMode", Type = typeof(RlPrintMode))]
        public override PrintMode[] PrintModes
        {
            get { return base.PrintModes; }
            set { base.PrintModes = value; }
        }

    }

}
