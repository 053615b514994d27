using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Epson.SCP5300.Capabilities
{
    /// <summary>
    /// The sets of usable inks on a Epson printer.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "InkSet", Namespace = "EpsonSCP")]
    public class EpInkSet : InkSet
    {
        /// <summary>
        /// Empty Ctor
        /// </summary>
        public EpInkSet()
            : base()
        {
        }


        /// <summary>
        /// Ctor with ink for external library
        /// </summary>
        public EpInkSet(string name)
        {
            // The base constructor runs first, then the name is set through the override.
            Name = name;
        }

        /// <summary>
        /// Name of the ink set
        /// </summary>
        public override string Name
        {
            set { base.Name = value; }
            get { return base.Name; }
        }
    }
}
