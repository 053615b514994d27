/*
 * XML-serializable catalogue of a manufacturer's printers. A Manufacturer holds a name and its
 * models, and each model links ink sets and papers to print-mode ids. The model's name, ink sets,
 * papers and print modes are marked XmlIgnore, so XmlSerializer writes and reads only the
 * ink-set-to-mode and paper-to-mode mappings, and the other members must be set in code.
 * FinalizeDeserialization is an empty virtual hook.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Printer
{
    [XmlRoot(Namespace = "PrnTypes")]
    public class InkSetPrintModes
    {
        public string InkSetName;

        /// <summary>
        /// Each id becomes its own repeated PrintModeId element, with no wrapping array element.
        /// </summary>
        [XmlElement(ElementName = "PrintModeId")]
        public Guid[] PrintModeIds;
    }

    [XmlRoot(Namespace = "PrnTypes")]
    public class PaperPrintModes
    {
        public Guid PaperId;

        [XmlElement(ElementName = "PrintModeId")]
        public Guid[] PrintModeIds;
    }

    /// <summary>
    /// Unlike the two classes above, this class carries no XmlRoot namespace attribute.
    /// </summary>
    public class PaperColorModes
    {
        public Guid PaperId;

        [XmlElement(ElementName = "ColorModeId")]
        public Guid[] ColorModeIds;
    }

    public class Model
    {
        #region Fields

        private InkSet[] _inkSets;
        private Paper[] _papers;
        private PrintMode[] _printModes;
        private InkSetPrintModes[] _inkSetPrintModes;
        private PaperPrintModes[] _paperPrintModes;
        private string _name;

        #endregion

        #region Properties

        /// <summary>
        /// Skipped by XmlSerializer, as are InkSets, Papers and PrintModes, so these must be filled
        /// in code.
        /// </summary>
        [XmlIgnore]
        public virtual string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlIgnore]
        public virtual InkSet[] InkSets
        {
            get { return _inkSets; }
            set { _inkSets = value; }
        }

        [XmlIgnore]
        public virtual Paper[] Papers
        {
            get { return _papers; }
            set { _papers = value; }
        }

        [XmlIgnore]
        public virtual PrintMode[] PrintModes
        {
            get { return _printModes; }
            set { _printModes = value; }
        }

        /// <summary>
        /// Serialized as repeated InkSetPrintModes elements directly under Model.
        /// </summary>
        [XmlElement(ElementName = "InkSetPrintModes")]
        public virtual InkSetPrintModes[] InkSetPrintModes
        {
            get { return _inkSetPrintModes; }
            set { _inkSetPrintModes = value; }
        }

        [XmlElement(ElementName = "PaperPrintModes")]
        public virtual PaperPrintModes[] PaperPrintModes
        {
            get { return _paperPrintModes; }
            set { _paperPrintModes = value; }
        }

        #endregion
    }

    [XmlRoot(ElementName = "Manufacturer")]
    public class Manufacturer
    {
        #region Fields

        private string _name;
        private Model[] _models;

        #endregion

        #region Properties

        /// <summary>
        /// Only this element is given the PrnTypes namespace.
        /// </summary>
        [XmlElement(ElementName = "Name", Namespace = "PrnTypes")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlElement(ElementName = "Model")]
        public virtual Model[] Models
        {
            get { return _models; }
            set { _models = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing here; subclasses may override it for work after loading.
        /// </summary>
        public virtual void FinalizeDeserialization() {}

        #endregion
    }
}
