/*
 * Holds a Model root element for XmlSerializer, with a name, a series, EMX file details and media
 * details as child elements. Each property only wraps its backing field and does no checks.
 */
using System.Xml.Serialization;
using QUARORIO.PrnShared.Epson.SCS.Capabilities;
using QUARORIO.PrnShared.Epson.EMX;

namespace QUARORIO.PrnShared.Epson.SCS
{
    /// <summary>
    /// No namespace is given here, so the root element is unqualified, unlike the EpsonSCS types.
    /// </summary>
    [XmlRoot(ElementName = "Model")]
    public class EmxFileModel
    {
        private string _name;
        private string _series;
        private EMXFileInfo _emxFileInfo;
        private MediaInfo _mediaInfo;

        [XmlElement(ElementName = "Name")]
        public string Name
        {
            get => _name;
            set => _name = value;
        }

        [XmlElement(ElementName = "Series")]
        public string Series
        {
            get => _series;
            set => _series = value;
        }

        /// <summary>
        /// If this element is absent from the XML, the property stays null after deserialization.
        /// </summary>
        [XmlElement(ElementName = "EMXFileInfo")]
        public EMXFileInfo EMXFileInfo
        {
            get => _emxFileInfo;
            set => _emxFileInfo = value;
        }

        [XmlElement(ElementName = "MediaInfo")]
        public MediaInfo MediaInfo
        {
            get => _mediaInfo;
            set => _mediaInfo = value;
        }
    }
}
