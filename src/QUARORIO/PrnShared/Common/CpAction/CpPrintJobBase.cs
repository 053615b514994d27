/*
 * Carries a print job's attributes and settings taken from CP05 job XML, and produces the job XML
 * handed to the print image step. UpdateFrom copies values from the parsed XML, checks that the
 * page, page-setting and caliset counts agree, links pages to their hardware settings and gives
 * each layer its own settings copy. PrinterSet then adapts settings to the configured printer and
 * fetches external ink amounts. JobXml4Printimage rebuilds the stored XML lazily: setters for
 * resolution, chain version, distortion, reverse printing and dongle number mark it dirty, and the
 * next read writes those values into the XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Text;

using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Canon.Ipf.Capabilities;
using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes;
using QUARORIO.Tools.XML;

namespace QUARORIO.PrnShared.Common.CpAction
{
    public class CpPrintJobBase : CpActionBase, IcpCp05XmlPrintJob, IcpPrintJobMaintenance, IcpDbMeasurementUser, IcpExternalInkAmountsUser
    {
        // this is required for [Actual filename_Hot folder filename]
        private static int gCount;

        #region Member Variables        
        protected bool _nozzleCheckAfter;
        protected int _nozzleCheckFrequency;
        protected int _cleanHeadsFreqency;
        protected string _ignorePaper;
        protected PrintJobPurpose _purpose;
        private Guid _jobId;
        /// <summary>
        /// Job XML text as stored by UpdateFrom and, after a rebuild, the rewritten text; read
        /// through JobXml4Printimage.
        /// </summary>
        private string _jobXml4Printimage;
        /// <summary>
        /// Set by the marking setters and SetDirtyReadFlg, and cleared only after a rebuild in the
        /// JobXml4Printimage getter.
        /// </summary>
        private bool _isJobXml4PrintimageDirty;
        private string _jobName;
        private string _jobNumber;
        private int _copies;
        private string _paperName;
        private double _processingResolutionDpi;
        private int _chainVersion;
        /// <summary>
        /// Distortion factors default to 1.0 and are written as JobDistortX and JobDistortY into
        /// the job XML.
        /// </summary>
        private double _nonSquareX = 1.0;
        private double _nonSquareY = 1.0;
        private bool _reversePrintRoland = false;
        /// <summary>
        /// Written into DongleInfo/SerialNo on each rebuild; 0 unless set.
        /// </summary>
        private uint _dongleSerialNo = 0U;
        protected IcpPage[] _pages;
        protected IcpPrintJobHwSettings _hwSettings;
        protected IcpFileOutSimulation _fileOutSettings;
        protected bool _horizontalBorderless;
        protected bool _verticalBorderless;
        protected string _paperPath;
        protected IcpCutJob _cutJob;
        protected IcpMultiLayer _multiLayer;
        protected IcpMeasureJob _measureJob;
        protected IcpMeasurementDbAdapter _measurementDb;
        protected IcpExternalInkAmountsLoader _extrenalInkAmountsLoader;
        protected IcpImage[] _images;
        protected IcpJobStrip[] _jobStrips;
        /// <summary>
        /// Inner XML for an InkAmounts element, filled in PrinterSet; when null or empty, no
        /// element is added.
        /// </summary>
        private string _inkAmountsXml;
        #endregion Member Variables

        #region Job Attributes
        public Guid JobId {
            get { return _jobId; }
            set { _jobId = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public String JobName {
            get { return _jobName; }
            set { _jobName = value; }
        }
        [System.Xml.Serialization.XmlIgnore]
        public string JobNumber {
            get { return _jobNumber; }
            set { _jobNumber = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public int JobCopies {
            get { return _copies; }
            set { _copies = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string JobXml4Printimage {
            get 
            {
                // Rebuilding on read means several changes cost one XML parse. The flag is cleared
                // only after the rebuild returns, so an exception leaves it set and the next read
                // tries again.
                if (_isJobXml4PrintimageDirty)
                {
                    UpdateJobXml4Printimage();
                    _isJobXml4PrintimageDirty = false;
                }

                return _jobXml4Printimage;
            }
        }

        public void SetDirtyReadFlg()
        {
            // Forces a rebuild on the next read. This is needed after UpdateFrom, which stores new
            // XML and a new resolution without setting the flag.
            _isJobXml4PrintimageDirty = true;
        }

        [System.Xml.Serialization.XmlIgnore]
        public String PaperName {
            get { return _paperName; }
            set { _paperName = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public IcpPage[] Pages {
            get { return _pages; }
            set { _pages = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public IcpPrintJobHwSettings HwSettings {
            get { return _hwSettings; }
            set { _hwSettings = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public IcpFileOutSimulation FileOut {
            get { return _fileOutSettings; }
            set { _fileOutSettings = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool HorizontalBorderless {
            get { return _horizontalBorderless; }
            set { _horizontalBorderless = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool VerticalBorderless {
            get { return _verticalBorderless; }
            set { _verticalBorderless = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string PaperPath {
            get { return _paperPath; }
            set { _paperPath = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double ProcessingResolutionDpi {
            get { return _processingResolutionDpi; }
            // Each of these setters marks the XML dirty, even when the same value is assigned
            // again.
            set { _processingResolutionDpi = value; _isJobXml4PrintimageDirty = true; }
        }

        /// <summary>
        /// Chain version (can be overwritten if profiles are provided as cxf3, cclient v3 is used then, set to 3)
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int ChainVersion {
            get { return _chainVersion; }
            set { _chainVersion = value; _isJobXml4PrintimageDirty = true; }
        }

        /// <summary>
        /// To be set, e.g. for Oce DL3/DL4's XPS printpath (SerialExecutor)
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double NonSquareX {
            get { return _nonSquareX; }
            set { _nonSquareX = value; _isJobXml4PrintimageDirty = true; }
        }

        /// <summary>
        /// See above
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double NonSquareY {
            get { return _nonSquareY; }
            set { _nonSquareY = value; _isJobXml4PrintimageDirty = true; }
        }

        /// <summary>
        /// Cylinderride (Roland VersaWorks configured to print clockwise, while CP05 starts with counter clockwise)
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool ReversePrintRoland {
            get { return _reversePrintRoland; }
            set { _reversePrintRoland = value; _isJobXml4PrintimageDirty = true; }
        }


        [System.Xml.Serialization.XmlIgnore]
        public uint DongleSerialNo {
            get { return _dongleSerialNo; }
            set { _dongleSerialNo = value; _isJobXml4PrintimageDirty = true; }
        }

        public PrintJobPurpose Purpose {
            get { return _purpose; }
        }
        [System.Xml.Serialization.XmlIgnore]
        public IcpCutJob CutJob {
            get { return _cutJob; }
            set { _cutJob = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public IcpImage[] Images 
        {
            get 
            { 
                return _images; 
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public IcpJobStrip[] JobStrips 
        {
            get 
            { 
                return _jobStrips; 
            }
        }


        [System.Xml.Serialization.XmlIgnore]
        public IcpMultiLayer MultiLayer {
            get { return _multiLayer; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public IcpMeasureJob MeasurementJob {
            get { return _measureJob; }
            set { _measureJob = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public virtual bool HasMeasureJob {
            get { return _measureJob != null; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public virtual bool HasLabelJob {
            get { return HasMeasureJob && _measureJob.NeedsLabel; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public IcpMeasurementDbAdapter MeasurementDb {
            get { return _measurementDb; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool NozzleCheckAfter {
            get { return _nozzleCheckAfter; }
            set { _nozzleCheckAfter = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public int NozzleCheckFrequency {
            get { return _nozzleCheckFrequency; }
            set { _nozzleCheckFrequency = value; }
        }

		/// <summary>
		/// This method changes automatically from Epson on at the beginning of the colour adjustment respectivey measurement job.
		/// But now we add an option to do clean head Every Print Job.
		/// Here we take User input, based on user's selection Epsn will clean Head at every specified frequency.
		/// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int CleanHeadsFreqency {
            get { return _cleanHeadsFreqency; }
            set { _cleanHeadsFreqency = value; }
        }
        #endregion Job Attributes

        
        public override void PrinterSet() 
        {
            base.PrinterSet();
            if( _hwSettings != null ) 
            {
                // Page settings meet the printer before the ink amounts are looked up, so the
                // loader sees the first page's caliset settings as they stand after that step.
                _hwSettings.MeetPrinter( Printer );

                if (_extrenalInkAmountsLoader != null)
                {
                    // Only the first page's caliset settings and proof style decide the ink
                    // amounts, so at least one page and one page setting are needed here.
                    IcpPrintJobPageCalisetHwSettings settings = _hwSettings.HwPageSettings[0].HwCalisetSettings;
                    ProofType proofType = _pages[0].ProofStyle;

                    // Canon RGB modes and modes not flagged as QuarorioPrintMode get no external
                    // amounts; the empty value makes the rebuild skip the InkAmounts element.
                    if (settings.Printmode is CnPrintModeCanonRgb || !settings.Printmode.QuarorioPrintMode)
                    {
                        // prnimage default ansicht weiterverwenden
                        _inkAmountsXml = "";
                    }
                    else
                    {
                        _inkAmountsXml = _extrenalInkAmountsLoader.GetInkAmountsXml(settings, proofType);
                    }
                }
            }
            // Layers are matched, sorted and their last one flagged; this runs even when there are
            // no hardware settings.
            if (_multiLayer != null)
            {
                _multiLayer.MeetPrinter(Printer);
            }
        }

        #region Cp05 Job Members

        public void UpdateFrom( ICp05PrintJobXml cp05SpreadSettings ) {
            // The raw XML is stored without marking it dirty. The resolution and other values
            // reach it only after a marking setter or SetDirtyReadFlg.
            _jobXml4Printimage = cp05SpreadSettings.JobXmlUnparsed;
            _pages = cp05SpreadSettings.Pages;
            _hwSettings = cp05SpreadSettings.HwSettings;

            JobName = cp05SpreadSettings.JobName;
            JobCopies = cp05SpreadSettings.JobCopies;
            JobNumber = cp05SpreadSettings.JobNumber;
            PaperName = cp05SpreadSettings.SpreadHwSettings.PaperName;

            _fileOutSettings = cp05SpreadSettings.FileOutSettings;


            // With auto naming on, the output name joins the shared counter as four digits, the
            // printer name and the job name: counter 7, printer P1 and job Poster give
            // 0007_P1_Poster.
            if(AutoFileNameConfig())
            {
                try
                {
                    // The counter is static, so it is shared by every job in the process, and it
                    // advances only after the name was built.
                    _fileOutSettings.OutputFile = string.Format("{0}_{1}_{2}", gCount.ToString("D4"), cp05SpreadSettings.SpreadHwSettings.PrinterName, cp05SpreadSettings.JobName);

                    // this is required for [Actual filename_Hot folder filename]
                    gCount++;
                }
                catch(Exception)
                {
                    // If building the name throws, the plain job name is used and the counter
                    // stays unchanged.
                    _fileOutSettings.OutputFile = cp05SpreadSettings.JobName;
                }
            }
            else
            {
                _fileOutSettings.OutputFile = cp05SpreadSettings.JobName;
            }

            _horizontalBorderless = cp05SpreadSettings.SpreadHwSettings.HorzBorderless;
            _verticalBorderless = cp05SpreadSettings.SpreadHwSettings.VerticalBorderless;
            _paperPath = cp05SpreadSettings.SpreadHwSettings.PaperPath;
            // Written to the field, bypassing the setter, so this does not mark the XML dirty.
            _processingResolutionDpi = cp05SpreadSettings.SpreadHwSettings.ProcessResolution.Convert(Resolution.Units.dpi).Horizontal;
            _purpose = cp05SpreadSettings.Purpose;
            _nozzleCheckAfter = cp05SpreadSettings.SpreadHwSettings.NozzlePattern2;
            _nozzleCheckFrequency = cp05SpreadSettings.SpreadHwSettings.NozzleCheckFrequency;
            _cleanHeadsFreqency = cp05SpreadSettings.SpreadHwSettings.CleanHeadsFrequency;
            _cutJob = cp05SpreadSettings.CutJob;
            _images = cp05SpreadSettings.Images;
            _jobStrips = cp05SpreadSettings.JobStrips;
            _multiLayer = cp05SpreadSettings.MultiLayer;
            _measureJob = cp05SpreadSettings.MeasureJob;
            // Every page gets the spread's proof style before its own UpdateFrom, which converts
            // inch page sizes to millimetres.
            foreach (IcpPage page in _pages) {
                page.ProofStyle = cp05SpreadSettings.SpreadHwSettings.ProofStyle;
                if (page is Icp05JobXmlUser) {
                    (page as Icp05JobXmlUser).UpdateFrom(cp05SpreadSettings);
                }
            }

            // Checked before any caliset is assigned, because the loop below pairs page settings
            // and calisets by index.
            if( _hwSettings.HwPageSettings.Length != cp05SpreadSettings.CalisetHwSettings.Length ) {
                throw new ApplicationException( String.Format( "Number of page settings ({0}) differs from the number of calisets ({1})",
                    _hwSettings.HwPageSettings.Length,cp05SpreadSettings.CalisetHwSettings.Length     
                ));
            }

            for( int i = 0; i < _hwSettings.HwPageSettings.Length; i++ ) {
                _hwSettings.HwPageSettings[i].HwCalisetSettings = cp05SpreadSettings.CalisetHwSettings[i];
            }
            // Job-level, page-level and caliset settings each update themselves from the spread
            // XML once the calisets are in place.
            if( _hwSettings is Icp05JobXmlUser ) {
                (_hwSettings as Icp05JobXmlUser).UpdateFrom( cp05SpreadSettings );
            }
            foreach( IcpPrintJobPageHwSettings pageHwSettings in _hwSettings.HwPageSettings ) {
                if( pageHwSettings is Icp05JobXmlUser ) {
                    (pageHwSettings as Icp05JobXmlUser).UpdateFrom( cp05SpreadSettings );
                }
                if( pageHwSettings.HwCalisetSettings is Icp05JobXmlUser ) {
                    (pageHwSettings.HwCalisetSettings as Icp05JobXmlUser).UpdateFrom( cp05SpreadSettings );
                }
            }
            // Checked after those updates, so on a mismatch they have already run but no page has
            // been linked.
            if (_pages.Length != _hwSettings.HwPageSettings.Length) {
                throw new ApplicationException( String.Format( "Number of pages ({0}) differs from the number of page settings ({1})",
                    _pages.Length, _hwSettings.HwPageSettings.Length
                ));
            }
            for (int i=0; i<_pages.Length; i++) {
                // Page i is linked to page setting i; HorizontalMirror and VerticalMirror read
                // this link for page 0.
                _pages[i].HwPageSettings = _hwSettings.HwPageSettings[i];
            }
            foreach (IcpLayerJob layerJob in _multiLayer.Layers) {
                // Each layer receives the result of Clone on the first page setting rather than
                // that object itself. MultiLayer must be set here, since its layers are read
                // without a check.
                layerJob.HwSettings = (IcpPrintJobPageHwSettings)_hwSettings.HwPageSettings[0].Clone();
            }
            if( _measureJob is Icp05JobXmlUser ) {
                (_measureJob as Icp05JobXmlUser).UpdateFrom( cp05SpreadSettings );
            }
        }


        private bool AutoFileNameConfig()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // The config file is looked up in the executable's folder.
                string path = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "AutoFileName.config");

                if (System.IO.File.Exists(path))
                {
                    doc.Load(path);
                    XmlNode node = doc.DocumentElement.SelectSingleNode("/ConfigValues/AutoFileName");

                    // Only the exact text true enables auto naming; True, a missing node, a
                    // missing file or any load error all give false.
                    if (node != null && node.InnerText == "true")
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }

        public void SetMeasurementAdapter(IcpMeasurementDbAdapter adapter) {
            _measurementDb = adapter;
        }

        public void SetExternalInkAmountsLoader(IcpExternalInkAmountsLoader loader)
        {
            _extrenalInkAmountsLoader = loader;
        }
        
        private void UpdateJobXml4Printimage()
        {
            // With no job XML nothing is rebuilt, and the stored value stays null or empty.
            if (!string.IsNullOrEmpty(_jobXml4Printimage))
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(_jobXml4Printimage);
                {
                    // Invariant culture keeps a decimal point in values such as 720.5, whatever
                    // the current locale.
                    document.DocumentElement.SelectSingleNode("/JobXML/Printers/Printer/Settings/Resolution").InnerText = _processingResolutionDpi.ToString(System.Globalization.CultureInfo.InvariantCulture);

                    string XPathSyntaxSplitAnchorResolutionFactor = "//LayerJobs/LayerJob/LayerJob[LayerOrder=0]/Settings/PrinterSpecifics/InterfaceSerializerOfIcpPrintJobPageCalisetHwSettings/ProcessResolution/Horizontal";

                    // The horizontal process resolution of the layer with LayerOrder 0 is the
                    // anchor; without that node the layer resolutions are left alone.
                    XmlNode node_temp =  document.DocumentElement.SelectSingleNode(XPathSyntaxSplitAnchorResolutionFactor);

                    if (node_temp != null)
                    {
                        string XPathSyntax = "//LayerJobs/LayerJob/LayerJob/Settings/PrinterSpecifics/InterfaceSerializerOfIcpPrintJobPageCalisetHwSettings/ProcessResolution/Horizontal | //LayerJobs/LayerJob/LayerJob/Settings/PrinterSpecifics/InterfaceSerializerOfIcpPrintJobPageCalisetHwSettings/ProcessResolution/Vertical";

                        // An anchor of 1440 with 720 dpi gives factor 2, so a layer value of 1200
                        // becomes 600 and the anchor becomes 720. Results are truncated to whole
                        // numbers. Because the anchor then equals the processing resolution, a
                        // repeat rebuild at the same dpi gives factor 1 and changes nothing.
                        double splitResolutionXdirFactor = double.Parse(node_temp.InnerText, System.Globalization.CultureInfo.InvariantCulture) / _processingResolutionDpi;
                        foreach (XmlNode node in document.DocumentElement.SelectNodes(XPathSyntax))
                        {
                            double intResolutionValueNextLayer = double.Parse(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            int intResolutionValueFirstLayer = (int)(intResolutionValueNextLayer / splitResolutionXdirFactor);
                            node.InnerText = intResolutionValueFirstLayer.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                }

                // The mirror and ReverseLayerOrder values come from page 0 and the layers, so
                // UpdateFrom must already have linked them.
                XmlNode settings = document.SelectSingleNode("/JobXML/Printers/Printer/Settings");

                // The mirror and distortion elements replace any existing ones of the same name,
                // so each rebuild of the same XML keeps a single set.
                XmlNode horizontalMirrorNode = document.CreateElement("HorizontalMirror");
                {
                    // bool.ToString writes True or False here, while the layer elements below use
                    // XmlConvert and write true or false.
                    horizontalMirrorNode.InnerText = HorizontalMirror.ToString();  
                    ReplaceChildElement(settings, horizontalMirrorNode);
                    XmlNode verticalMirrorNode = document.CreateElement("VerticalMirror");
                    verticalMirrorNode.InnerText = VerticalMirror.ToString();
                    ReplaceChildElement(settings, verticalMirrorNode);
                    XmlNode reverseLayerOrderNode = document.CreateElement("ReverseLayerOrder");
                    reverseLayerOrderNode.InnerText = _multiLayer.ReverseOrder.ToString();
                    ReplaceChildElement(settings, reverseLayerOrderNode);
                    XmlNode nonSquareX = document.CreateElement("JobDistortX");
                    // XmlConvert writes culture-independent text, so 1.0 becomes 1.
                    nonSquareX.InnerText = XmlConvert.ToString(NonSquareX);
                    ReplaceChildElement(settings, nonSquareX);
                    XmlNode nonSquareY = document.CreateElement("JobDistortY");
                    nonSquareY.InnerText = XmlConvert.ToString(NonSquareY);
                    ReplaceChildElement(settings, nonSquareY);
                    XmlNode rollandNode = document.CreateElement("ReverseFlatbedPrinting");
                    rollandNode.InnerText = ReversePrintRoland.ToString();
                    ReplaceChildElement(settings, rollandNode);
                    XmlNodeList layerJobs = document.DocumentElement.SelectNodes("/JobXML/Printers/Printer/LayerJobs/LayerJob");

                    //--- check if xml Jobs are in the same order as the layers. Should be the case
                    if (layerJobs != null && layerJobs.Count > 0 && layerJobs.Count == MultiLayer.Layers.Count) {
                        // contruct a dictionary with the order numbers of the jobs, contained in the xml
                        Dictionary<int, int> layers = new Dictionary<int, int>();
                        for (int i = 0; i < layerJobs.Count; i++) {
                            string layerOrder = layerJobs[i].SelectSingleNode("LayerJob/LayerOrder").InnerText;
                            // Dictionary.Add throws on a duplicate LayerOrder, and the lookup
                            // below throws if a layer's order is missing from the XML.
                            layers.Add(XmlConvert.ToInt32(layerOrder), i);
                        }

                        //-- append our nodes according to their layer order
                        foreach (IcpLayerJob layerJob in MultiLayer.Layers) {
                            XmlNode layerSettings = layerJobs[layers[layerJob.LayerOrder]].SelectSingleNode("LayerJob/Settings");
                            if (layerSettings != null) {
                                XmlNode nonSquareXLayer = document.CreateElement("LayerDistortX");
                                nonSquareXLayer.InnerText = XmlConvert.ToString(layerJob.NonSquareX);
                                ReplaceChildElement(layerSettings, nonSquareXLayer);

                                XmlNode nonSquareYLayer = document.CreateElement("LayerDistortY");
                                nonSquareYLayer.InnerText = XmlConvert.ToString(layerJob.NonSquareY);
                                ReplaceChildElement(layerSettings, nonSquareYLayer);

                                XmlNode rollandNodeLayer = document.CreateElement("LayerReverseFlatbedPrinting");
                                rollandNodeLayer.InnerText = XmlConvert.ToString(layerJob.ReversePrintRoland);
                                ReplaceChildElement(layerSettings, rollandNodeLayer);
                            }
                        }
                    }

                    // add ink amounts node if not there
                    if (!string.IsNullOrEmpty(_inkAmountsXml))
                    {
                        XmlNode pSpecifics = document.SelectSingleNode("/JobXML/Printers/Printer/Settings/PrinterSpecifics");
                        // An InkAmounts element already in the XML is kept, and the loaded amounts
                        // are not added.
                        if (document.SelectSingleNode("/JobXML/Printers/Printer/Settings/PrinterSpecifics/InkAmounts") == null)
                        {
                            XmlNode inkAmounts = document.CreateElement("InkAmounts");
                            inkAmounts.InnerXml = _inkAmountsXml;
                            pSpecifics.AppendChild(inkAmounts);
                        }
                    }
                }
                // JobXML/Images/ColorManagement (actually there should be only one, but there is no such precondition in the XML schema.
                foreach (XmlNode colorManagementNode in document.DocumentElement.SelectNodes("/JobXML/Images/ColorManagement")) {
                    // set in any case, because PS V10.0.2+ accesses this value without previously checking its existence
                    XmlNode chainVersionNode = colorManagementNode.SelectSingleNode("ChainVersion");
                    // A missing ChainVersion element is created; an existing one is overwritten.
                    if( chainVersionNode == null ) {
                        chainVersionNode = document.CreateElement( "ChainVersion" );
                        colorManagementNode.AppendChild( chainVersionNode );
                    }
                    chainVersionNode.InnerText = _chainVersion.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                XmlNode serialNo = document.DocumentElement.SelectSingleNode("/JobXML/DongleInfo/SerialNo");
                // DongleInfo and SerialNo are created as needed, so a serial number is written on
                // every rebuild, 0 when not set.
                if (serialNo == null) {
                    XmlNode toplevel =  document.DocumentElement.SelectSingleNode("/JobXML/DongleInfo");
                    if (toplevel == null) {
                        toplevel = document.DocumentElement.AppendChild( document.CreateElement("DongleInfo") );
                    }
                    serialNo = toplevel.AppendChild( document.CreateElement("SerialNo") );
                }
                serialNo.InnerText = _dongleSerialNo.ToString(System.Globalization.CultureInfo.InvariantCulture);

                StringBuilder sb = new StringBuilder();
                XmlWriterSettings settings2 = new XmlWriterSettings();
                settings2.Encoding = Encoding.UTF8;
                using (System.Xml.XmlWriter tw = XmlWriter.Create(sb, settings2)) {
                    document.Save(tw);
                    tw.Close();
                }
                // The rebuilt text replaces the stored XML, so the next rebuild starts from the
                // rewritten document.
                _jobXml4Printimage = sb.ToString();
            }
        }

        private static void ReplaceChildElement(XmlNode parent, XmlNode child)
        {
            XmlNode old;
            // Removes every child matching the name, not only the first, then appends the new
            // element as the last child of parent.
            while ((old = parent.SelectSingleNode(child.Name)) != null)
            {
                parent.RemoveChild(old);
            }
            parent.AppendChild(child);
        }

        protected bool HorizontalMirror 
        {
            get
            {
                // True if page 0 or any layer mirrors horizontally: page 0 false and one layer
                // true gives true.
                bool result = _pages[0].HwPageSettings.HwCalisetSettings.HorizontalMirror;
                foreach (IcpLayerJob layerJob in _multiLayer.Layers) {
                    result |= layerJob.HwCalisetSettings.HorizontalMirror;
                }
                return result;
            }
        }
        protected bool VerticalMirror 
        {
            get
            {
                // Same combination as HorizontalMirror, for the vertical direction.
                bool result = _pages[0].HwPageSettings.HwCalisetSettings.VerticalMirror;
                foreach (IcpLayerJob layerJob in _multiLayer.Layers) {
                    result |= layerJob.HwCalisetSettings.VerticalMirror;
                }
                return result;
            }
        }

        #endregion      // Cp05 Job Members
    }
}
