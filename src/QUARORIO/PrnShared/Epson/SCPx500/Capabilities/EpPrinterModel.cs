/*
 * Binds the SCPx500 model XML to this namespace's types. Each override only forwards to the base
 * class and carries an XmlElement attribute with a Type. That attribute tells XmlSerializer to
 * read and write InkSet, Paper and PrintMode elements as EpInkSet, EpPaper and EpPrintMode, so
 * their added EpsonSCP members are read and written too.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Epson.SCPx500.Capabilities
{
	[XmlRoot(ElementName = "Model", Namespace = "EpsonSCP")]
    public class EpPrinterModel : QUARORIO.PrnShared.Printer.Model
    {
        #region IPrinterModel Members

        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        /// <summary>
        /// Each array entry is written under the element name InkSet, and on reading each InkSet
        /// element becomes an EpInkSet.
        /// </summary>
        [XmlElement(ElementName = "InkSet", Type = typeof(EpInkSet))]
        public override QUARORIO.PrnShared.Printer.InkSet[] InkSets
        {
            get
            {
                return base.InkSets;
            }
            set
            {
                base.InkSets = value;
            }
        }

        [XmlElement(ElementName = "Paper", Type = typeof(EpPaper))]
        public override QUARORIO.PrnShared.Printer.Paper[] Papers
        {
            get
            {
                return base.Papers;
            }
            set
            {
                base.Papers = value;
            }
        }

        [XmlElement(ElementName = "PrintMode", Type = typeof(EpPrintMode))]
        public override QUARORIO.PrnShared.Printer.PrintMode[] PrintModes
        {
            get
            {
                return base.PrintModes;
            }
            set
            {
                base.PrintModes = value;
            }
        }

        #endregion
    }
}
