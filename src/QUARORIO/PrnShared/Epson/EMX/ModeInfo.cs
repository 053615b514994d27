using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Epson.EMX
{
    /// <summary>
    /// One print mode of an EMX media: its print mode index and the ICC profile made for it.
    /// </summary>
    [XmlRoot(ElementName = "ModeInfo")]
    public class ModeInfo
    {
        private int _pmi;
        [XmlElement(ElementName = "PMI")]
        public int Pmi
        {
            get { return _pmi; }
            set { _pmi = value; }
        }
        private string _iccProfileName;
        [XmlElement(ElementName = "ICCProfileName")]
        public string IccProfileName
        {
            get { return _iccProfileName; }
            set { _iccProfileName = value; }
        }
    }
}
