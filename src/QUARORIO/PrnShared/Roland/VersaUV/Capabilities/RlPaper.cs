/*
 * Paper read from "RolandLEC" <Paper> elements, adding nothing to RlPaperBase.
 */
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Roland.VersaUV.Capabilities
{
    [XmlRoot(ElementName = "Paper", Namespace = "RolandLEC")]
    public class RlPaper : RlPaperBase
    {
    }

}
