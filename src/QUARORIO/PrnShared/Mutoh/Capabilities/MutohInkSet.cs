/*
 * Binds the Mutoh ink set to the "InkSet" element in the "MutohVJ" XML namespace. Name passes
 * through to the base, and the second constructor only sets it.
 */
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Mutoh.Capabilities
{
    [XmlRoot(ElementName = "InkSet", Namespace = "MutohVJ")]
    public class MutohInkSet : global::QUARORIO.PrnShared.Printer.InkSet
    {
        #region Constructors

        public MutohInkSet() { }

        public MutohInkSet(string name)
        {
            Name = name;
        }

        #endregion

        #region Properties

        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        #endregion
    }
}
