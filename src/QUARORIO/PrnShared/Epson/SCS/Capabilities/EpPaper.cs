/*
 * Extends Paper with a base-media child so that XmlSerializer reads and writes it as a Paper
 * element in the EpsonSCS namespace.
 */
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer; 

namespace QUARORIO.PrnShared.Epson.SCS.Capabilities
{
    [XmlRoot(ElementName = "Paper", Namespace = "EpsonSCS")]
    public class EpPaper : Paper
    {
        private EpPaperBaseMedia _baseMedia;

        /// <summary>
        /// Stays null when unset, and XmlSerializer then writes no BaseMedia element.
        /// </summary>
        [XmlElement(Namespace = "EpsonSCS")]
        public EpPaperBaseMedia BaseMedia
        {
            get { return _baseMedia; }
            set { _baseMedia = value; }
        }
    }
}
