/*
 * Binds the MiJvModel element of the Mimaki XML configuration to the shared Model; every override
 * here just forwards to the base property.
 */
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Mimaki.JV33
{
    [XmlRoot(ElementName = "MiJvModel", Namespace = "Mimaki")]
    public class MiJvModel : Model
    {
        public override string Name
        {
            get { return base.Name; } 
            set { base.Name = value; } 
        }

        /// <summary>
        /// Each Paper element is read as a MiJvPaper, and each PrintMode element below as a
        /// MiJvPrintMode, yet both are stored in the base arrays.
        /// </summary>
        [XmlElement(ElementName = "Paper", Type = typeof(MiJvPaper))]
        public override Printer.Paper[] Papers
        {
            get { return base.Papers; } 
            set { base.Papers = value; } 
        }

        [XmlElement(ElementName = "PrintMode", Type = typeof(MiJvPrintMode))]
        public override PrintMode[] PrintModes
        {
            get { return base.PrintModes; } 
            set { base.PrintModes = value; } 
        }
    }
}
