/*
 * Holds the cached facts about one source image: pixel and channel layout, resolution and physical
 * size with their units, file type, page data, embedded profiles, CxF text, CT offset, raster
 * settings and a list of per-plane file entries. Nearly every member is a plain property over a
 * private field, with no checks and no links between values. XmlSerializer writes the public
 * read/write properties, while cxfData and FileInfoList reach XML through the wrapper properties
 * cxfDataSer and FileInfosSerialize. The copy constructor pulls every interface member from
 * another ISourceImageDescription and rebuilds the plane list from copies made by the nested
 * FileInfo class.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using System.Xml.Serialization;
using QUARORIO.CPTypes.Classes.JobTicket;
using QUARORIO.CPTypes.ColorDefinition;
using System.Drawing;
using QUARORIO.CPTypes.ImageTypes;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.Tools.XML;
using System.Collections;

namespace QUARORIO.Caching.JobElements
{
    /// <summary>
    /// Cached description of one source image. XmlSerializer writes it under the root
    /// SourceImageDescription, and it is also marked Serializable. Members marked XmlIgnore are
    /// either carried by a companion property or not written at all.
    /// </summary>
    [Serializable]
    [XmlRoot("SourceImageDescription")]
    public class SourceImageDescription : IWritebleSourceImageDescription
    {
        #region Private Members
        /// <summary>
        /// Starts as an empty list, but the setter and the copy constructor can swap in another
        /// instance, including the source object's own list or null.
        /// </summary>
        private List<ColorDefinition> _AlternateColorspace = new List<ColorDefinition>();
        /// <summary>
        /// Same lifecycle as _AlternateColorspace: an empty list at first, replaceable through the
        /// setter or by sharing during a copy.
        /// </summary>
        private List<ColorDefinition> _cxfColorDefinitions = new List<ColorDefinition>();
        /// <summary>
        /// Stays Guid.Empty until the setter or the copy constructor assigns a value.
        /// </summary>
        private Guid _fileTypeID = System.Guid.Empty;
        private bool _isRipFileType;
        /// <summary>
        /// Pixel counts start at zero and accept any int, including zero and negative values.
        /// </summary>
        private int _xPixel;
        private int _yPixel;
        /// <summary>
        /// A fresh instance means one channel at 8 bits, with pixels per inch on both axes, until a
        /// copy or deserialization overwrites these values.
        /// </summary>
        private int _channels = 1;
        private int _bitsPerChannel = 8;
        /// <summary>
        /// Resolutions start at 0.0, and nothing keeps them positive.
        /// </summary>
        private double _resX;
        private double _resY;
        private ResolutionUnit _resXUnit = ResolutionUnit.dpi;
        private ResolutionUnit _resYUnit = ResolutionUnit.dpi;
        /// <summary>
        /// Physical width and height start at 0.0, with units at the default value of LengthUnit.
        /// </summary>
        private double _width;
        private double _height;
        private LengthUnit _widthUnit;
        private LengthUnit _heightUnit;
        /// <summary>
        /// FileTypeStr is XmlIgnore and the copy constructor does not take it over, so it lives
        /// only in the instance where it was set.
        /// </summary>
        private string _fileTypeStr = string.Empty;
        /// <summary>
        /// Starts at the default value of PreseparationValue, which is its zero member.
        /// </summary>
        private PreseparationValue _isPreseparated;
        /// <summary>
        /// These three page fields are independent, so PageNo 5 with NumberOfPages 2, or
        /// IsMultiPage false with NumberOfPages 3, is stored as given.
        /// </summary>
        private bool _isMultiPage;
        private int _numberOfPages;
        private int _pageNo;
        /// <summary>
        /// Kept apart from _fileTypeID and _fileTypeStr, and no code here keeps the three in
        /// agreement.
        /// </summary>
        private FileType _fileType;
        /// <summary>
        /// Starts as an empty string rather than null, unlike the embedded profile names below.
        /// </summary>
        private string _fileName = string.Empty;
        /// <summary>
        /// Both stamps hold the local time at construction. A deserialized instance whose XML lacks
        /// these elements keeps that time.
        /// </summary>
        private DateTime _lastChanged = DateTime.Now;
        private DateTime _created = DateTime.Now;
        
        /// <summary>
        /// These stay null until set, and the copy constructor passes nulls through unchanged.
        /// </summary>
        private string _embeddedProfileName;
        /// <summary>
        /// Zero until set.
        /// </summary>
        private int _embeddedProfileSize;
        private string _embeddedPDFProfileName;
        
        /// <summary>
        /// Null until set; it is written to XML only through cxfDataSer.
        /// </summary>
        private string _cxfData;
        
        private bool _xoneXthreeDefinitionAvailable;
        private bool _isPdfXConform;
        private string _oiDescription;
        /// <summary>
        /// Initial empty list; the copy constructor replaces it with the source's list itself.
        /// </summary>
        private List<string> _printingOrder = new List<string>();
        /// <summary>
        /// XmlSerializer cannot write interface-typed items, so FileInfosSerialize carries this
        /// list instead of FileInfoList.
        /// </summary>
        private List<IFileInfo> _fileInfoList = new List<IFileInfo>();
        /// <summary>
        /// Null until assigned, and a copy shares the same ProcessDefinition object with its
        /// source.
        /// </summary>
        private ProcessDefinition _processDefinition;

        /// <summary>
        /// CT offset values start at 0.0 with the default LengthUnit.
        /// </summary>
        private bool _hasCTOffset;
        private double _ctOffsetX;
        private double _ctOffsetY;
        private LengthUnit _ctOffsetUnit;

        /// <summary>
        /// Raster values start at zero with the default ScreenSizeUnit; _dynamicLabels stays null
        /// until set.
        /// </summary>
        private bool _hasRasterParams;
        private double _rasterSize;
        private ScreenSizeUnit _rasterSizeUnit;
        private double _rasterAngle;
        private string _dynamicLabels;
        #endregion

        #region ctor
        /// <summary>
        /// Leaves every field at its initializer; XmlSerializer needs this public parameterless
        /// constructor to create instances on read.
        /// </summary>
        public SourceImageDescription()
        {
        }
        /// <summary>
        /// Copy constructor; source must not be null. Scalars and strings are copied.
        /// AlternateColorspace, CxFColorDefinitions, PrintingOrder and ProcessDefinition are shared
        /// with source rather than cloned, so later changes to those objects show in both.
        /// FileInfoList is rebuilt from new FileInfo copies.
        /// </summary>
        public SourceImageDescription(ISourceImageDescription source)
        {
            // Each value goes through a public setter, and every setter here only stores the
            // value, so the order of these assignments does not change the result.
            this.XPixel = source.XPixel;
            this.YPixel = source.YPixel;
            this.Channels = source.Channels;
            this.BitsPerChannel = source.BitsPerChannel;
            this.ResolutionX = source.ResolutionX;
            this.ResolutionY = source.ResolutionY;
            this.ResolutionUnitX = source.ResolutionUnitX;
            this.ResolutionUnitY = source.ResolutionUnitY;
            this.Width = source.Width;
            this.Height = source.Height;
            this.WidthUnit = source.WidthUnit;
            this.HeightUnit = source.HeightUnit;
            this.FileTypeID = source.FileTypeID;
            // These two assignments share the source's list objects, so adding a color to either
            // instance shows in both.
            this.AlternateColorspace = source.AlternateColorspace;
            this.CxFColorDefinitions = source.CxFColorDefinitions;
            this.FileTypeEnum = source.FileTypeEnum;
            this.FileName = source.FileName;
            this.IsPreseparated = source.IsPreseparated;
            this.IsRipFileType = source.IsRipFileType;
            this.IsMultiPage = source.IsMultiPage;
            // Strings are immutable, so sharing the reference makes the copy's CxF text
            // independent of later assignments on source.
            this.cxfData = source.cxfData;
            // A null FileInfoList on source leaves the empty list from the field initializer in
            // place.
            if (source.FileInfoList != null)
            {
                // A fresh list means source and copy never share the list object; a source with
                // three entries yields three new FileInfo objects here.
                _fileInfoList = new List<IFileInfo>();
                foreach (IFileInfo info in source.FileInfoList)
                {
                    // A null entry in source.FileInfoList throws NullReferenceException, because
                    // the FileInfo copy constructor reads its members at once.
                    _fileInfoList.Add(new FileInfo(info));
                }
            }
            // Timestamps come from source, so the copy carries the source's times instead of the
            // construction time set by the field initializers.
            this.LastChanged = source.LastChanged;
            this.Created = source.Created;
            this.EmbeddedProfileName = source.EmbeddedProfileName;
            this.EmbeddedProfileSize = source.EmbeddedProfileSize;
            this.EmbeddedPDFProfileName = source.EmbeddedPDFProfileName;
            this.XoneXthreeDefinitionAvailable = source.XoneXthreeDefinitionAvailable;
            this.IsPdfXConform = source.IsPdfXConform;
            this.HasCTOffset = source.HasCTOffset;
            this.CtOffsetX = source.CtOffsetX;
            this.CtOffsetY = source.CtOffsetY;
            this.CTOffsetUnit = source.CTOffsetUnit;
            this.HasRasterParams = source.HasRasterParams;
            this.RasterSize = source.RasterSize;
            this.RasterSizeUnit = source.RasterSizeUnit;
            this.RasterAngle = source.RasterAngle;
            this.DynamicLabels = source.DynamicLabels;
            this.OiDescription = source.OiDescription;
            // Assigned to the field because PrintingOrder has no setter.
            _printingOrder = source.PrintingOrder;
            // Shared by reference, like the color lists.
            this.ProcessDefinition = source.ProcessDefinition;
            // FileTypeStr is not among the copied members, so the copy keeps its empty initial
            // value.
            this.PageNo = source.PageNo;
            this.NumberOfPages = source.NumberOfPages;
        }
        #endregion

        #region ISourceImageDescription Members

        /// <summary>
        /// Setting null is accepted; later reads then return null rather than an empty list.
        /// </summary>
        public List<ColorDefinition> AlternateColorspace
        {
            get { return _AlternateColorspace; }
            set { _AlternateColorspace = value; }
        }

        public List<ColorDefinition> CxFColorDefinitions
        {
            get { return _cxfColorDefinitions; }
            set { _cxfColorDefinitions = value; }
        }

        /// <summary>
        /// The setter takes any Guid, Guid.Empty included.
        /// </summary>
        public Guid FileTypeID
        {
            get
            {
                return _fileTypeID;
            }
            set
            {
                _fileTypeID = value;
            }
        }
        public bool IsRipFileType
        {
            get
            {
                return _isRipFileType;
            }
            set
            {
                _isRipFileType = value;
            }
        }
        /// <summary>
        /// No range check: zero or negative widths in pixels are stored unchanged.
        /// </summary>
        public int XPixel
        {
            get
            {
                return _xPixel;
            }
            set
            {
                _xPixel = value;
            }
        }
        public int YPixel
        {
            get
            {
                return _yPixel;
            }
            set
            {
                _yPixel = value;
            }
        }
        /// <summary>
        /// No check ties Channels to the FileInfoList entries or to BitsPerChannel.
        /// </summary>
        public int Channels
        {
            get
            {
                return _channels;
            }
            set
            {
                _channels = value;
            }
        }
        public int BitsPerChannel
        {
            get
            {
                return _bitsPerChannel;
            }
            set
            {
                _bitsPerChannel = value;
            }
        }
        /// <summary>
        /// Read together with ResolutionUnitX; the number alone carries no unit.
        /// </summary>
        public double ResolutionX
        {
            get
            {
                return _resX;
            }
            set
            {
                _resX = value;
            }
        }
        public double ResolutionY
        {
            get
            {
                return _resY;
            }
            set
            {
                _resY = value;
            }
        }
        /// <summary>
        /// Defaults to dpi through the field initializer, and a copy takes the source's unit.
        /// </summary>
        public ResolutionUnit ResolutionUnitX
        {
            get
            {
                return _resXUnit;
            }
            set
            {
                _resXUnit = value;
            }
        }
        public ResolutionUnit ResolutionUnitY
        {
            get
            {
                return _resYUnit;
            }
            set
            {
                _resYUnit = value;
            }
        }
        /// <summary>
        /// Read together with WidthUnit; no conversion happens on set or get.
        /// </summary>
        public double Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }
        public double Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
            }
        }
        public LengthUnit WidthUnit
        {
            get
            {
                return _widthUnit;
            }
            set
            {
                _widthUnit = value;
            }
        }
        public LengthUnit HeightUnit
        {
            get
            {
                return _heightUnit;
            }
            set
            {
                _heightUnit = value;
            }
        }
        /// <summary>
        /// Kept out of XML, so a deserialized instance always has an empty FileTypeStr.
        /// </summary>
        [XmlIgnore]
        public string FileTypeStr
        {
            get
            {
                return _fileTypeStr;
            }
            set
            {
                _fileTypeStr = value;
            }
        }
        /// <summary>
        /// Written as an enum value by XmlSerializer, using the member name.
        /// </summary>
        public PreseparationValue IsPreseparated
        {
            get
            {
                return _isPreseparated;
            }
            set
            {
                _isPreseparated = value;
            }
        }
        public bool IsMultiPage
        {
            get
            {
                return _isMultiPage;
            }
            set
            {
                _isMultiPage = value;
            }
        }
        /// <summary>
        /// No check ties this to IsMultiPage or PageNo.
        /// </summary>
        public int NumberOfPages
        {
            get
            {
                return _numberOfPages;
            }
            set
            {
                _numberOfPages = value;
            }
        }
        public int PageNo
        {
            get
            {
                return _pageNo;
            }
            set
            {
                _pageNo = value;
            }
        }
        /// <summary>
        /// XmlSerializer writes the member name of the FileType enum.
        /// </summary>
        public FileType FileTypeEnum
        {
            get
            {
                return _fileType;

            }
            set
            {
                _fileType = value;
            }
        }
        /// <summary>
        /// Every read builds a new Icon from a file named unknown, resolved against the current
        /// directory. The caller owns the returned Icon and must dispose it. XmlIgnore keeps it out
        /// of serialization.
        /// </summary>
        [XmlIgnore]
        public Icon FileIcon
        {
            get
            {
                // Icon(string) opens the file on each read, so a missing file raises an exception
                // from this getter instead of returning null.
                return new Icon("unknown");
            }
        }
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
            }
        }
        /// <summary>
        /// Overwritten by deserialization only when the XML holds a LastChanged element; otherwise
        /// the construction time stays.
        /// </summary>
        public DateTime LastChanged
        {
            get
            {
                return _lastChanged;
            }
            set
            {
                _lastChanged = value;
            }
        }
        public DateTime Created
        {
            get
            {
                return _created;
            }
            set
            {
                _created = value;
            }
        }

        /// <summary>
        /// Null until set; XmlSerializer omits null strings on write.
        /// </summary>
        public string EmbeddedProfileName
        {
            get
            {
                return _embeddedProfileName;
            }
            set
            {
                _embeddedProfileName = value;
            }
        }
        /// <summary>
        /// Stored as int, so sizes above int.MaxValue cannot be held.
        /// </summary>
        public int EmbeddedProfileSize
        {
            get
            {
                return _embeddedProfileSize;
            }
            set
            {
                _embeddedProfileSize = value;
            }
        }
        public string EmbeddedPDFProfileName
        {
            get
            {
                return _embeddedPDFProfileName;
            }
            set
            {
                _embeddedPDFProfileName = value;
            }
        }
        /// <summary>
        /// The raw CxF text stays out of XML as a plain string; cxfDataSer writes it under the
        /// element name cxfData instead.
        /// </summary>
        [XmlIgnore]
        public string cxfData
        {
            get
            {
                return _cxfData;
            }
            set
            {
                _cxfData = value;
            }
        }
        /// <summary>
        /// The getter returns a new SubXmlString wrapper on each call. The setter stores
        /// value.SubXml, so deserialization replaces _cxfData entirely.
        /// </summary>
        [XmlElement("cxfData")]
        public SubXmlString cxfDataSer
        {
            get
            {
                // The wrapper carries the current field value, so changes made to it later do not
                // reach _cxfData.
                return new SubXmlString(_cxfData);
            }
            set
            {
                _cxfData = value.SubXml;
            }
        }

        
        /// <summary>
        /// Plain flags with no link to the profile fields above.
        /// </summary>
        public bool XoneXthreeDefinitionAvailable
        {
            get
            {
                return _xoneXthreeDefinitionAvailable;
            }
            set
            {
                _xoneXthreeDefinitionAvailable = value;
            }
        }
        public bool IsPdfXConform
        {
            get
            {
                return _isPdfXConform;
            }
            set
            {
                _isPdfXConform = value;
            }
        }
        /// <summary>
        /// Null until set, and a copy takes the source's string.
        /// </summary>
        public string OiDescription
        {
            get
            {
                return _oiDescription;
            }
            set
            {
                _oiDescription = value;
            }
        }
        /// <summary>
        /// Read-only, so XmlSerializer fills the existing list on read instead of assigning a new
        /// one.
        /// </summary>
        public List<string> PrintingOrder
        {
            get
            {
                // Callers can add or remove entries, and since copies share this list, both
                // instances see the change.
                return _printingOrder;
            }
        }

        /// <summary>
        /// Returns the live list, so anything a caller adds is what FileInfosSerialize later
        /// writes.
        /// </summary>
        [XmlIgnore]
        public IList<IFileInfo> FileInfoList
        {
            get
            {
                // Typed IList so callers see only the interface, but the object is the same List
                // instance held in _fileInfoList.
                return _fileInfoList;
            }
        }
        /// <summary>
        /// Wraps the live list for writing. On read, the deserialized value.Node replaces
        /// _fileInfoList rather than merging into it.
        /// </summary>
        [XmlElement("FileInfos")]
        public CollectionInterfaceSerializer<List<IFileInfo>, IFileInfo> FileInfosSerialize
        {
            get
            {
                // The wrapper holds the live list, so writing serializes whatever FileInfoList
                // holds at that moment.
                return new CollectionInterfaceSerializer<List<IFileInfo>, IFileInfo>(_fileInfoList);
            }
            set
            {
                // Earlier entries are lost on read, because the field points at the new list
                // afterward.
                _fileInfoList = value.Node;
            }
        }
        /// <summary>
        /// Setting null is accepted and passed on by later copies.
        /// </summary>
        public ProcessDefinition ProcessDefinition
        {
            get
            {
                return _processDefinition;
            }
            
            set
            {
                _processDefinition = value;
            }
        }
        /// <summary>
        /// This is only a flag. CtOffsetX, CtOffsetY and CTOffsetUnit are stored, copied and
        /// serialized whatever value it holds.
        /// </summary>
        public bool HasCTOffset
        {
            get
            {
                return _hasCTOffset;
            }
            set
            {
                _hasCTOffset = value;
            }
        }
        /// <summary>
        /// Offsets are read in CTOffsetUnit; no conversion happens here.
        /// </summary>
        public double CtOffsetX
        {
            get
            {
                return _ctOffsetX;
            }
            set
            {
                _ctOffsetX = value;
            }
        }
        public double CtOffsetY
        {
            get
            {
                return _ctOffsetY;
            }
            set
            {
                _ctOffsetY = value;
            }
        }
        public LengthUnit CTOffsetUnit
        {
            get
            {
                return _ctOffsetUnit;
            }
            set
            {
                _ctOffsetUnit = value;
            }
        }

        /// <summary>
        /// Likewise, RasterSize, RasterSizeUnit and RasterAngle are kept and written regardless of
        /// this flag.
        /// </summary>
        public bool HasRasterParams
        {
            get
            {
                return _hasRasterParams;
            }
            set
            {
                _hasRasterParams = value;
            }
        }
        /// <summary>
        /// Read with RasterSizeUnit; the angle is a plain double with no range limit.
        /// </summary>
        public double RasterSize
        {
            get
            {
                return _rasterSize;
            }
            set
            {
                _rasterSize = value;
            }
        }
        public ScreenSizeUnit RasterSizeUnit
        {
            get 
            {
                return _rasterSizeUnit;
            }
            set
            {
                _rasterSizeUnit = value;
            }
        }
        public double RasterAngle
        {
            get
            {
                return _rasterAngle;
            }
            set
            {
                _rasterAngle = value;
            }
        }

        /// <summary>
        /// Free text, null until set, copied by reference.
        /// </summary>
        public string DynamicLabels
        {
            get
            {
                return _dynamicLabels;
            }
            set
            {
                _dynamicLabels = value;
            }
        }
        #endregion


        /// <summary>
        /// Per-file plane details for one entry of FileInfoList. It is marked Serializable like its
        /// owner, and XmlSerializer reaches it only through FileInfosSerialize.
        /// </summary>
        [Serializable]
        public class FileInfo : IFileInfo
        {
            #region private members
            /// <summary>
            /// String fields start empty rather than null, except the two marked otherwise below.
            /// </summary>
            private string _filePathName = string.Empty;
            /// <summary>
            /// Page number, plane index and offset start at zero.
            /// </summary>
            private int _pageNumber;
            private int _planeIndex;
            private int _offsetInFile;
            /// <summary>
            /// Starts at the zero member of ChannelType.
            /// </summary>
            private ChannelType _channelType;
            private string _name = string.Empty;
            private string _colorName = string.Empty;
            /// <summary>
            /// The spot set type and internal set name describe the plane's spot color source; both
            /// start at their defaults.
            /// </summary>
            private SpotDbType _spotSetType;
            private string _internalSpotSetName = string.Empty;
            private bool _hasEmbeddedXMPInkbook;

            /// <summary>
            /// Per-plane raster settings, separate from the owner's raster fields; values are kept
            /// whatever HasRasterParams holds.
            /// </summary>
            private bool _hasRasterParams;
            private double _rasterAngle;
            private double _rasterSize;
            private ScreenSizeUnit _rasterUnit;
            /// <summary>
            /// Unlike the other string fields, these two start as null rather than empty.
            /// </summary>
            private string _origFilePathName;
            private string _origFileType;
            #endregion
            #region ctor
            /// <summary>
            /// Keeps field defaults; the copy constructor chains to it first.
            /// </summary>
            public FileInfo()
            {
            }
            /// <summary>
            /// Chaining this() runs the empty default constructor first. Every member the interface
            /// exposes is then copied over the initial values, so the copy holds no reference to
            /// source itself.
            /// </summary>
            public FileInfo(IFileInfo source):this()
            {
                // Every IFileInfo member is read from source, so a null source throws
                // NullReferenceException on this first line.
                this.FilePathName = source.FilePathName;
                this.OrigFilePathName = source.OrigFilePathName;
                this.OrigFileType = source.OrigFileType;
                this.PageNumber = source.PageNumber;
                this.PlaneIndex = source.PlaneIndex;
                this.OffsetInFile = source.OffsetInFile;
                this.ChannelType = source.ChannelType;
                this.Name = source.Name;
                this.ColorName = source.ColorName;
                // InternalSetName stores into _internalSpotSetName; the property and field names
                // differ.
                this.InternalSetName = source.InternalSetName;
                this.SpotSetType = source.SpotSetType;
                this.HasEmbeddedXMPInkbook = source.HasEmbeddedXMPInkbook;
                this.RasterSize = source.RasterSize;
                this.RasterAngle = source.RasterAngle;
                this.RasterUnit = source.RasterUnit;
                // Copied last, but setters only store values, so order has no effect.
                this.HasRasterParams = source.HasRasterParams;
            }
            #endregion
            #region IFileInfo Members
            /// <summary>
            /// Per-plane flag; the raster values stay stored either way.
            /// </summary>
            public bool HasRasterParams
            {
                get
                {
                    return _hasRasterParams;
                }
                set
                {
                    _hasRasterParams = value;
                }
            }
            public double RasterAngle
            {
                get
                {
                    return _rasterAngle;
                }
                set
                {
                    _rasterAngle = value;
                }
            }
            public double RasterSize
            {
                get
                {
                    return _rasterSize;
                }
                set
                {
                    _rasterSize = value;
                }
            }
            /// <summary>
            /// Unit for RasterSize in this plane entry.
            /// </summary>
            public ScreenSizeUnit RasterUnit
            {
                get
                {
                    return _rasterUnit;
                }
                set
                {
                    _rasterUnit = value;
                }
            }
            /// <summary>
            /// Null until set, unlike FilePathName.
            /// </summary>
            public string OrigFilePathName
            {
                get
                {
                    return _origFilePathName;
                }
                set
                {
                    _origFilePathName = value;
                }
            }
            public string OrigFileType
            {
                get
                {
                    return _origFileType;
                }
                set
                {
                    _origFileType = value;
                }
            }
            /// <summary>
            /// Starts empty; no path check is made on set.
            /// </summary>
            public string FilePathName
            {
                get
                {
                    return _filePathName;
                }
                set
                {
                    _filePathName = value;
                }
            }
            /// <summary>
            /// Zero until set, with no check against the owner's NumberOfPages.
            /// </summary>
            public int PageNumber
            {
                get
                {
                    return _pageNumber;
                }
                set
                {
                    _pageNumber = value;
                }
            }
            /// <summary>
            /// Zero until set; nothing keeps plane indexes unique within the owner's list.
            /// </summary>
            public int PlaneIndex
            {
                get
                {
                    return _planeIndex;
                }
                set
                {
                    _planeIndex = value;
                }
            }
            /// <summary>
            /// Stored as int, so offsets above int.MaxValue cannot be represented.
            /// </summary>
            public int OffsetInFile
            {
                get
                {
                    return _offsetInFile;
                }
                set
                {
                    _offsetInFile = value;
                }
            }
            /// <summary>
            /// The property shares its name with its type ChannelType.
            /// </summary>
            public ChannelType ChannelType
            {
                get
                {
                    return _channelType;
                }
                set
                {
                    _channelType = value;
                }
            }
            /// <summary>
            /// Name and ColorName start empty and accept null.
            /// </summary>
            public string Name
            {
                get
                {
                    return _name;
                }
                set
                {
                    _name = value;
                }
            }
            public string ColorName
            {
                get
                {
                    return _colorName;
                }
                set
                {
                    _colorName = value;
                }
            }
            /// <summary>
            /// Backed by _internalSpotSetName.
            /// </summary>
            public string InternalSetName
            {
                get
                {
                    return _internalSpotSetName;
                }
                set
                {
                    _internalSpotSetName = value;
                }
            }
            /// <summary>
            /// Plain flag with no link to the other spot fields.
            /// </summary>
            public bool HasEmbeddedXMPInkbook
            { 
                get
                {
                    return _hasEmbeddedXMPInkbook;
                }
                set
                {
                    _hasEmbeddedXMPInkbook = value;
                }
            }
            /// <summary>
            /// Starts at the zero member of SpotDbType.
            /// </summary>
            public SpotDbType SpotSetType
            {
                get
                {
                    return _spotSetType;
                }
                set
                {
                    _spotSetType = value;
                }
            }
            #endregion
        }
    }
}
