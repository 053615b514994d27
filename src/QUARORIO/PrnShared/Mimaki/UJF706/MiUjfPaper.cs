/*
 * Gives UJF papers their own XML root in the Mimaki namespace without adding any data.
 */
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Mimaki.UJF706
{
    [XmlRoot(ElementName = "Paper", Namespace = "Mimaki")]
    public class MiUjfPaper : Paper
    {
    }

}
