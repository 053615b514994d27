/*
 * Maps an ink set to an InkSet XML element in the EpsonSCS namespace and keeps all of its state in
 * the base InkSet.
 */
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Epson.SCS.Capabilities
{
    [XmlRoot(ElementName = "InkSet", Namespace = "EpsonSCS")]
    public class EpInkSet : InkSet
    {
        public EpInkSet() { }
        public EpInkSet(string name)
        {
            Name = name;
        }

        /// <summary>
        /// This override only forwards to the base property.
        /// </summary>
        public override string Name
        {
            get => base.Name;
            set => base.Name = value;
        }
    }
}
