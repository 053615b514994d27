/*
 * Maps an EMXFileInfo XML element that carries only a TimeStamp, which is kept as raw text rather
 * than as a parsed date.
 */
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Epson.EMX
{
    [XmlRoot(ElementName = "EMXFileInfo")]
    public class EMXFileInfo
    {
        private string _timeStamp;
        [XmlElement(ElementName = "TimeStamp")]
        public string TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }
    }
}
