/*
 * Maps a CpsList XML document onto an object for XmlSerializer: a few header values plus one
 * CustomPaperSettings for each repeated "cps" element.
 */
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Epson.EMX
{
    [XmlRoot(ElementName = "CpsList")]
    public class CpsList
    {
        /// <summary>
        /// Count is its own XML element and is not computed from the length of Cps anywhere in this
        /// class.
        /// </summary>
        private int _count;
        [XmlElement(ElementName = "count")]
        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }
        private string _series;
        [XmlElement(ElementName = "Series")]
        public string Series
        {
            get { return _series; }
            set { _series = value; }
        }
        private string _name;
        [XmlElement(ElementName = "Name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        private int _currentBankNo;
        [XmlElement(ElementName = "currentBankNo")]
        public int CurrentBankNo
        {
            get { return _currentBankNo; }
            set { _currentBankNo = value; }
        }
        /// <summary>
        /// Because XmlElement is placed on an array, each entry is written as its own "cps" element
        /// directly under CpsList, with no wrapping list element.
        /// </summary>
        private CustomPaperSettings[] _cps;
        [XmlElement(ElementName = "cps")]
        public CustomPaperSettings[] Cps
        {
            get { return _cps; }
            set { _cps = value; }
        }
    }
}
