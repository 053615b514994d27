using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Epson.SCP5300.Capabilities
{
    /// <summary>
    /// Epson specific paper attributes
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "Paper", Namespace = "EpsonSCP")]
    public class EpPaper : Paper, IEpHtmSallyPaper
    {
        /// <summary>
        /// Null constructor for serialisation
        /// </summary>
        public EpPaper()
        {
        }

        /// <summary>
        /// This element is mapped to the "EpsonSCS" namespace, unlike the other Epson fields, which
        /// use "EpsonSCP".
        /// </summary>
        private EpPaperBaseMedia _baseMedia;
        /// <summary>
        /// The HTM Sally stochastical properties BaseMedia
        /// </summary>
        [XmlElement(Namespace = "EpsonSCS")]
        public EpPaperBaseMedia BaseMedia
        {
            get { return _baseMedia; }
            set { _baseMedia = value; }
        }

        private string _manufacturer;
        /// <summary>
        /// The HTM Sally stochastical properties Manufacturer
        /// </summary>
        [XmlElement(Namespace = "EpsonSCP")]
        public string Manufacturer
        {
            get { return _manufacturer; }
            set { _manufacturer = value; }
        }

        /// <summary>
        /// HtmIdPb and HtmIdMb default to 0 when absent from the file.
        /// </summary>
        private int _htmIdPb;
        /// <summary>
        /// The HTM Sally stochastical properties HtmIdPb
        /// </summary>
        [XmlElement(Namespace = "EpsonSCP")]
        public int HtmIdPb
        {
            get { return _htmIdPb; }
            set { _htmIdPb = value; }
        }

        private int _htmIdMb;
        /// <summary>
        /// The HTM Sally stochastical properties HtmIdMb
        /// </summary>
        [XmlElement(Namespace = "EpsonSCP")]
        public int HtmIdMb
        {
            get { return _htmIdMb; }
            set { _htmIdMb = value; }
        }
    }
}
