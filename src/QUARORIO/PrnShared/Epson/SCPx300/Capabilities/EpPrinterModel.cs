using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Epson.SCPx300.Capabilities
{
    /// <summary>
    /// A epson Model
    /// </summary>
    [XmlRoot(ElementName = "Model", Namespace = "EpsonSCP")]
    public class EpPrinterModel : Model
    {
        /// <summary>
        /// The name of this Model
        /// </summary>
        public override string Name
        {
            // This override adds no XML attribute, so Name keeps whatever mapping the base class
            // gives it.
            set { base.Name = value; }
            get { return base.Name; }
        }

        /// <summary>
        /// The list of ink sets valid on this Model 
        /// </summary>
        [XmlElement(ElementName = "InkSet", Type = typeof(EpInkSet))]
        public override InkSet[] InkSets
        {
            // The Type argument makes XmlSerializer read each InkSet element as EpInkSet, so the
            // Epson-specific fields are read as well.
            set { base.InkSets = value; }
            get { return base.InkSets; }
        }
        /// <summary>
        /// The list of papers valid on this Model
        /// </summary>
        [XmlElement(ElementName = "Paper", Type = typeof(EpPaper))]
        public override Paper[] Papers
        {
            // Each Paper element is read as EpPaper; EpCpPrintJobPageCalisetHwSettings only goes
            // on for papers of that type.
            set { base.Papers = value; }
            get { return base.Papers; }
        }

        /// <summary>
        /// The list of print modes valid on this Model
        /// </summary>
        [XmlElement(ElementName = "PrintMode", Type = typeof(EpPrintMode))]
        public override PrintMode[] PrintModes
        {
            // Each PrintMode element is read as EpPrintMode, so these modes can be cast to
            // EpPrintMode downstream.
            set { base.PrintModes = value; }
            get { return base.PrintModes; }
        }
    }

}
