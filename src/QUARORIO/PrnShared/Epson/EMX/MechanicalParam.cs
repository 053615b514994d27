/*
 * Maps a MechanicalParam XML element to a flat set of values for XmlSerializer, with one property
 * per child element and no logic beyond storing it. Most values are whole numbers. MediaName,
 * MediaTable, SerialNumber and Version are kept as text. Several element names, such as MediaName,
 * BaseMedia, bankNo and version, are spelled exactly as in CustomPaperSettings, so the same
 * element text maps onto either class.
 */
using System;
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Epson.EMX
{
    [XmlRoot(ElementName = "MechanicalParam")]
    public class MechanicalParam
    {
        /// <summary>
        /// Each int element is read with XML integer rules. An element missing from the document
        /// leaves the value at 0. Text that is not a whole number within int range makes the whole
        /// deserialization fail, not just this value.
        /// </summary>
        private int _platenGap;
        [XmlElement(ElementName = "PlatenGap")]
        public int PlatenGap
        {
            get { return _platenGap; }
            set { _platenGap = value; }
        }
        /// <summary>
        /// The three heater values are plain ints with no unit or range check here; whatever number
        /// the document holds is stored as is.
        /// </summary>
        private int _preHeaterTemperature;
        [XmlElement(ElementName = "PreHeaterTemperature")]
        public int PreHeaterTemperature
        {
            get { return _preHeaterTemperature; }
            set { _preHeaterTemperature = value; }
        }
        private int _platenHeaterTemperature;
        [XmlElement(ElementName = "PlatenHeaterTemperature")]
        public int PlatenHeaterTemperature
        {
            get { return _platenHeaterTemperature; }
            set { _platenHeaterTemperature = value; }
        }
        private int _afterHeaterTemperature;
        [XmlElement(ElementName = "AfterHeaterTemperature")]
        public int AfterHeaterTemperature
        {
            get { return _afterHeaterTemperature; }
            set { _afterHeaterTemperature = value; }
        }
        private int _dryTime;
        [XmlElement(ElementName = "DryTime")]
        public int DryTime
        {
            get { return _dryTime; }
            set { _dryTime = value; }
        }
        private int _dryFeed;
        [XmlElement(ElementName = "DryFeed")]
        public int DryFeed
        {
            get { return _dryFeed; }
            set { _dryFeed = value; }
        }
        private int _blower;
        [XmlElement(ElementName = "Blower")]
        public int Blower
        {
            get { return _blower; }
            set { _blower = value; }
        }
        private int _tension;
        [XmlElement(ElementName = "Tension")]
        public int Tension
        {
            get { return _tension; }
            set { _tension = value; }
        }
        private int _paperSuction;
        [XmlElement(ElementName = "PaperSuction")]
        public int PaperSuction
        {
            get { return _paperSuction; }
            set { _paperSuction = value; }
        }
        private int _carriageMovement;
        [XmlElement(ElementName = "CarriageMovement")]
        public int CarriageMovement
        {
            get { return _carriageMovement; }
            set { _carriageMovement = value; }
        }
        private int _printMultipleLayers;
        [XmlElement(ElementName = "PrintMultipleLayers")]
        public int PrintMultipleLayers
        {
            get { return _printMultipleLayers; }
            set { _printMultipleLayers = value; }
        }
        private int _mediaFeedSpeed;
        [XmlElement(ElementName = "MediaFeedSpeed")]
        public int MediaFeedSpeed
        {
            get { return _mediaFeedSpeed; }
            set { _mediaFeedSpeed = value; }
        }
        private int _pressureRollerLoad;
        [XmlElement(ElementName = "PressureRollerLoad")]
        public int PressureRollerLoad
        {
            get { return _pressureRollerLoad; }
            set { _pressureRollerLoad = value; }
        }
        private int _removeSkew;
        [XmlElement(ElementName = "RemoveSkew")]
        public int RemoveSkew
        {
            get { return _removeSkew; }
            set { _removeSkew = value; }
        }
        /// <summary>
        /// PeriodicCLCycle, CLCycleMode and CLCycleThreshold are three separate elements, and
        /// nothing in this class keeps them consistent with each other.
        /// </summary>
        private int _periodicCLCycle;
        [XmlElement(ElementName = "PeriodicCLCycle")]
        public int PeriodicCLCycle
        {
            get { return _periodicCLCycle; }
            set { _periodicCLCycle = value; }
        }
        private int _clCycleMode;
        [XmlElement(ElementName = "CLCycleMode")]
        public int CLCycleMode
        {
            get { return _clCycleMode; }
            set { _clCycleMode = value; }
        }
        private int _clCycleThreshold;
        [XmlElement(ElementName = "CLCycleThreshold")]
        public int CLCycleThreshold
        {
            get { return _clCycleThreshold; }
            set { _clCycleThreshold = value; }
        }
        private int _baseMedia;
        [XmlElement(ElementName = "BaseMedia")]
        public int BaseMedia
        {
            get { return _baseMedia; }
            set { _baseMedia = value; }
        }
        private int _expandParam;
        [XmlElement(ElementName = "ExpandParam")]
        public int ExpandParam
        {
            get { return _expandParam; }
            set { _expandParam = value; }
        }
        /// <summary>
        /// The element name is "MediaID" with an uppercase ID. XML element names match
        /// case-sensitively, so an element spelled "MediaId" in a document is skipped and the value
        /// stays 0.
        /// </summary>
        private int _mediaId;
        [XmlElement(ElementName = "MediaID")]
        public int MediaID
        {
            get { return _mediaId; }
            set { _mediaId = value; }
        }
        /// <summary>
        /// String elements missing from the document stay null rather than empty.
        /// </summary>
        private string _mediaName;
        [XmlElement(ElementName = "MediaName")]
        public string MediaName
        {
            get { return _mediaName; }
            set { _mediaName = value; }
        }
        /// <summary>
        /// MediaTable is held as raw text and is neither parsed nor checked by this class.
        /// </summary>
        private string _mediaTable;
        [XmlElement(ElementName = "MediaTable")]
        public string MediaTable
        {
            get { return _mediaTable; }
            set { _mediaTable = value; }
        }
        private int _no;
        [XmlElement(ElementName = "No")]
        public int No
        {
            get { return _no; }
            set { _no = value; }
        }
        /// <summary>
        /// SerialNumber is stored as text, so its characters, including any leading zeros, are kept
        /// exactly as read.
        /// </summary>
        private string _serialNumber;
        [XmlElement(ElementName = "SerialNumber")]
        public string SerialNumber
        {
            get { return _serialNumber; }
            set { _serialNumber = value; }
        }
        /// <summary>
        /// The lowercase element names "bankNo" and "version" match the ones in CustomPaperSettings
        /// and MediaPrintSettings. Changing their case here would stop these elements from being
        /// read.
        /// </summary>
        private int _bankNo;
        [XmlElement(ElementName = "bankNo")]
        public int BankNo
        {
            get { return _bankNo; }
            set { _bankNo = value; }
        }
        private string _version;
        [XmlElement(ElementName = "version")]
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }
    }
}
