/*
 * Root XML document in the PrnTypes namespace that groups the contone and dot-proof file sets;
 * either set is left out of the output while its field is null.
 */
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Printer
{
    [XmlRoot(Namespace = "PrnTypes")]    
    public class ExternalFiles
    {
        [XmlElement(ElementName="Contone")]
        public Contone ContoneFiles;

        [XmlElement(ElementName="DotProof")]
        public DotProof DotProofFiles;
    }
}
