using BasicTools;
using BasicTools.Logging;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.XML;
using System;
using System.Xml.Serialization;

namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// Defines the look of the internal media to be used for printing.
    /// </summary>
    [Log("PrinterPaper")]
    public class PrinterPaper : ICloneable
    {
        #region Private members
        Guid _id;
        Guid _printerID;
        string _advancedXml;
        PrinterTypePaper _printerTypePaper;
        IAdvancedPaper _printerPaperAdvanced;
        #endregion

        #region Static methods
        /// <summary>
        /// Create a printer paper object from an existing instance.
        /// </summary>
        /// <param name="id">Printer paper ID.</param>
        /// <param name="printerTypePaper">Associated printer type paper.</param>
        /// <param name="printer">Associated printer.</param>
        /// <param name="advXml">Advanced settings as XML</param>
        /// <returns>Printer paper that relies only in primitive internal data.</returns>
        public static PrinterPaper CreatePrinterPaper(Guid id, PrinterTypePaper printerTypePaper, Guid printer, string advXml)
        {
            // The initializer runs after the constructor. So advXml replaces the type paper's XML
            // even when it is null, and the given id replaces the derived one. This overload does
            // not check printerTypePaper; a null value fails in the constructor.
            return new PrinterPaper(printerTypePaper, printer) { _advancedXml = advXml, ID = id };
        }

        /// <summary>
        /// Create printer paper from printer type paper instance.
        /// </summary>
        /// <param name="printerTypePaper">Printer type paper with primitive internal data.</param>
        /// <param name="printer">Printer associated with the printer paper.</param>
        /// <returns>Printer paper that relies only in primitive internal data.</returns>
        public static PrinterPaper CreatePrinterPaper(PrinterTypePaper printerTypePaper, Guid printer)
        {
            // The pool is required because loading advanced settings reads the printer model
            // capabilities from it.
            if (printerTypePaper == null || printerTypePaper.PrinterTypePool == null)
            {
                throw new ArgumentNullException();
            }

            return new PrinterPaper(printerTypePaper, printer);
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Create printer paper from printer type paper instance.
        /// </summary>
        /// <param name="printerTypePaper">Printer type paper with primitive internal data.</param>
        /// <param name="printerId">Printer identifier associated with the printer paper.</param>
        private PrinterPaper(PrinterTypePaper printerTypePaper, Guid printerId)
        {
            // Derived from the printer id and the type paper id. The overload of
            // CreatePrinterPaper that takes an id replaces it.
            _id = CreateId(printerId, printerTypePaper.ID);
            _printerTypePaper = printerTypePaper;
            _printerID = printerId;
            // Both fields are still unset inside a constructor, so the type paper's advanced XML
            // is always the starting point.
            if (_printerPaperAdvanced == null && String.IsNullOrEmpty(_advancedXml))
            {
                _advancedXml = _printerTypePaper.AdvancedXml;
            }
        }

        /// <summary>
        /// Create a printer paper object from an existing instance.
        /// </summary>
        /// <param name="instance">Existing printer paper object.</param>
        private PrinterPaper(PrinterPaper instance)
        {
            // Reading instance.AdvancedXml writes out and releases the source's loaded settings
            // object. The clone therefore starts from XML only and loads its own object.
            _id = instance.ID;
            _printerID = instance.PrinterID;
            _printerTypePaper = (PrinterTypePaper)instance.PrinterTypePaper.Clone();
            _advancedXml = instance.AdvancedXml;
        }
        #endregion

        #region Accessors
        /// <summary>
        /// Get/Set identifier for this printer paper object.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "ID")]
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Get/Set printer related to this printer paper.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "Printer")]
        public Guid PrinterID
        {
            get { return _printerID; }
            set { _printerID = value; }
        }

        /// <summary>
        /// Get printer type paper associated with this printer paper.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "PrinterTypePaper")]
        public Guid PrinterTypePaperID
        {
            get { return _printerTypePaper.ID; }
        }

        /// <summary>
        /// Get advanced settings as XML.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "Advanced")]
        public string AdvancedXml
        {
            // Reading this has a side effect. A loaded settings object is written to XML and
            // released, so the next AdvancedSettings call builds a new object from that XML.
            // Changes made afterwards to an object fetched earlier are lost.
            get
            {
                if (_printerPaperAdvanced != null)
                {
                    _advancedXml = QUARORIOXmlSerializableAttribute.GetXML(_printerPaperAdvanced);
                    _printerPaperAdvanced = null;
                }

                return _advancedXml;
            }
        }

        /// <summary>
        /// Get the internal printer type paper.
        /// </summary>
        [XmlIgnore]
        public PrinterTypePaper PrinterTypePaper
        {
            get { return _printerTypePaper; }
        }

        /// <summary>
        /// Get printer type for this printer paper.
        /// </summary>
        [XmlIgnore]
        public Guid PrinterTypeID
        {
            get { return _printerTypePaper.PrinterType; }
        }

        /// <summary>
        /// Get paper type for this printer paper.
        /// </summary>
        [XmlIgnore]
        public Guid PaperTypeID
        {
            get { return _printerTypePaper.PaperType; }
        }

        /// <summary>
        /// Get/Set advanced settings object.
        /// </summary>
        [XmlIgnore]
        public IAdvancedPaper AdvancedSettings
        {
            get
            {
                LoadAdvancedPrinterPaper();
                return _printerPaperAdvanced;
            }
            set { _printerPaperAdvanced = value; }
        }

        /// <summary>
        /// Set printer type pool to be used as resource while loading.
        /// </summary>
        public IPrinterTypePool PrinterTypePool
        {
            set { _printerTypePaper.PrinterTypePool = value; }
        }

        /// <summary>
        /// Get object serialized xml string.
        /// </summary>
        /// <returns>Object serialized xml string.</returns>
        public string GetXml()
        {
            return QUARORIOXmlSerializableAttribute.GetXML(this);
        }

        /// <summary>
        /// Drop the current loaded settings.
        /// </summary>
        public void DropSettings()
        {
            // Clearing both makes the next access build default settings for the model.
            AdvancedSettings = null;
            _advancedXml = null;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Creates a UI free instance of advanced printer paper.
        /// </summary>
        private void LoadAdvancedPrinterPaper()
        {
            // Only one of the object and the XML holds the settings at a time. Once the object is
            // loaded, it is the source and the XML is cleared.
            if (_printerPaperAdvanced != null)
            {
                return;
            }

            // Loading needs a non-empty paper id, a type paper with a non-empty id, and a printer
            // type pool; otherwise it throws.
            if (_printerTypePaper == null || _id == Guid.Empty || _printerTypePaper.ID == Guid.Empty || _printerTypePaper.PrinterTypePool == null)
            {
                throw new ArgumentException();
            }

            PrinterBase.PrinterModelCapabilities capabilities = _printerTypePaper.PrinterTypePool.GetPrinterModelCapabilities(PrinterTypeID);

            _printerPaperAdvanced = capabilities.CreateAdvancedPaperUiFrontend(PaperTypeID);

            // If the model offers no advanced paper settings, any stored XML is dropped as well.
            if (_printerPaperAdvanced == null)
            {
                _advancedXml = null;
                return;//nothing to deserialize
            }

            if (!String.IsNullOrEmpty(_advancedXml))
            {
                QUARORIOXmlSerializableAttribute.FillObject(_advancedXml, _printerPaperAdvanced);
                _advancedXml = null;
            }
        }

        /// <summary>
        /// Creates printer paper id from printer id and printer type paper.
        /// </summary>
        /// <param name="printerId">Printer id.</param>
        /// <param name="printerTypePaperId">Printer type paper.</param>
        /// <returns>Unique printer paper id.</returns>
        private Guid CreateId(Guid printerId, Guid printerTypePaperId)
        {
            return GuidTools.CreateGuid(printerId, printerTypePaperId);
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Create a cloned copy of this printer paper object.
        /// </summary>
        /// <returns>Cloned object copy of this printer paper.</returns>
        public object Clone()
        {
            return new PrinterPaper(this);
        }

        #endregion
    }
}
