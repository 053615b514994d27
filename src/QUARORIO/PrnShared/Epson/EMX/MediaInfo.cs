/*
 * Maps a MediaInfo XML element for XmlSerializer: a numeric ID, the manufacturer and media name as
 * text, and an array of ModeInfo objects.
 */
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Epson.EMX
{
    [XmlRoot(ElementName = "MediaInfo")]
    public class MediaInfo
    {
        private int _id;
        [XmlElement(ElementName = "ID")]
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _manufacturer;
        [XmlElement(ElementName = "Manufacturer")]
        public string Manufacturer
        {
            get { return _manufacturer; }
            set { _manufacturer = value; }
        }
        private string _mediaName;
        [XmlElement(ElementName = "MediaName")]
        public string MediaName
        {
            get { return _mediaName; }
            set { _mediaName = value; }
        }
        /// <summary>
        /// With XmlElement on the array, each ModeInfo is written as its own repeated "ModeInfo"
        /// element directly inside MediaInfo, with no wrapping list element. An empty document
        /// section gives no entries.
        /// </summary>
        private ModeInfo[] _modeInfo;
        [XmlElement(ElementName = "ModeInfo")]
        public ModeInfo[] ModeInfo
        {
            get { return _modeInfo; }
            set { _modeInfo = value; }
        }
    }
}
