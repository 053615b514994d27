/*
 * Maps a "Model" XML element for XmlSerializer. Name and Series are stored as text, and
 * EMXFileInfo and MediaInfo are nested objects deserialized from child elements of the same names.
 * A child element missing from the document leaves its property null.
 */
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Epson.EMX
{
    [XmlRoot(ElementName = "Model")]
    public class EmxFileModel
    {
        private string _name;
        [XmlElement(ElementName = "Name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _series;
        [XmlElement(ElementName = "Series")]
        public string Series
        {
            get { return _series; }
            set { _series = value; }
        }
        private EMXFileInfo _emxFileInfo;
        [XmlElement(ElementName = "EMXFileInfo")]
        public EMXFileInfo EMXFileInfo
        {
            get { return _emxFileInfo; }
            set { _emxFileInfo = value; }
        }
        private MediaInfo _mediaInfo;
        [XmlElement(ElementName = "MediaInfo")]
        public MediaInfo MediaInfo
        {
            get { return _mediaInfo; }
            set { _mediaInfo = value; }
        }
    }
}
