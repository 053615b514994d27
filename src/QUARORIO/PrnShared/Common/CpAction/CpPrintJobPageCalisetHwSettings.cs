/*
 * Holds the printmode, paper and calibration data for one page. Live capability objects are kept
 * in memory but are written to XML only as ids and names. After deserialization, MeetPrinter turns
 * the stored ids back into objects from a configured printer's printing capabilities, resolving
 * paper before printmode. UpdateFrom copies the calibration file name and the advanced paper from
 * the job XML. ConfigFile and ChannelCount are read through the current printmode.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using System;
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Common.CpAction
{
    [Serializable]
    public class CpPrintJobPageCalisetHwSettings : IcpPrintJobPageCalisetHwSettings, Icp05JobXmlUser, ICapChannelConfig
    {
        /// <summary>
        /// These are filled by the XML serializer through the Xml properties. Those properties'
        /// getters prefer the live objects and fall back to these values.
        /// </summary>
        private Guid? printmodeXml = null;
        private Guid? paperXml = null;
        private string paperNameXml = null;
        private string parentPaperXml = null;

        [XmlIgnore]
        public ICapPrintmode Printmode
        {
            get { return _printmode; }
            set { _printmode = value; }
        }

        [XmlIgnore]
        public ICapPaper Paper
        {
            get { return _paper; }
            set { _paper = value; }
        }

        bool _verticalMirror = false;
        bool _horizontalMirror = false;

        protected ICapPrintmode _printmode;
        protected ICapPaper _paper;
        protected IcpAdvancedPaper _advancedPaper;

        [XmlIgnore]
        public Guid ParentPaperId
        {
            get { return _parentPaperId; }
            set { _parentPaperId = value; }
        }
        private Guid _parentPaperId;

        public Resolution ProcessResolution
        {
            get { return _processResolution; }
            set { _processResolution = value; }
        }
        private Resolution _processResolution;
        /// <summary>
        /// Always 1 here. The property is virtual so that a derived class can return another
        /// factor.
        /// </summary>
        public virtual double ScaleSquareXFactor
        {
            get { return 1; }
        }

        public virtual double ScaleSquareYFactor
        {
            get { return 1; }
        }

        private string _caliFileName;
        public string CalibrationFileName
        {
            get { return _caliFileName; }
            set { _caliFileName = value; }
        }

        /// <summary>
        /// Needs a printmode. Until one is assigned or resolved by MeetPrinter, _printmode is null
        /// and reading this dereferences it.
        /// </summary>
        public virtual ICapChannelCount ChannelCount
        {
            get { return _printmode.ChannelCount; }
        }

        public virtual bool VerticalMirror
        {
            get { return _verticalMirror; }
        }

        public virtual bool HorizontalMirror
        {
            get { return _horizontalMirror; }
        }

        [XmlIgnore]
        public IcpAdvancedPaper AdvancedPaper
        {
            get { return _advancedPaper; }
            set { _advancedPaper = value; }
        }

        /// <summary>
        /// Serialized form of Printmode. The getter returns the live printmode's Id, else the id
        /// read from XML, else Guid.Empty. The setter only records the id; it does not look up a
        /// printmode.
        /// </summary>
        public Guid PrintmodeIdXml
        {
            get
            {
                if (_printmode != null)
                {
                    return _printmode.Id;
                }
                else if (printmodeXml != null)
                {
                    return (Guid)printmodeXml;
                }
                return Guid.Empty;
            }
            set
            {
                printmodeXml = value;
            }
        }

        /// <summary>
        /// Serialized form of Paper. The getter falls back from the live paper's Id, to the id read
        /// from XML, to Guid.Empty. The setter stores the id without resolving it.
        /// </summary>
        public Guid PaperIdXml
        {
            get
            {
                if (_paper != null)
                {
                    return _paper.Id;
                }
                else if (paperXml != null)
                {
                    return (Guid)paperXml;
                }
                return Guid.Empty;
            }
            set
            {
                paperXml = value;
            }
        }

        /// <summary>
        /// Returns the live paper's name when a paper is set. Otherwise it returns the name stored
        /// from XML, which may be null.
        /// </summary>
        public string PaperNameXml
        {
            get
            {
                if (_paper != null)
                {
                    return _paper.Name;
                }
                return paperNameXml;
            }
            set
            {
                paperNameXml = value;
            }
        }

        /// <summary>
        /// String form of ParentPaperId; a non-empty ParentPaperId takes precedence over the stored
        /// text. Setting this property does not parse the text back into ParentPaperId.
        /// </summary>
        public string ParentPaperXml
        {
            get
            {
                if (_parentPaperId != Guid.Empty)
                {
                    return _parentPaperId.ToString();
                }
                return parentPaperXml;
            }
            set
            {
                parentPaperXml = value;
            }
        }

        /// <summary>
        /// Resolves the ids stored from XML against the printer's printing capabilities. Paper goes
        /// first because printmodes are listed per paper. An unmatched paper id sets _paper to
        /// null, and then the printmode lookup is skipped, leaving any earlier _printmode in place.
        /// A null printer, or no stored ids, leaves the fields unchanged.
        /// </summary>
        public virtual void MeetPrinter(IConfiguredPrinter printer)
        {
            if (printer == null)
            {
                return;
            }

            if (paperXml != null)
            {
                _paper = Array.Find(printer.GetPrintingCapabilities().Papers,
                    (p) => p.Id == paperXml.Value);
            }

            if (printmodeXml != null && _paper != null)
            {
                // An unmatched printmode id makes Array.Find return null, which clears _printmode.
                _printmode = Array.Find(printer.GetPrintingCapabilities().GetPrintmodes(_paper),
                    (pm) => pm.Id == printmodeXml.Value);
            }
        }

        /// <summary>
        /// Copies only the calibration file name and the advanced paper. cp05SpreadSettings and its
        /// SpreadHwSettings must not be null.
        /// </summary>
        public virtual void UpdateFrom(ICp05PrintJobXml cp05SpreadSettings)
        {
            _caliFileName = cp05SpreadSettings.SpreadHwSettings.PrinterCaliFileName;
            _advancedPaper = cp05SpreadSettings.AdvancedPaper;
        }

        /// <summary>
        /// Get the Printers own configuration file, as contained in this job definition info
        /// This may be null
        /// </summary>
        [XmlIgnore]
        public virtual ICapExternalFile ConfigFile
        {
            // Delegates to the printmode only when it implements ICapChannelConfig. A null
            // printmode fails the is test and also yields null.
            get
            {
                if (Printmode is ICapChannelConfig)
                {
                    return (Printmode as ICapChannelConfig).ConfigFile;
                }
                return null;
            }
        }
    }
}
