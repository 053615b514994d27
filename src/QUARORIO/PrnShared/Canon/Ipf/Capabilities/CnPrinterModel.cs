/*
 * Canon printer model whose overrides only change how XML elements are typed: Paper elements
 * deserialize as CnPaper and PrintMode elements as CnPrintMode.
 * CnManufacturer.FinalizeDeserialization depends on this when it casts each paper and print mode
 * to read and rewrite their ids. Name and the arrays still store their values in the base Model.
 */
using System;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Canon.Ipf.Capabilities
{
    [Serializable]
    [System.Xml.Serialization.XmlRoot(ElementName = "Model", Namespace = "Canon")]
    public class CnPrinterModel : Model
    {
        #region Properties

        /// <summary>
        /// Name of the model
        /// </summary>
        public override String Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        /// <summary>
        /// Array of paper definitions for the printer or manufacturer
        /// </summary>
        [System.Xml.Serialization.XmlElement("Paper", typeof(CnPaper))]
        public override Paper[] Papers { get { return base.Papers; } set { base.Papers = value; } }

        [System.Xml.Serialization.XmlElement("PrintMode", typeof(CnPrintMode))]
        public override PrintMode[] PrintModes { get { return base.PrintModes; } set { base.PrintModes = value; } }
        #endregion
    }
}
