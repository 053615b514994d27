using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

using QUARORIO.CP;
using QUARORIO.CPTypes;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes.Image;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.RippedImage;
using QUARORIO.CPTypes.Types;

using System.Collections;
using System.Xml;
using QUARORIO.Tools;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CP.Validation;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.SpotColors;
using QUARORIO.Controls;
using System.Linq;

namespace QUARORIO.Caching.JobElements
{
    /// <summary>
    /// Beschreibt die Eigenschaften eines Bildes
    /// </summary>
    [Serializable()]
    public class ImageDef : SyncItemBase, IImage
    {
        #region Variables

        protected System.Guid _id = System.Guid.NewGuid();
        protected string _name = string.Empty;
        protected string _filepathname = string.Empty;
        protected bool _autoDel = false;
        protected bool _autoPlacement = false;

        protected bool _measureInternal = false;
        protected bool _skipOpenColorCall = false;

        private CPTypes.ProofControlAddOnProcessingMode _measureReportLabelPrintMode = ProofControlAddOnProcessingMode.None;
        private CPTypes.ProofControlAddOnProcessingMode _measureReportExternalPrinter = ProofControlAddOnProcessingMode.None;

        private string _gamutFile = null;

        ColorDifferenceMetric _colorDifferenceMetric;
        ColorDifferenceCalculationSpace _differenceCalculationSpace;
        double _outOfGamutLowerBoundary;
        double _outOfGamutUpperBoundary;

        protected ISourceImageDescription _sourceImageDescription = null;
        protected ICollection<IChannel> _channels = null;
        protected IEnumerable<IChannel> _originalChannels = null;
        private ICollection<ISpotMeasure> _spotMeasureList = new List<ISpotMeasure>();
        protected ILayout _layout = null;

        protected PDFProcessing _processPDF;
        protected QUARORIO.Types.ConversionType _conversionTypeForCt;
        protected QUARORIO.Types.ConversionType _conversionTypeForLw;

        protected List<IJobElement> _childsList = new List<IJobElement>();
        protected string _pageNumber = "0";

        protected IRippedImage _rippedImg = new RippedImage();

        protected QUARORIO.Types.ISharpening _sharpeningParameters = new QUARORIO.Types.Sharpening();

        protected IRipProperties _ripProperties = new RipProperties();

        protected IColorPreprocess _colorPreprocess = new ColorPreprocess();
        protected IColorPreprocess _colorPreprocessForLW = new ColorPreprocess();
        protected bool _useCTColorPreprocessForLW = true;
        protected IColorProcessStandard _colorProcess;

        protected ImageState _state;

        protected string _lastOpenColorMessage = null;
        protected CPTypes.Image.ChannelOrder.Method _lastChannelOrderCreationMethod = CPTypes.Image.ChannelOrder.Method.Unknown;
        protected CPTypes.Image.ChannelOrder.Method _penultimateChannelOrderCreationMethod = CPTypes.Image.ChannelOrder.Method.Unknown;
        protected bool _lastChannelOrderCreationMethodIsChanged = false;

        protected IDictionary<int, List<int>> _destCh2SrcChMap = new Dictionary<int, List<int>>();
        private IDictionary<int, Dictionary<int, List<int>>> _srcCh2DestChMap = new Dictionary<int, Dictionary<int, List<int>>>();

        protected Guid _patternId = Guid.Empty;

        [NonSerialized()]
        protected JobElementOperation _jobElementOperation = new JobElementOperation();

        private ICleanupBackupParams _imageFileCleanupBackupParams = new CleanupBackupParams();

        private StandardProofControlFilter _preferedSoftwareFilter;

        private IEnumerable<ISpotSetItem> _spotSetItems = null;

        private IBackgroundChannels _backgroundChannels = new QUARORIO.CacheStructure.BackgroundChannels();

        #endregion

        #region Constructor

        /// <summary>
        /// Standard Constructor
        /// </summary>
        public ImageDef()
        {
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="source">base image object</param>
        public ImageDef(ImageDef source)
            : this()
        {
            Name = source.Name;
            ChartIDString = source.ChartIDString;
            AutoDel = source.AutoDel;
            AutoPlacement = source.AutoPlacement;

            // An XMP description is copied as its XMP type so the derived data is not lost by
            // copying only the base description.
            if (source.SourceImageDescription != null)
            {
                SourceImageDescription = source.SourceImageDescription is IXMPSourceImageDescription
                    ? new XMPSourceImageDescription(source.SourceImageDescription as IXMPSourceImageDescription) as ISourceImageDescription
                    : new SourceImageDescription(source.SourceImageDescription) as ISourceImageDescription; ;
            }
            PageNumber = source.PageNumber;

            if (source.ColorPreprocess != null)
            {
                ColorPreprocess = new ColorPreprocess(source.ColorPreprocess);
            }

            UseCTColorPreprocessForLW = source.UseCTColorPreprocessForLW;

            if (source.ColorPreprocessForLW != null)
            {
                ColorPreprocessForLW = new ColorPreprocess(source.ColorPreprocessForLW);
            }

            if (source.ColorProcess != null)
            {
                ColorProcess = new ColorProcessStandard(source.ColorProcess);
            }

            State = source.State;

            _outOfGamutLowerBoundary = source.OutOfGamutLowerBoundary;
            _outOfGamutUpperBoundary = source.OutOfGamutUpperBoundary;
            _colorDifferenceMetric = source.DifferenceMetric;
            _differenceCalculationSpace = source.DifferenceCalculationSpace;
            _gamutFile = source.GamutFile;
            _measureReportLabelPrintMode = source.MeasureReportLabelPrintMode;
            _measureReportExternalPrinter = source.MeasureReportExternalPrinter;
            _measureInternal = source.MeasureInternal;
            _skipOpenColorCall = source.SkipOpenColorCall;
            ProcessPDF = source.ProcessPDF;
            ConversionTypeForCt = source.ConversionTypeForCt;
            ConversionTypeForLw = source.ConversionTypeForLw;

            // Each destination list is rebuilt rather than shared, so later edits to this copy's
            // mapping never reach the source image's mapping.
            foreach (int destCh in source.DestCh2SrcChMap.Keys)
            {
                _destCh2SrcChMap[destCh] = new List<int>();
                foreach (int srcCh in source.DestCh2SrcChMap[destCh])
                {
                    _destCh2SrcChMap[destCh].Add(srcCh);
                }
            }

            // The two-level map is copied down to the innermost channel-order lists for the same
            // reason; only the int values are shared.
            foreach (int srcCh in source.SrcCh2DestChMap.Keys)
            {
                _srcCh2DestChMap[srcCh] = new Dictionary<int, List<int>>();
                foreach (int destCh in source.SrcCh2DestChMap[srcCh].Keys)
                {
                    _srcCh2DestChMap[srcCh][destCh] = new List<int>();
                    foreach (int chOrder in source.SrcCh2DestChMap[srcCh][destCh])
                    {
                        _srcCh2DestChMap[srcCh][destCh].Add(chOrder);
                    }
                }
            }

            RipProperties = new RipProperties(source.RipProperties);

            // The copy always starts with an empty ripped image and does not carry over the
            // source's rip result.
            RippedImg = new RippedImage();

            // ID is copied rather than kept from the field initialiser, so the clone keeps the
            // same Guid as its source and both compare as the same job element by ID.
            ID = source.ID;
            FilePathName = source.FilePathName;
            Password = source.Password;

            // Layout is copied unconditionally, so a source with a null Layout makes this copy
            // fail; the other optional parts are guarded by null checks.
            Layout = new Layout(source.Layout);

            if (source.Channels != null)
            {
                List<IChannel> tmpList = new List<IChannel>();

                foreach (IChannel channel in source.Channels)
                {
                    tmpList.Add(new Channel(channel as IChannel) as IChannel);
                }

                Channels = tmpList;
            }

            if (source.SpotMeasure != null)
            {
                List<ISpotMeasure> tmpList = new List<ISpotMeasure>();

                foreach (ISpotMeasure spot in source.SpotMeasure)
                {
                    tmpList.Add(new JobSpotMeasure(spot as ISpotMeasure));
                }

                SpotMeasure = tmpList;
            }

            _imageFileCleanupBackupParams = new CleanupBackupParams(source.ImageFileCleanupBackupParams);

            // ReadOnlyChildsList is a snapshot taken under the source's lock, so the source may
            // change its children while they are being cloned here.
            foreach (IJobElement item in source.ReadOnlyChildsList)
            {
                // check
                ICloneable clonedObj = item as ICloneable;
                // Every child must implement ICloneable to be deep-copied; the first child that
                // does not aborts the whole copy with InvalidCastException.
                if (clonedObj == null)
                {
                    throw new InvalidCastException();
                }

                _childsList.Add((IJobElement)clonedObj.Clone());
            }

            _sharpeningParameters = new QUARORIO.Types.Sharpening(source.SharpeningParameters);

            _backgroundChannels = new QUARORIO.CacheStructure.BackgroundChannels(source.BackgroundChannels);

            // Spot set items are shared by reference with the source, unlike the other parts which
            // are copied.
            _spotSetItems = source.SpotSetItems;

            LastOpenColorMessage = source.LastOpenColorMessage;

            // Assigning through the property sets the penultimate method to this copy's previous
            // value (Unknown), not the source's penultimate value; the changed flag is then
            // overwritten with the source's flag on the next line.
            LastChannelOrderCreationMethod = source.LastChannelOrderCreationMethod;
            _lastChannelOrderCreationMethodIsChanged = source.LastChannelOrderCreationMethodIsChanged;

            // Order matters here: the changed flag must be restored after the property setter
            // above, because the setter recomputes it.
            PreferedSoftwareFilter = source.PreferedSoftwareFilter;

            PatternId = source.PatternId;
        }
        #endregion

        #region Block "CommonImageProperties"

        [XmlIgnore]
        [SyncParentIgnore]
        /*
         * List with jobelements in current block
         */
        public IList<IJobElement> ReadOnlyChildsList
        {
            get
            {
                List<IJobElement> tmpList = null;

                lock (_childsList)
                {
                    tmpList = new List<IJobElement>(this._childsList);
                }

                return tmpList;
            }
        }

        /*
         * List with jobelements in current block
         */
        [XmlIgnore]
        public IList<IJobElement> ChildsList
        {
            // The read-only wrapper still reflects later changes to the list and is not guarded by
            // the lock, so enumerating it during a concurrent add or remove can throw.
            get { return this._childsList.AsReadOnly(); }
        }

        /// <summary>
        /// appends a jobelement to the child element list
        /// </summary>
        /// <param name="jobElement">jobelement to be appended</param>
        /// <returns>true if successfully appended otherwise false</returns>
        public bool AddChild(IJobElement jobElement)
        {
            lock (this._childsList)
            {
                this._childsList.Add(jobElement);
            }

            return true;
        }

        /// <summary>
        /// appends a jobelement to the child element list
        /// </summary>
        /// <param name="jobElement">jobelement to be appended</param>
        /// <returns>true if successfully appended otherwise false</returns>
        public bool AddChilds(IList<IJobElement> childs)
        {
            lock (this._childsList)
            {
                this._childsList.AddRange(childs);
            }

            return true;
        }

        /// <summary>
        /// removes a jobelement to the child element list
        /// </summary>
        /// <param name="jobElement">jobelement to be removed</param>
        /// <returns>true if successfully removed otherwise false</returns>
        public bool RemoveChild(IJobElement jobElement)
        {
            Boolean bRC = false;

            lock (this._childsList)
            {
                bRC = this._childsList.Remove(jobElement);
            }

            return bRC;
        }

        /// <summary>
        /// removes one or more jobelements to the child element list
        /// </summary>
        /// <param name="jobElement">set of jobelements to be removed</param>
        /// <returns>true if all successfully removed otherwise false</returns>
        public bool RemoveChilds(IList<IJobElement> childs)
        {
            bool bRC = false;

            lock (this._childsList)
            {
                foreach (IJobElement elem in childs)
                {
                    bRC = this._childsList.Remove(elem);

                    // stop at the error
                    if (!bRC)
                    {
                        break;
                    }
                }
            }

            return bRC;
        }

        /// <summary>
        /// removes all jobelements from the child element list
        /// </summary>
        /// <returns>true if all successfully removed otherwise false</returns>
        public bool RemoveAll()
        {
            lock (this._childsList)
            {
                this._childsList.Clear();
            }
            return true;
        }

        /// <summary>
        /// ID of a job element
        /// </summary>
        public System.Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Full-path of the imagefile
        /// </summary>
        public string FilePathName
        {
            get { return _filepathname; }
            set { _filepathname = value; }
        }

        /// <summary>
        /// Password for a protected pdf document
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// last method used to create channel order
        /// </summary>
        public CPTypes.Image.ChannelOrder.Method LastChannelOrderCreationMethod
        {
            get { return _lastChannelOrderCreationMethod; }
            // Setting the same value clears the changed flag; setting a different value keeps the
            // old value as the penultimate one. Example: Unknown then A then A leaves the
            // penultimate value as Unknown and the flag false.
            set
            {
                if (_lastChannelOrderCreationMethod != value)
                {
                    _lastChannelOrderCreationMethodIsChanged = true;
                    _penultimateChannelOrderCreationMethod = _lastChannelOrderCreationMethod;
                }
                else
                    _lastChannelOrderCreationMethodIsChanged = false;

                _lastChannelOrderCreationMethod = value;
            }
        }

        /// <summary>
        /// Returns the value held before the last real change of LastChannelOrderCreationMethod.
        /// </summary>
        public CPTypes.Image.ChannelOrder.Method LastChannelOrderCreationMethodSrc
        {
            get { return _penultimateChannelOrderCreationMethod; }
        }

        [XmlIgnore]
        public bool LastChannelOrderCreationMethodIsChanged
        {
            get { return _lastChannelOrderCreationMethodIsChanged; }
        }

        /// <summary>
        /// Layout instance (size, position, scale factor)
        /// </summary>
        [XmlIgnore]
        public ILayout Layout
        {
            get { return _layout; }
            set { _layout = value; }
        }

        /// <summary>
        /// Channels (CMYK + Spots)
        /// </summary>
        [XmlIgnore]
        public ICollection<IChannel> Channels
        {
            get { return _channels; }
            set { _channels = value; }
        }

        /// <summary>
        /// Check whether the job element is enabled
        /// </summary>
        public bool Active
        {
            get { return true; }
        }

        /// <summary>
        /// Check whether the current job element overlaps another one
        /// </summary>
        /// <param name="elem">job element instance</param>
        /// <returns>true if an intersection was found otherwise false</returns>
        public bool Intersects(IJobElement elem)
        {
            return this._layout.Intersects(elem.Layout);
        }

        /// <summary>
        /// Name of current job element
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// True if the deletion of the corresponding image file is enabled
        /// </summary>
        public bool AutoDel
        {
            get { return _autoDel; }
            set { _autoDel = value; }
        }

        /// <summary>
        /// True if the automatic positioning of the corresponding image file is enabled
        /// </summary>
        public bool AutoPlacement
        {
            get { return _autoPlacement; }
            set { _autoPlacement = value; }
        }

        /// <summary>
        /// Description instance that contains general data about the image file
        /// </summary>
        [XmlIgnore]
        public ISourceImageDescription SourceImageDescription
        {
            get { return _sourceImageDescription; }
            set { this._sourceImageDescription = value; }
        }

        [XmlElement("pageNo")]
        public string PageNumber
        {
            get { return this._pageNumber; }
            set { this._pageNumber = value; }
        }

        /// <summary>
        /// reference to an already ripped image
        /// </summary>
        [XmlIgnore]
        public IRippedImage RippedImg
        {
            get { return _rippedImg; }
            set { _rippedImg = value; }
        }

        /// <summary>
        /// Color preprocess attributes used in proofstandard option "General color"
        /// </summary>
        [XmlIgnore]
        public IColorPreprocess ColorPreprocess
        {
            get { return this._colorPreprocess; }
            set { this._colorPreprocess = value; }
        }

        /// <summary>
        /// Color preprocess attributes used in proofstandard option "Ink saving"
        /// </summary>
        [XmlIgnore]
        public IColorPreprocess ColorPreprocessForLW
        {
            get { return this._colorPreprocessForLW; }
            set { this._colorPreprocessForLW = value; }
        }
        /// <summary>
        /// When True, ColorProcessForLW use the same data as ColorProcessForCT and access to ColorProcessForCT is direct
        /// When False, the ColorProccessForCT and Color ProcesForLW are different and we need to make saves/restore actions  
        /// This flag is used inside the restore action to know if we really need to retore ColorPreprocessForLW or not
        /// </summary>
        public bool UseCTColorPreprocessForLW
        {
            get { return this._useCTColorPreprocessForLW; }
            set { this._useCTColorPreprocessForLW = value; }
        }

        /// <summary>
        /// Colorprocess attributes used in custom colorprocessing
        /// </summary>
        [XmlIgnore]
        public IColorProcessStandard ColorProcess
        {
            get { return this._colorProcess; }
            set { this._colorProcess = value; }
        }

        /// <summary>
        /// sharpening parameters
        /// </summary>
        [XmlIgnore]
        public QUARORIO.Types.ISharpening SharpeningParameters
        {
            get { return this._sharpeningParameters; }
            set { this._sharpeningParameters = value; }
        }

        /// <summary>
        /// state of the pdf processing
        /// </summary>
        public ImageState State
        {
            get { return this._state; }
            set { this._state = value; }
        }

        /// <summary>
        /// data to cleanup backup of image
        /// </summary>
        [XmlIgnore]
        public ICleanupBackupParams ImageFileCleanupBackupParams
        {
            get { return this._imageFileCleanupBackupParams; }
            set { this._imageFileCleanupBackupParams = value; }
        }

        /// <summary>
        /// maps destination channel id to list of source channel ids
        /// </summary>
        [XmlIgnore]
        public IDictionary<int, List<int>> DestCh2SrcChMap
        {
            get { return this._destCh2SrcChMap; }
            set { this._destCh2SrcChMap = value; }
        }

        /// <summary>
        /// maps source channel id to mapping of destination channel ids with list of corresponding channel orders
        /// </summary>
        [XmlIgnore]
        public IDictionary<int, Dictionary<int, List<int>>> SrcCh2DestChMap
        {
            get { return this._srcCh2DestChMap; }
            set { this._srcCh2DestChMap = value; }
        }

        /// <summary>
        /// pdf processing settings
        /// </summary>
        [XmlIgnore]
        public IRipProperties RipProperties
        {
            get { return _ripProperties; }
            set { _ripProperties = value; }
        }

        /// <summary>
        /// Throws if Layout is null.
        /// </summary>
        public void SetCTImageOffset(double offsetX, double offsetY)
        {
            this.Layout.OffsetX = offsetX;
            this.Layout.OffsetY = offsetY;
        }

        public PDFProcessing ProcessPDF { get { return this._processPDF; } set { this._processPDF = value; } }

        public QUARORIO.Types.ConversionType ConversionTypeForCt { get { return this._conversionTypeForCt; } set { this._conversionTypeForCt = value; } }
        public QUARORIO.Types.ConversionType ConversionTypeForLw { get { return this._conversionTypeForLw; } set { this._conversionTypeForLw = value; } }

        public void SetOperation(JobElementOperationDelegate method, SetInfoDelegate info, List<UpdateGroup> additionalOperationGroups, params object[] args)
        {
            _jobElementOperation.SetOperation(method, info, additionalOperationGroups, args);
        }

        public void DoOperation(SetInfoDelegate method, ref List<UpdateGroup> additionalOperationGroups)
        {
            _jobElementOperation.DoOperation(method, ref additionalOperationGroups);
        }

        public System.Guid PatternId
        {
            get { return _patternId; }
            set { _patternId = value; }
        }

        [XmlIgnore]
        public IEnumerable<ISpotSetItem> SpotSetItems
        {
            get { return _spotSetItems; }
            set { _spotSetItems = value; }
        }

        /// <summary>
        /// Deserializes a InterfaceSerializer<ISourceImageDescription> object to .NET
        /// This method is called implicitly by .NET.
        /// </summary>
        [XmlElement("SourceImageDescription")]
        [SyncParentIgnore]
        public QUARORIO.Tools.XML.InterfaceSerializer<QUARORIO.Caching.Interfaces.ISourceImageDescription> ImageInfoFromFileSerialize
        {
            // Serialisers wrap the interface-typed field because XmlSerializer cannot handle
            // interface members directly.
            get { return new InterfaceSerializer<QUARORIO.Caching.Interfaces.ISourceImageDescription>(_sourceImageDescription); }
            set { _sourceImageDescription = value.Node; }
        }

        /// <summary>
        /// Deserializes a InterfaceSerializer<ILayout> object to .NET
        /// This method is called implicitly by .NET.
        /// </summary>
        [XmlElement("Layout")]
        [SyncParentIgnore]
        public InterfaceSerializer<ILayout> LayoutSerialize
        {
            get { return new InterfaceSerializer<ILayout>(_layout); }
            set { _layout = value.Node; }
        }

        /// <summary>
        /// Deserializes a PreprocessSerializer object to .NET
        /// This method is called implicitly by .NET.
        /// </summary>
        [XmlElement("ConvertImageCT")]
        [SyncParentIgnore]
        public PreprocessSerializer ColorPreprocessSerialize
        {
            get { return new PreprocessSerializer(this._colorPreprocess); }
            set { this._colorPreprocess = value.ColorPreprocess; }
        }

        /// <summary>
        /// Deserializes a PreprocessSerializer object to .NET
        /// This method is called implicitly by .NET.
        /// </summary>
        [XmlElement("ConvertImageLW")]
        [SyncParentIgnore]
        public PreprocessSerializer ColorPreprocessForLWSerialize
        {
            get { return new PreprocessSerializer(this._colorPreprocessForLW); }
            set { this._colorPreprocessForLW = value.ColorPreprocess; }
        }

        /// <summary>
        /// Deserializes a InterfaceSerializer<IColorProcessStandard> object to .NET
        /// This method is called implicitly by .NET.
        /// </summary>
        [XmlElement("ColorProcessStandard")]
        [SyncParentIgnore]
        public InterfaceSerializer<IColorProcessStandard> ColorProcessSerialize
        {
            get { return new InterfaceSerializer<IColorProcessStandard>(this._colorProcess); }
            set { this._colorProcess = value.Node; }
        }

        /// <summary>
        /// Deserializes a CollectionInterfaceSerializer<ICollection<IChannel>, IChannel> object to .NET
        /// This method is called implicitly by .NET.
        /// </summary>
        [XmlElement("Channels")]
        [SyncParentIgnore]
        public CollectionInterfaceSerializer<ICollection<IChannel>, IChannel> ChannelsSerialize
        {
            get { return new CollectionInterfaceSerializer<ICollection<IChannel>, IChannel>(_channels); }
            set { _channels = value.Node; }
        }

        /// <summary>
        /// Deserializes a CollectionInterfaceSerializer for ISpotMeasure objects to .NET
        /// This method is called implicitly by .NET.
        /// </summary>
        [XmlElement("SpotMeasure")]
        [SyncParentIgnore]
        public CollectionInterfaceSerializer<ICollection<ISpotMeasure>, ISpotMeasure> SpotMeasureSerialize
        {
            get { return new CollectionInterfaceSerializer<ICollection<ISpotMeasure>, ISpotMeasure>(this._spotMeasureList); }
            set { this._spotMeasureList = value.Node; }
        }

        /// <summary>
        /// Deserializes a DestCh2SrcChMapSerializer object to .NET
        /// This method is called implicitly by .NET.
        /// </summary>
        [XmlElement("DestCh2SrcCh")]
        public DestCh2SrcChMapSerializer DestCh2SrcChMapSerialize
        {
            get { return new DestCh2SrcChMapSerializer(this._destCh2SrcChMap); }
            set { this._destCh2SrcChMap = value.Multimap; }
        }

        /// <summary>
        /// Deserializes a SrcCh2DestChMapSerializer object to .NET
        /// This method is called implicitly by .NET.
        /// </summary>
        [XmlElement("SrcCh2DestCh")]
        public SrcCh2DestChMapSerializer SrcCh2DestChMapSerialize
        {
            get { return new SrcCh2DestChMapSerializer(this._srcCh2DestChMap); }
            set { this._srcCh2DestChMap = value.Multimap; }
        }

        /// <summary>
        /// Deserializes a SubImagesSerializer object to .NET
        /// This method is called implicitly by .NET.
        /// </summary>
        [XmlElement("SubImages")]
        [SyncParentIgnore]
        public SubImagesSerializer SubImagesSerialize
        {
            get { return new SubImagesSerializer(this._childsList); }
            // Deserialisation swaps in a new list object; a caller holding the old list or waiting
            // on its lock no longer sees this image's children.
            set { this._childsList = value.Childs; }
        }

        /// <summary>
        /// Deserializes a InterfaceSerializer<ICleanupBackupParams> object to .NET
        /// This method is called implicitly by .NET.
        /// </summary>
        [XmlElement("CleanupBackupParams")]
        [SyncParentIgnore]
        public InterfaceSerializer<ICleanupBackupParams> CleanupBackupParamsSerialize
        {
            get { return new InterfaceSerializer<ICleanupBackupParams>(this._imageFileCleanupBackupParams); }
            set { this._imageFileCleanupBackupParams = value.Node; }
        }

        /// <summary>
        /// Deserializes a InterfaceSerializer<IRipProperties> object to .NET
        /// This method is called implicitly by .NET.
        /// </summary>
        [XmlElement("RipProperties")]
        [SyncParentIgnore]
        public InterfaceSerializer<IRipProperties> RipPropertiesSerialize
        {
            get { return new InterfaceSerializer<IRipProperties>(this._ripProperties); }
            set { this._ripProperties = value.Node; }
        }

        /// <summary>
        /// Deserializes a InterfaceSerializer<ISharpening> object to .NET
        /// This method is called implicitly by .NET.
        /// </summary>
        [XmlElement("Sharpening")]
        [SyncParentIgnore]
        public InterfaceSerializer<QUARORIO.Types.ISharpening> SharpeningParametersSerialize
        {
            get { return new InterfaceSerializer<QUARORIO.Types.ISharpening>(this._sharpeningParameters); }
            // A missing Sharpening element keeps the default instance from the field initialiser
            // instead of storing null.
            set
            {
                if (value.Node != null)
                {
                    this._sharpeningParameters = value.Node;
                }
            }
        }

        /// <summary>
        /// Deserializes a InterfaceSerializer<IRippedImage> object to .NET
        /// This method is called implicitly by .NET.
        /// </summary>
        [XmlElement("RippedImage")]
        [SyncParentIgnore]
        public InterfaceSerializer<IRippedImage> RippedImageSerialize
        {
            get { return new InterfaceSerializer<IRippedImage>(_rippedImg); }
            // A missing RippedImage element keeps the default empty ripped image.
            set
            {
                if (value.Node != null)
                {
                    _rippedImg = value.Node;
                }
            }
        }

        /// <summary>
        /// Spot sets are stored as an embedded XML fragment and parsed back into items when the XML
        /// is read.
        /// </summary>
        [XmlElement("SpotSets")]
        public SubXmlString SpotDbXmlSer
        {
            get { return new SubXmlString(SpotSetItem.GetSpotSetsXml(_spotSetItems)); }
            set { _spotSetItems = SpotSetItem.GetSpotSets(value.SubXml); }
        }

        /// <summary>
        /// Clones the actual object (Deep Copy)
        /// </summary>
        /// <returns>New cloned instance</returns>
        public object Clone()
        {
            return new ImageDef(this);
        }

        #endregion

        #region Spot measurement

        public string ChartIDString { get; set; }

        public bool MeasureInternal
        {
            get { return _measureInternal; }
            set { _measureInternal = value; }
        }

        public bool SkipOpenColorCall
        {
            get { return _skipOpenColorCall; }
            set { _skipOpenColorCall = value; }
        }

        public StandardProofControlFilter PreferedSoftwareFilter
        {
            get { return this._preferedSoftwareFilter; }
            set { this._preferedSoftwareFilter = value; }
        }

        public string GamutFile
        {
            get { return _gamutFile; }
            set { _gamutFile = value; }
        }

        public ColorDifferenceMetric DifferenceMetric
        {
            get { return _colorDifferenceMetric; }
            set { _colorDifferenceMetric = value; }
        }

        public ColorDifferenceCalculationSpace DifferenceCalculationSpace
        {
            get { return _differenceCalculationSpace; }
            set { _differenceCalculationSpace = value; }
        }

        public double OutOfGamutLowerBoundary
        {
            get { return _outOfGamutLowerBoundary; }
            set { _outOfGamutLowerBoundary = value; }
        }

        public double OutOfGamutUpperBoundary
        {
            get { return _outOfGamutUpperBoundary; }
            set { _outOfGamutUpperBoundary = value; }
        }

        public CPTypes.ProofControlAddOnProcessingMode MeasureReportLabelPrintMode
        {
            get { return _measureReportLabelPrintMode; }
            set { _measureReportLabelPrintMode = value; }
        }

        public CPTypes.ProofControlAddOnProcessingMode MeasureReportExternalPrinter
        {
            get { return _measureReportExternalPrinter; }
            set { _measureReportExternalPrinter = value; }
        }

        [XmlIgnore]
        public ICollection<ISpotMeasure> SpotMeasure
        {
            get { return _spotMeasureList; }
            set { _spotMeasureList = value; }
        }

        /// <summary>
        /// ColorProcessing error message
        /// </summary>
        public string LastOpenColorMessage
        {
            get { return _lastOpenColorMessage; }
            set { _lastOpenColorMessage = value; }
        }

        #endregion

        [XmlIgnore]
        public IBackgroundChannels BackgroundChannels
        {
            get { return _backgroundChannels; }
            set { _backgroundChannels = value; }
        }

        /// <summary>
        /// Deserializes a InterfaceSerializer<IBackgroundChannels> object to .NET
        /// This method is called implicitly by .NET.
        /// </summary>
        [XmlElement("BackgroundChannels")]
        [SyncParentIgnore]
        public InterfaceSerializer<IBackgroundChannels> BackgroundChannelsSerialize
        {
            get { return new InterfaceSerializer<IBackgroundChannels>(_backgroundChannels); }
            set { _backgroundChannels = value.Node; }
        }
    }
}
