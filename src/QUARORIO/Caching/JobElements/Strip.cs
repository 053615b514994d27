/*
 * Holds the settings of one strip job element and supports copying and XML serialization:
 * placement, enable flags, channels, layout, measurement and gamut options, and spot measures. The
 * copy constructor, used by Clone, copies every simple value including the ID. It builds new
 * layout, channel, spot measure and index channel objects through their own copy constructors.
 * Interface-typed members are marked XmlIgnore and serialized through wrapper properties that read
 * and write the same backing fields. StripColorspace is computed from the channels, not stored.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;

using QUARORIO.CP;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Types;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Globals;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.BasicTypes.Definitions;

using QUARORIO.Tools;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes;

namespace QUARORIO.Caching.JobElements
{
	/// <summary>
	/// A new instance gets a fresh ID, processing of all images and a CMYK separation strip type;
	/// the copy constructor overwrites these with the source's values.
	/// </summary>
	[Serializable]
	public class Strip : QUARORIO.CP.Proxy.SyncItemBase, IStrip, ICloneable
	{

		// single cached variables
		protected Guid m_id = Guid.NewGuid();
		protected Guid m_stripTypeID = Guid.Empty;
		protected string m_name = String.Empty;
		protected string m_filepathname = String.Empty;
		protected LabelStripPosition m_position = LabelStripPosition.cspBottom;
		protected bool m_isOneBit;
		protected bool m_enable = true;
		/// <summary>
		/// Null until channels are assigned; StripColorspace and the copy constructor treat null as
		/// no channels.
		/// </summary>
		protected ICollection<IChannel> m_channels; // a list of IChannel-instances
		protected ILayout m_layout;
		private StripProcessingType m_typeOfStripProcessing;
		private StripType m_typeOfStrip;
		private Guid m_deviceID;
		private bool m_usePrinterInternalStripIfAvailable = true;
		private Guid m_logoID = Guid.Empty;
		private Guid m_contextId = Guid.Empty;
		private AnchorStyles m_anchor;
        protected bool m_measureInternal = false;
        private QUARORIO.CPTypes.Types.StandardProofControlFilter m_preferedSoftwareFilter;
		/// <summary>
		/// Set directly from the source in the copy constructor, not through the property.
		/// </summary>
		private QUARORIO.CPTypes.Types.StripDefaultType m_stripDefaultType = StripDefaultType.MeasurementStrip;
		private bool m_userEnabledStrip = false;
        private IIndexChannelDefinition m_indexChannel = null;

        private ColorDifferenceMetric m_colorDifferenceMetric;
        private string m_gamutFile;

        /// <summary>
        /// Default gamut boundaries, kept until set and copied unchanged by the copy constructor.
        /// </summary>
        private double m_outOfGamutLowerBoundary = 0.30;
        private double m_outOfGamutUpperBoundary = 2.0;

		private ProofControlAddOnProcessingMode m_measureReportLabelPrintMode = ProofControlAddOnProcessingMode.Always;

        private ProofControlAddOnProcessingMode m_measureReportExternalPrinter = ProofControlAddOnProcessingMode.Always;

        /// <summary>
        /// Starts as an empty list, so a copy of a source without spot measures keeps an empty list
        /// rather than null.
        /// </summary>
        private ICollection<ISpotMeasure> m_spotMeasureList = new List<ISpotMeasure>();

		public Strip()
		{
			// set default values
			m_typeOfStripProcessing = StripProcessingType.AllImages;
			m_typeOfStrip = StripType.SeparationCMYK;
		}

		/// <summary>
		/// Order matters: Enable is set before m_userEnabledStrip. Enabling switches that flag on,
		/// and the later direct copy then restores the source's value.
		/// </summary>
		public Strip(IStrip source)
			: this()
		{

			// clone simple properties
			this.StripTypeID = source.StripTypeID;
			this.Enable = source.Enable;
			this.Name = source.Name;
			this.Position = source.Position;
			// Has no effect, because the setter discards the value and the getter derives the
			// colour space from the channels copied below.
			this.StripColorspace = source.StripColorspace;
			this.MeasurementDevice = source.MeasurementDevice;
			this.TypeOfStripProcessing = source.TypeOfStripProcessing;
			this.TypeOfStrip = source.TypeOfStrip;
			this.m_stripDefaultType = source.StripDefaultType;
			this.m_userEnabledStrip = source.UserEnabledStrip;
			this.Anchor = source.Anchor;
			this.UsePrinterInternalStripIfAvailable = source.UsePrinterInternalStripIfAvailable;
			this.LogoID = source.LogoID;
			this.MeasureInternal = source.MeasureInternal;
			this.IsOneBit = source.IsOneBit;
			// The copy keeps the source's ID instead of the fresh one from the field initializer,
			// so both objects report the same ID.
			this.ID = source.ID;
			this.FilePathName = source.FilePathName;
			this.ContextID = source.ContextID;
            this.m_colorDifferenceMetric = source.DifferenceMetric;
            this.m_gamutFile = source.GamutFile;
            this.m_outOfGamutLowerBoundary = source.OutOfGamutLowerBoundary;
            this.m_outOfGamutUpperBoundary = source.OutOfGamutUpperBoundary;
			this.m_measureReportLabelPrintMode = source.MeasureReportLabelPrintMode;
            this.m_measureReportExternalPrinter = source.MeasureReportExternalPrinter;
            this.DifferenceCalculationSpace = source.DifferenceCalculationSpace;
            this.PreferedSoftwareFilter = source.PreferedSoftwareFilter;
            this.ChartIDString = source.ChartIDString;

			// clone object properties
			if (source.Layout != null) this.Layout = new Layout(source.Layout);

			// clone collections of interface-instances
			if (source.Channels != null)
			{
				// The copy gets new Channel objects built from the source's entries, not the
				// source's instances.
				List<IChannel> clonedChannelList = new List<IChannel>();
				foreach (IChannel item in source.Channels)
				{
					clonedChannelList.Add(new Channel(item));
				}
				this.Channels = clonedChannelList;
			}

			if (source.SpotMeasure != null)
			{
				List<ISpotMeasure> clonedChannelList = new List<ISpotMeasure>();
				foreach (ISpotMeasure item in source.SpotMeasure)
				{
					clonedChannelList.Add(new JobSpotMeasure(item));
				}
				this.SpotMeasure = clonedChannelList;
			}

			if (source.IndexChannel != null)
			{
				// Copied only when the source has an index channel; otherwise it stays null.
				m_indexChannel = new IndexChannelDefinition(source.IndexChannel);
			}
		}

		#region ICloneable Members

		/// <summary>
		/// Returns a new Strip from the copy constructor, sharing this strip's ID.
		/// </summary>
		public object Clone()
		{
			return new Strip(this);
		}

		#endregion

		#region IStrip Members


		public Guid StripTypeID
		{
			get { return m_stripTypeID; }
			set { m_stripTypeID = value; }
		}

		public bool Enable
		{
			get { return m_enable; }
			// Enabling also sets UserEnabledStrip to true; disabling leaves it as it was.
			set
			{
				m_enable = value;
				if (m_enable)
				{
					m_userEnabledStrip = true;
				}
			}
		}

		public String Name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public LabelStripPosition Position
		{
			get { return m_position; }
			set { m_position = value; }
		}

		public AnchorStyles Anchor
		{
			get { return m_anchor; }
			set { m_anchor = value; }
		}

		public StripDefaultType StripDefaultType
		{
			get { return m_stripDefaultType; }
			set { m_stripDefaultType = value; }
		}

		public bool UserEnabledStrip
		{
			get { return m_userEnabledStrip; }
			set { m_userEnabledStrip = value; }
		}
        /// <summary>
        /// Serialized through IndexChannelSerialize instead.
        /// </summary>
        [XmlIgnore]
        public IIndexChannelDefinition IndexChannel
		{
            get { return m_indexChannel; }
            set { m_indexChannel = value; }
		}

        /// <summary>
        /// The getter wraps the current field in a new serializer on each call, and the setter
        /// stores the wrapper's Node back into the same field.
        /// </summary>
        [XmlElement("IndexChannel"), SyncParentIgnore]
        public InterfaceSerializer<IIndexChannelDefinition> IndexChannelSerialize
        {
            get { return new InterfaceSerializer<IIndexChannelDefinition>(m_indexChannel); }
            set { this.m_indexChannel = value.Node; }
        }

		[XmlIgnore]
		public ColorSpace StripColorspace
		{
			// Returns (ColorSpace)(-1) when no channels are set, otherwise what
			// ColorspaceFromChannels computes from them; assigned values are discarded.
			get
			{
				if (m_channels == null)
					return (ColorSpace)(-1);
				return QUARORIO.CPTypes.StaticFct.ColorspaceFromChannels.GetColorSpace(m_channels);
			}
			set
			{
			}
		}

		public bool IsOneBit
		{
			get { return m_isOneBit; }
			set { m_isOneBit = value; }
		}

		public Guid MeasurementDevice
		{
			get { return m_deviceID; }
			set { m_deviceID = value; }
		}

		public StripProcessingType TypeOfStripProcessing
		{
			get { return m_typeOfStripProcessing; }
			set { m_typeOfStripProcessing = value; }
		}

		public StripType TypeOfStrip
		{
			get { return m_typeOfStrip; }
			set { m_typeOfStrip = value; }
		}

		public bool UsePrinterInternalStripIfAvailable
		{
			get { return m_usePrinterInternalStripIfAvailable; }
			set { m_usePrinterInternalStripIfAvailable = value; }
		}

		public Guid LogoID
		{
			get { return m_logoID; }
			set { m_logoID = value; }
		}

		public Guid ContextID
		{
			get { return m_contextId; }
			set { m_contextId = value; }
		}

		#endregion

		#region IJobElement Members

		public Guid ID
		{
			get
			{
				return m_id;
			}
			set
			{
				m_id = value;
			}
		}

		public String FilePathName // The PathName is needed and INI- and Usage-File-Search.
		{
			get { return m_filepathname; }
			set { m_filepathname = value; }
		}

		[XmlIgnore]
		public ILayout Layout
		{
			get { return m_layout; }
			set { m_layout = value; }
		}

		/// <summary>
		/// Serialized through ChannelsSerialize, which reads and writes the same field.
		/// </summary>
		[XmlIgnore]
		public ICollection<IChannel> Channels
		{
			get { return m_channels; }
			set { m_channels = value; }
		}

		/// <summary>
		/// Mirrors Enable and has no setter.
		/// </summary>
		public bool Active
		{
			get { return m_enable; }
		}

		/// <summary>
		/// Delegates to the layout, so a layout must be set before calling, or m_layout is null and
		/// the call throws.
		/// </summary>
		public bool Intersects(IJobElement elem)
		{
			return m_layout.Intersects(elem.Layout);
		}

		[XmlElement("Layout"), SyncParentIgnore]
		public InterfaceSerializer<ILayout> LayoutSerialize
		{
			get { return new InterfaceSerializer<ILayout>(this.m_layout); }
			set { this.m_layout = value.Node; }
		}

		/// <summary>
		/// Same wrapper pattern as IndexChannelSerialize, used for layout, channels and spot
		/// measures; assigning a wrapper replaces the backing field with its Node.
		/// </summary>
		[XmlElement("Channels"), SyncParentIgnore]
		public CollectionInterfaceSerializer<ICollection<IChannel>, IChannel> ChannelsSerialize
		{
			get { return new CollectionInterfaceSerializer<ICollection<IChannel>, IChannel>(this.m_channels); }
			set { this.m_channels = value.Node; }
		}

		[XmlElement("SpotMeasure"), SyncParentIgnore]
		public CollectionInterfaceSerializer<ICollection<ISpotMeasure>, ISpotMeasure> SpotMeasureSerialize
		{
			get { return new CollectionInterfaceSerializer<ICollection<ISpotMeasure>, ISpotMeasure>(this.m_spotMeasureList); }
			set { this.m_spotMeasureList = value.Node; }
		}

		/// <summary>
		///  If a overwrite reference chart string is set then it is no CMS measurement. In this case this strip does not support relative colorimetry evaluation.
		/// </summary>
		public String ChartIDString { get; set; }

		#endregion

		#region IMeasureInternal Members

		/// <summary>
		/// True if the strip should be measured.
		/// </summary>
		public bool MeasureInternal
		{
			get { return this.m_measureInternal; }
			set { this.m_measureInternal = value; }
		}

		public StandardProofControlFilter PreferedSoftwareFilter
		{
			get { return this.m_preferedSoftwareFilter; }
			set { this.m_preferedSoftwareFilter = value; }
		}

        public string GamutFile
        {
            get { return m_gamutFile; }
            set { m_gamutFile = value; }
        }

        public ColorDifferenceMetric DifferenceMetric
        {
            get { return m_colorDifferenceMetric; }
            set { m_colorDifferenceMetric = value; }
        }

        public ColorDifferenceCalculationSpace DifferenceCalculationSpace
        {
            get;
            set;
        }

        public double OutOfGamutLowerBoundary
        {
            get { return m_outOfGamutLowerBoundary; }
            set { m_outOfGamutLowerBoundary = value; }
        }

        public double OutOfGamutUpperBoundary
        {
            get { return m_outOfGamutUpperBoundary; }
            set { m_outOfGamutUpperBoundary = value; }
        }

		public ProofControlAddOnProcessingMode MeasureReportLabelPrintMode
		{
			get { return m_measureReportLabelPrintMode; }
			set { m_measureReportLabelPrintMode = value; }
		}

        public ProofControlAddOnProcessingMode MeasureReportExternalPrinter
        {
            get { return m_measureReportExternalPrinter; }
            set { m_measureReportExternalPrinter = value; }
        }

        /// <summary>
        /// Serialized through SpotMeasureSerialize, which reads and writes the same list.
        /// </summary>
        [XmlIgnore]
        public ICollection<ISpotMeasure> SpotMeasure
        {
            get { return m_spotMeasureList; }
            set { m_spotMeasureList = value; }
        }

		#endregion
	}
}
