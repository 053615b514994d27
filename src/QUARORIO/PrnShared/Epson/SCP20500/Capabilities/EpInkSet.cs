/*
 * Ink set type bound to the InkSet element in the EpsonSCP XML namespace; the name constructor
 * sets the inherited Name, which the override passes straight through.
 */
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Epson.SCP20500.Capabilities
{
    [XmlRoot(ElementName = "InkSet", Namespace = "EpsonSCP")]
    public class EpInkSet : Printer.InkSet
    {
        public EpInkSet()
        { }

        public EpInkSet(string name)
        {
            base.Name = name;
        }

        public override string Name { get { return base.Name; } set { base.Name = value; } }
    }
}
