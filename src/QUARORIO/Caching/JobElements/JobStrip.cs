/*
 * Defines a job strip as a serializable record of strip settings: identity and context GUIDs,
 * processing and strip types, label position, measurement device, color process, measurement
 * terms, channel lists and internal-measurement options. The copy constructor and Clone build a
 * new strip from any IJobStrip. They rebuild the layout, channels, spot measures, background
 * channels and index channel as new objects, and assign the remaining references directly.
 * Interface-typed members are hidden from XmlSerializer and written through wrapper properties:
 * each getter wraps the current field, and each setter takes the wrapped Node back. The color
 * space is not stored but computed from the channel list on each read.
 */
using System;
using System.Runtime.InteropServices;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Types;
using System.Collections.Generic;
using System.Xml.Serialization;

using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CacheStructure;

namespace QUARORIO.Caching.JobElements
{
    /// <summary>
    /// Field initializers set defaults the constructors do not touch: an empty spot measure list,
    /// an empty BackgroundChannels, StripDefaultType.Default, internal printer strip use on, and
    /// both measure report modes Always. Layout, Channels, ColorProcess, MesurementTerms and
    /// IndexChannel start null.
    /// </summary>
    [Serializable()]
    [ComVisible(false)]
    public class JobStrip : SyncItemBase, IJobStrip
    {
		#region Constructor
		/// <summary>
		/// Each new strip gets a fresh random ID and starts enabled, with FastRIP processing, PDF
		/// strip type and Outside label position. Order stays 0, and MeasurementDevice and
		/// ContextID stay Guid.Empty.
		/// </summary>
		public JobStrip()
        {
            _id = Guid.NewGuid();
            _enable = true;
            _typeOfStripProcessing = StripProcessingType.FastRIP;
            _typeOfStrip = StripType.PDFStrip;
			_position = LabelStripPosition.Outside;
        }
		
		/// <summary>
		/// Chains to the parameterless constructor first, so every default is set before the source
		/// values overwrite it. The source must not be null, since its members are read without
		/// checks.
		/// </summary>
		public JobStrip(IJobStrip source) : this()
        {
            StripTypeID = source.StripTypeID;
            Enable = source.Enable;
            Name = source.Name;
            // This assignment has no effect because the StripColorspace setter discards its value;
            // the copy's color space follows from the channels copied below.
            StripColorspace = source.StripColorspace;
            MeasurementDevice = source.MeasurementDevice;
            Order = source.Order;
            TypeOfStripProcessing = source.TypeOfStripProcessing;
            TypeOfStrip = source.TypeOfStrip;
            // Goes through the Position setter, so an inside variant read from the source is
            // stored as Inside.
            Position = source.Position;			
			// ColorProcess and MesurementTerms are assigned as references, so the copy and the
			// source share these objects, and a change made through one is seen by the other.
			ColorProcess = source.ColorProcess;
            MesurementTerms = source.MesurementTerms;
            UsePrinterInternalStripIfAvailable = source.UsePrinterInternalStripIfAvailable;
			
            MeasureInternal = source.MeasureInternal;          
            IsOneBit = source.IsOneBit;
            // Overwrites the fresh Guid made by this(), so the copy keeps the source's identity
            // instead of getting a new ID.
            ID = source.ID;
            FilePathName = source.FilePathName;
            ContextID = source.ContextID;
            // These values are written straight to the backing fields; each matching property is a
            // plain getter and setter, so the result is the same as assigning through it.
            _colorDifferenceMetric = source.DifferenceMetric;
            _gamutFile = source.GamutFile;
            _outOfGamutLowerBoundary = source.OutOfGamutLowerBoundary;
            _outOfGamutUpperBoundary = source.OutOfGamutUpperBoundary;
            _measureReportLabelPrintMode = source.MeasureReportLabelPrintMode;
            _measureReportExternalPrinter = source.MeasureReportExternalPrinter;
            _stripDefaultType = source.StripDefaultType;
            DifferenceCalculationSpace = source.DifferenceCalculationSpace;
            PreferedSoftwareFilter = source.PreferedSoftwareFilter;
            ChartIDString = source.ChartIDString;
			
            // Layout, channels, spot measures, background channels and index channel are rebuilt
            // as new objects rather than shared. When the source member is null, the field keeps
            // its default: null for Layout, Channels and IndexChannel, but an empty list and an
            // empty BackgroundChannels for the other two.
            if (source.Layout != null)  {
                Layout = new Layout(source.Layout);
			}
           
			if (source.Channels != null)
            {
                // Built in a separate list and assigned once, so Channels is replaced only after
                // every Channel has been constructed.
                IList<IChannel> tempChannels = new List<IChannel>();
                foreach (IChannel ch in source.Channels)
                {
                    tempChannels.Add(new Channel(ch));
                }
                Channels = tempChannels;
            }
			
            if (source.SpotMeasure != null)
            {
                IList<ISpotMeasure> tempSpotMeausre = new List<ISpotMeasure>();
                foreach (ISpotMeasure sp in source.SpotMeasure)
                {
                    tempSpotMeausre.Add(new JobSpotMeasure(sp));
                }
                _spotMeasureList = tempSpotMeausre;
            }
            if (source.BackgroundChannels != null)
            {
                BackgroundChannels = new BackgroundChannels(source.BackgroundChannels);
            }

            if (source.IndexChannel != null)
            {
                _indexChannel = new IndexChannelDefinition(source.IndexChannel);
            }
        }
        #endregion
	   
	    #region IJobElement Members
        private Guid _id;
        public Guid ID {
            get { return _id; }
            set { _id = value; }
        }

        private string _filepathname;
        public string FilePathName {
            get { return _filepathname; }
            set { _filepathname = value; }
        }

        protected LabelStripPosition _position;
        /// <summary>
        /// The three inside variants are stored as Inside, so setting InsideSprintVertical and then
        /// reading Position returns Inside. Every other value is kept as given.
        /// </summary>
        public LabelStripPosition Position
		{
			get 
			{
				return this._position;
			}
		    set
			{
				this._position = value;            
				if (_position == LabelStripPosition.InsideOnColorPatch || _position == LabelStripPosition.InsideSprintHorizontal || _position == LabelStripPosition.InsideSprintVertical)
				{
					this._position = LabelStripPosition.Inside;
				}
			}
		}
		
		private ILayout _layout;
        /// <summary>
        /// XmlSerializer cannot handle interface-typed members, so this property is skipped in XML
        /// and LayoutSerialize carries the value instead.
        /// </summary>
        [XmlIgnore]
        public ILayout Layout {
            get { return _layout; }
            set { _layout = value; }
        }

        [XmlElement("Layout")]
        [SyncParentIgnore]
        public InterfaceSerializer<ILayout> LayoutSerialize
        {
            get
            {
                return new InterfaceSerializer<ILayout>(_layout);
            }
            set
            {
                _layout = value.Node;  
            }
        }

        private ICollection<IChannel> _channels;
        [XmlIgnore]
        public ICollection<IChannel> Channels
        {
            get { return _channels; }
            set { _channels = value; }
        }

        /// <summary>
        /// Same wrapping pattern as LayoutSerialize, applied to the channel collection;
        /// deserializing replaces the whole collection with the wrapper's Node.
        /// </summary>
        [XmlElement("Channels")]
        [SyncParentIgnore]
        public CollectionInterfaceSerializer<ICollection<IChannel>, IChannel> ChannelsSerialize
        {
            get
            {
                return new CollectionInterfaceSerializer<ICollection<IChannel>, IChannel>(_channels);
            }
            set
            {
                _channels = value.Node;
            }
        }

        /// <summary>
        /// Always true, whatever Enable holds.
        /// </summary>
        public bool Active
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Delegates the overlap test to this strip's layout against the other element's layout.
        /// Layout must be set first, or the call throws NullReferenceException.
        /// </summary>
        public bool Intersects(IJobElement elem)
        {
            return _layout.Intersects(elem.Layout);
        }
       
        #endregion
	    #region IStripBase Members
		
        private Guid _stripTypeID;
        public Guid StripTypeID
        {
            get { return _stripTypeID; }
            set { _stripTypeID = value; }
        }

        private bool _enable;
        public bool Enable
        {
            get { return _enable; }
            set { _enable = value; }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private bool _isOneBit;
        public bool IsOneBit
        {
            get { return _isOneBit; }
            set { _isOneBit = value; }
        }

        private Guid _contextId = Guid.Empty;
        public Guid ContextID {
            get { return _contextId; }
            set { _contextId = value; }
        }

        /// <summary>
        /// Computed from the current channels on each read, returning csUnknown when Channels is
        /// null. The empty setter lets callers assign the property, but the value is dropped.
        /// </summary>
        [XmlIgnore]
        public ColorSpace StripColorspace {
            get
            {
                if (_channels == null)
                {
                    return ColorSpace.csUnknown;
                }
                return ColorspaceFromChannels.GetColorSpace(_channels);
            }
            set{}
        }

        private Guid _deviceID;
        public Guid MeasurementDevice
        {
            get { return _deviceID; }
            set { _deviceID = value; }
        }

        private int _stripOrder;
        public int Order
        {
            get { return _stripOrder; }
            set { _stripOrder = value; }
        }

        private StripProcessingType _typeOfStripProcessing;
        public StripProcessingType TypeOfStripProcessing
        {
            get { return _typeOfStripProcessing; }
            set { _typeOfStripProcessing = value; }
        }

        private StripType _typeOfStrip;
        public StripType TypeOfStrip
        {
            get { return _typeOfStrip; }
            set { _typeOfStrip = value; }
        }

        private StripDefaultType _stripDefaultType = StripDefaultType.Default;
        public StripDefaultType StripDefaultType
        {
            get { return _stripDefaultType; }
            set { _stripDefaultType = value; }
        }
		
		
        private IColorProcessStandard _colorProcess;
        [XmlIgnore]
        public IColorProcessStandard ColorProcess
        {
            get { return _colorProcess; }
            set { _colorProcess = value; }
        }

        [XmlElement("ColorProcessStandard")]
        [SyncParentIgnore]
        public InterfaceSerializer<IColorProcessStandard> ColorProcessSerialize
        {
            get
            {
                return new InterfaceSerializer<IColorProcessStandard>(_colorProcess);
            }
            set
            {
                _colorProcess = value.Node;
            }
        }
		
		private IMeasurementTerms _measurementTerms;
        [XmlIgnore]
        public IMeasurementTerms MesurementTerms
        {
            get { return _measurementTerms; }
            set { _measurementTerms = value; }
        }

        [XmlElement("MeasurementTerms")]
        [SyncParentIgnore]
        public InterfaceSerializer<IMeasurementTerms> MeasurementTermsSerialize
        {
            get
            {
                return new InterfaceSerializer<IMeasurementTerms>(_measurementTerms);
            }
            set
            {
                _measurementTerms = value.Node;
            }
        }

        /// <summary>
        /// Starts true even on a freshly constructed strip.
        /// </summary>
        private bool _usePrinterInternalStripIfAvailable = true;
        public bool UsePrinterInternalStripIfAvailable
        {
            get { return _usePrinterInternalStripIfAvailable; }
            set { _usePrinterInternalStripIfAvailable = value; }
        }


        public string ChartIDString { get; set; }
        #endregion
		
		
		
        #region IMeasureInternal Members
        private StandardProofControlFilter _preferedSoftwareFilter;
        public StandardProofControlFilter PreferedSoftwareFilter
        {
            get { return _preferedSoftwareFilter; }
            set { _preferedSoftwareFilter = value; }
        }

        protected bool _measureInternal;
        public bool MeasureInternal
        {
            get { return _measureInternal; }
            set { _measureInternal = value; }
        }

        private string _gamutFile;
        public string GamutFile
	    {
		    get { return _gamutFile; }
		    set { _gamutFile = value; }
	    }

        private ColorDifferenceMetric _colorDifferenceMetric;
        public ColorDifferenceMetric DifferenceMetric
        {
            get { return _colorDifferenceMetric; }
            set { _colorDifferenceMetric = value; }
        }
        public ColorDifferenceCalculationSpace DifferenceCalculationSpace { get; set; }

        private double _outOfGamutLowerBoundary;
        public double OutOfGamutLowerBoundary
	    {
		    get { return _outOfGamutLowerBoundary; }
		    set { _outOfGamutLowerBoundary = value; }
	    }
        private double _outOfGamutUpperBoundary;
        public double OutOfGamutUpperBoundary
	    {
		    get { return _outOfGamutUpperBoundary; }
		    set { _outOfGamutUpperBoundary = value; }
	    }

        /// <summary>
        /// Both measure report modes default to Always.
        /// </summary>
        private ProofControlAddOnProcessingMode _measureReportLabelPrintMode = ProofControlAddOnProcessingMode.Always;
        public ProofControlAddOnProcessingMode MeasureReportLabelPrintMode
        {
            get { return _measureReportLabelPrintMode; }
            set { _measureReportLabelPrintMode = value; }
        }

        private ProofControlAddOnProcessingMode _measureReportExternalPrinter = ProofControlAddOnProcessingMode.Always;
        public ProofControlAddOnProcessingMode MeasureReportExternalPrinter
        {
            get { return _measureReportExternalPrinter; }
            set { _measureReportExternalPrinter = value; }
        }

	    /// <summary>
	    /// Starts as an empty list, so a new strip reports no spot measures instead of null.
	    /// </summary>
	    private ICollection<ISpotMeasure> _spotMeasureList = new List<ISpotMeasure>();
        [XmlIgnore]
        public ICollection<ISpotMeasure> SpotMeasure
		{
			get { return _spotMeasureList; }
			set { _spotMeasureList = value; }
	    }

        [XmlElement("SpotMeasure")]    
        [SyncParentIgnore]
        public CollectionInterfaceSerializer<ICollection<ISpotMeasure>, ISpotMeasure> SpotMeasureSerialize
        {
            get
            {
                return new CollectionInterfaceSerializer<ICollection<ISpotMeasure>, ISpotMeasure>(this._spotMeasureList);
            }
            set
            {
                this._spotMeasureList = value.Node;
            }
        }

	    /// <summary>
	    /// Starts as an empty BackgroundChannels, so BackgroundChannelsSerialize has an object to
	    /// wrap on a new strip.
	    /// </summary>
	    private IBackgroundChannels _backgroundChannels = new BackgroundChannels();
	    [XmlIgnore]
        public IBackgroundChannels BackgroundChannels
        {
            get { return _backgroundChannels; }
            set { _backgroundChannels = value; }
        }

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

        private IIndexChannelDefinition _indexChannel;

        [XmlIgnore]
        public IIndexChannelDefinition IndexChannel
        {
            get { return _indexChannel; }
            set { _indexChannel = value; }
        }

        [XmlElement("IndexChannel")]
        [SyncParentIgnore]
        public InterfaceSerializer<IIndexChannelDefinition> IndexChannelSerialize
        {
            get
            {
                return new InterfaceSerializer<IIndexChannelDefinition>(_indexChannel);
            }
            set
            {
                _indexChannel = value.Node;
            }
        }

        #endregion


        /// <summary>
        /// Goes through the copy constructor, so the clone keeps this strip's ID and shares its
        /// ColorProcess and MesurementTerms, while layout, channels and the other rebuilt members
        /// are separate objects.
        /// </summary>
        public object Clone()
        {
            return new JobStrip(this);
        }
    }
}
