/*
 * Ink set read from <InkSet> elements in the "RolandLEC" namespace; the parameterless constructor
 * serves deserialization, and the name constructor builds one in code.
 */
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Roland.VersaUV.Capabilities
{
    [XmlRoot(ElementName = "InkSet", Namespace = "RolandLEC")]
    public class RlInkSet : InkSet
    {
        public RlInkSet()
        { }

        public RlInkSet(string name)
        {
            Name = name;
        }

        public override string Name { get { return base.Name; } set { base.Name = value; } }
    }

}
