/*
 * Plain container for one printer's nesting settings: printer identity, paper and template GUIDs,
 * a nested CustomPrinterSettings, advanced XML, spot set items, a calibration set and job paper
 * settings. Every property is a bare get/set over its field with no validation or events, so the
 * object holds exactly what callers assign.
 */
using QUARORIO.CP.SpotColors;
using System;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.Workflow
{
    public class NestingPrinterSettings
    {
        /// <summary>
        /// With no initializer _printerId is default(Guid), which equals Guid.Empty like the
        /// explicitly initialized GUID fields; _printerName and _advancedPrinterXML start null, not
        /// empty.
        /// </summary>
        private Guid _printerId;
        private string _printerName;
        private Guid _paperTypeID = Guid.Empty;
        private Guid _paperSize = Guid.Empty;
        private bool _useLoadedPaper;
        private Guid _nestingTemplateID = Guid.Empty;
        private Guid _caliContainerID = Guid.Empty;
        /// <summary>
        /// Created eagerly so CustomPrinterSettings is non-null on a new instance; the setter can
        /// still replace it with another object or with null.
        /// </summary>
        private CustomPrinterSettings _customPrinterSettings = new CustomPrinterSettings();
        private string _advancedPrinterXML;
        private bool _isContoneAndDotProofImageSupported;
        /// <summary>
        /// Backs SpotSetItems and stores the sequence reference as assigned; if a deferred LINQ
        /// query is assigned, each consumer that enumerates it runs the query again.
        /// </summary>
        private IEnumerable<ISpotSetItem> _spotDbXml;
        private QUARORIO.CPTypes.ColorProcessing.IColorProcessCalibration _calibrationSet;
        private Caching.Interfaces.IJobPaperSettings _paperSettings;

        public NestingPrinterSettings()
        {
        }

        public Guid PrinterId
        {
            get { return _printerId; }
            set { _printerId = value; }
        }

        public string PrinterName
        {
            get { return _printerName; }
            set { _printerName = value; }
        }

        public string AdvancedPrinterXML
        {
            get { return _advancedPrinterXML; }
            set { _advancedPrinterXML = value; }
        }

        public Guid PaperTypeID
        {
            get { return _paperTypeID; }
            set { _paperTypeID = value; }
        }

        public Guid PaperSize
        {
            get { return _paperSize; }
            set { _paperSize = value; }
        }

        public bool UseLoadedPaper
        {
            get { return _useLoadedPaper; }
            set { _useLoadedPaper = value; }
        }

        public Guid NestingTemplateID
        {
            get { return _nestingTemplateID; }
            set { _nestingTemplateID = value; }
        }

        public Guid CaliContainerID
        {
            get { return _caliContainerID; }
            set { _caliContainerID = value; }
        }
        public CustomPrinterSettings CustomPrinterSettings
        {
            get { return _customPrinterSettings; }
            set { _customPrinterSettings = value; }
        }

        public bool IsContoneAndDotProofImageSupported
        {
            get { return _isContoneAndDotProofImageSupported; }
            set { _isContoneAndDotProofImageSupported = value; }
        }

        public IEnumerable<ISpotSetItem> SpotSetItems
        {
            get { return _spotDbXml; }
            set { _spotDbXml = value;}
        }

        /// <summary>
        /// The calibration set and paper settings start null and only hold references to objects
        /// supplied by callers.
        /// </summary>
        public QUARORIO.CPTypes.ColorProcessing.IColorProcessCalibration CalibrationSet
        {
            get { return _calibrationSet; }
            set { _calibrationSet = value; }
        }

        public Caching.Interfaces.IJobPaperSettings PaperSettings
        {
            get { return _paperSettings; }
            set { _paperSettings = value; }
        }
    }
}
