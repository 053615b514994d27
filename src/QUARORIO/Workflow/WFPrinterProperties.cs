/*
 * Holds one printer's output settings for a workflow. These are calibration, spot color sets,
 * resolution and its unit, antialiasing options, paper size, path and settings, the related color
 * process standard, proof-standard detail and media IDs, background channels and two flags.
 * Interface-typed members are hidden from XmlSerializer and written through InterfaceSerializer
 * wrappers, while spot sets travel as an embedded XML string through SpotDbXmlSer. The copy
 * constructor creates new calibration, paper settings, color process and background channel
 * objects from the source's, and takes spot sets through SpotSetItem.Clone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CacheStructure;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Standard;
using QUARORIO.CP.SpotColors;
using QUARORIO.Controls;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.Tools.XML;
using QUARORIO.Types;

namespace QUARORIO.Workflow
{
    [Serializable]
    [ComVisible(false)]
    public sealed class WFPrinterProperties : SyncItemBase, IWFPrinterProperties
    {
        /// <summary>
        /// Every object-valued field starts with its own new instance, so the getters return
        /// non-null until a setter stores null.
        /// </summary>
        private IColorProcessCalibration _CalibrationSet = new ColorProcessCalibration();
        private IEnumerable<ISpotSetItem> _spotSetItems = new List<ISpotSetItem>();
        /// <summary>
        /// Resolution starts at 300 and CurrentResolutionUnit at its enum's default value; the
        /// other enums and numbers also start at their defaults.
        /// </summary>
        private double _Resolution = 300;
        private ResolutionUnit _CurrentResolutionUnit;
        private bool _UseAntialiasing;
        private int _AntialiasingQuality;
        private AntialiasingFilter _CurrentAntialiasingFilter;        
        private Guid _PaperSize = Guid.Empty;
        private PaperPath _CurrentPaperPath;
        private IColorProcessStandard _relatedColorProcess = new ColorProcessStandard();
        private Guid _proofStandardDetailID = Guid.Empty;
        private Guid _mediaID = Guid.Empty;
        private IJobPaperSettings _PaperSettings = new JobPaperSettings();
        /// <summary>
        /// InUse is the only flag that starts true; the antialiasing and contone flags start false.
        /// </summary>
        private bool _InUse = true;
        private IBackgroundChannels _backgroundChannels = new BackgroundChannels();

        /// <summary>
        /// Declared outside the region but handled like the rest: it is copied by the copy
        /// constructor and, as a public read/write property without XmlIgnore, written by
        /// XmlSerializer.
        /// </summary>
        private bool _isContoneAndDotProofImageSupported;

        #region IWFPrinterProperties Members

        public WFPrinterProperties()
        {
        }

        /// <summary>
        /// Copies value-typed settings and GUIDs directly. Each object member goes through new, so
        /// the copy holds separate instances of those objects from the source.
        /// </summary>
        public WFPrinterProperties(IWFPrinterProperties source): this()
        {
            CalibrationSet = new ColorProcessCalibration(source.CalibrationSet);
            // Sets the field directly instead of going through the SpotSetItems setter, which does
            // the same thing.
            _spotSetItems = SpotSetItem.Clone(source.SpotSetItems);
            Resolution = source.Resolution;
            ProofStandardDetailID = source.ProofStandardDetailID;
            CurrentResolutionUnit = source.CurrentResolutionUnit;
            UseAntialiasing = source.UseAntialiasing;
            AntialiasingQuality = source.AntialiasingQuality;
            CurrentAntialiasingFilter = source.CurrentAntialiasingFilter;
            PaperSize = source.PaperSize;
            CurrentPaperPath = source.CurrentPaperPath;
            PaperSettings = new JobPaperSettings(source.PaperSettings);
            RelatedColorProcess = new ColorProcessStandard(source.RelatedColorProcess);
            InUse = source.InUse;
            MediaID = source.MediaID;
            BackgroundChannels = new BackgroundChannels(source.BackgroundChannels);
            IsContoneAndDotProofImageSupported = source.IsContoneAndDotProofImageSupported;
        }

        /// <summary>
        /// Getter and setter for available calibration set.
        /// </summary>
        /// 
        [XmlIgnore]
        public IColorProcessCalibration CalibrationSet
        {
            get
            {
                return _CalibrationSet;
            }

            set
            {
                _CalibrationSet = value;
            }
        }

        /// <summary>
        /// Serialization surrogate for CalibrationSet: the getter wraps the current calibration,
        /// and the setter stores the wrapper's Node.
        /// </summary>
        [XmlElement("ColorProcessCalibration")]
        [SyncParentIgnore]
        public InterfaceSerializer<IColorProcessCalibration> CalibrationSetSerialize
        {
            get
            {
                return new InterfaceSerializer<IColorProcessCalibration>(_CalibrationSet);
            }
            set
            {
                _CalibrationSet = value.Node;
            }
        }

        /// <summary>
        /// Getter and setter for SpotSets.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<ISpotSetItem> SpotSetItems
        {
            get
            {
                return _spotSetItems;
            }

            // IEnumerable offers no Add, so spot sets change by replacing the whole sequence here
            // or through SpotDbXmlSer.
            set
            {
                _spotSetItems = value;
            }
        }

        /// <summary>
        /// Spot sets reach XML as a string. The getter rebuilds it from the current items with
        /// SpotSetItem.GetSpotSetsXml on every read. The setter parses value.SubXml back into
        /// items, replacing the whole sequence. Unlike the other surrogates, this property has no
        /// SyncParentIgnore attribute.
        /// </summary>
        [XmlElement("SpotSets")]
        public SubXmlString SpotDbXmlSer
        {
            get
            {
                return new SubXmlString(SpotSetItem.GetSpotSetsXml(_spotSetItems));
            }
            
            set
            {
                _spotSetItems = SpotSetItem.GetSpotSets(value.SubXml);
            }
        }

        /// <summary>
        /// Getter and setter for resolution value.
        /// </summary>
        /// 
        public double Resolution
        {
            get
            {
                return _Resolution;
            }

            set
            {
                _Resolution = value;
            }
        }

        /// <summary>
        /// Getter and setter for resolution unit.
        /// </summary>
        public ResolutionUnit CurrentResolutionUnit
        {
            get
            {
                return _CurrentResolutionUnit;
            }

            set
            {
                _CurrentResolutionUnit = value;
            }
        }

        /// <summary>
        /// Getter and setter for indication if antialiasing is used or not.
        /// </summary>
        /// 
        public bool UseAntialiasing
        {
            get
            {
                return _UseAntialiasing;
            }

            set
            {
                _UseAntialiasing = value;
            }
        }

        /// <summary>
        /// Getter and setter for antialiasing quality value.
        /// </summary>
        /// 
        public int AntialiasingQuality
        {
            get
            {
                return _AntialiasingQuality;
            }

            set
            {
                _AntialiasingQuality = value;
            }
        }

        /// <summary>
        /// Getter and setter for antialisaing filter type.
        /// </summary>
        /// 
        public AntialiasingFilter CurrentAntialiasingFilter
        {
            get
            {
                return _CurrentAntialiasingFilter;
            }
            set
            {
                _CurrentAntialiasingFilter = value;
            }
        }

        /// <summary>
        /// Getter and setter for choosen paper size.
        /// </summary>
        public Guid PaperSize
        {
            // Paper size is stored as a GUID and stays Guid.Empty until set or copied.
            get
            {
                return _PaperSize;
            }

            set
            {
                _PaperSize = value;
            }
        }


        /// <summary>
        /// Getter and setter for related color process.
        /// </summary>
        [XmlIgnore]
        public IColorProcessStandard RelatedColorProcess
        {
            get
            {
                return _relatedColorProcess;
            }

            set
            {
                _relatedColorProcess = value;
            }
        }

        /// <summary>
        /// Surrogate for RelatedColorProcess: the getter wraps the current standard, and the setter
        /// stores the wrapper's Node without a null check.
        /// </summary>
        [XmlElement("ColorProcessStandard")]
        [SyncParentIgnore]
        public InterfaceSerializer<IColorProcessStandard> RelatedColorProcessSerialize
        {
            get
            {
                return new InterfaceSerializer<IColorProcessStandard>(_relatedColorProcess);
            }
            set
            {
                _relatedColorProcess = value.Node;
            }
        }

        /// <summary>
        /// Getter and setter for guid of proof standard detail.
        /// </summary>
        public Guid ProofStandardDetailID
        {
            get
            {
                return _proofStandardDetailID;
            }

            set
            {
                _proofStandardDetailID = value;
            }
        }


        /// <summary>
        /// Stays Guid.Empty until set. The copy constructor copies it by value.
        /// </summary>
        public Guid MediaID
        {
            get
            {
                return _mediaID;
            }

            set
            {
                _mediaID = value;
            }
        }
        /// <summary>
        /// Gets and sets CurrentPaperPath.
        /// </summary>
        public PaperPath CurrentPaperPath
        {
            get
            {
                return _CurrentPaperPath;
            }

            set
            {
                _CurrentPaperPath = value;
            }
        }

        /// <summary>
        /// getter and setter for Paper settings.
        /// </summary>
        [XmlIgnore]
        public IJobPaperSettings PaperSettings
        {
            get
            {
                return _PaperSettings;
            }

            set
            {
                _PaperSettings = value;
            }
        }

        /// <summary>
        /// Surrogate for PaperSettings: it is written through the wrapper, and the wrapper's Node
        /// is stored when read back.
        /// </summary>
        [XmlElement("PaperSettings")]
        [SyncParentIgnore]
        public InterfaceSerializer<IJobPaperSettings> PaperSettingsSerialize
        {
            get
            {
                return new InterfaceSerializer<IJobPaperSettings>(_PaperSettings);
            }
            set
            {
                _PaperSettings = value.Node;
            }
        }

        /// <summary>
        /// Getter and setter for InUse property.
        /// </summary>
        public bool InUse
        {
            get
            {
                return _InUse;
            }

            set
            {
                _InUse = value;
            }
        }

        /// <summary>
        /// Getter and setter for Background channels
        /// </summary>
        [XmlIgnore]
        public IBackgroundChannels BackgroundChannels
        {
            get
            {
                return _backgroundChannels;
            }
            set
            {
                _backgroundChannels = value;
            }
        }

        /// <summary>
        /// Surrogate for BackgroundChannels, following the same wrap-on-read, store-Node-on-write
        /// pattern as the other InterfaceSerializer properties.
        /// </summary>
        [XmlElement("BackgroundChannels")]
        [SyncParentIgnore]
        public InterfaceSerializer<IBackgroundChannels> BackgroundChannelsSerialize
        {
            get
            {
                return new InterfaceSerializer<IBackgroundChannels>(_backgroundChannels);
            }
            set
            {
                _backgroundChannels = value.Node;
            }
        }

        /// <summary>
        /// Plain flag with no checks, persisted and copied like the other boolean settings.
        /// </summary>
        public bool IsContoneAndDotProofImageSupported
        {
            get
            {
                return _isContoneAndDotProofImageSupported;
            }
            set
            {
                _isContoneAndDotProofImageSupported = value;
            }
        }

        #endregion

    }
}
