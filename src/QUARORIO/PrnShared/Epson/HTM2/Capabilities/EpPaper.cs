/*
 * Extends Paper with a BaseMedia element in the EpsonSCS namespace. EpPrinting.GetBaseMediaId
 * compares this value to find the Id of a paper.
 */
using System;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Printer;
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Epson.HTM2.Capabilities
{
    [XmlRoot(ElementName = "Paper", Namespace = "EpsonSCS")]
    public class EpPaper : Paper
    {
        // members
        EpPaperBaseMedia _baseMedia;
        
        // properties
        [XmlElement(ElementName = "BaseMedia", Type = typeof(EpPaperBaseMedia), Namespace = "EpsonSCS")]
        public EpPaperBaseMedia BaseMedia
        {
            get { return _baseMedia; }
            set { _baseMedia = value; }
        }
    }
}
