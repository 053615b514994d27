/*
 * Places an InkSet under the "InkSet" element in the EpsonSCS XML namespace and adds no data of
 * its own.
 */
using System;
using QUARORIO.BasicTypes.Types;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Printer;
using ColorType = System.Int32;
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Epson.HTM2.Capabilities
{
    [XmlRoot(ElementName = "InkSet", Namespace = "EpsonSCS")]
    public class EpInkSet : InkSet
    {
        // no members

        public EpInkSet() { }
        /// <summary>
        /// Sets Name through the override, which stores it in the base InkSet.
        /// </summary>
        public EpInkSet(string name) { Name = name; }

        #region overridden: InkSet
        /// <summary>
        /// The override only forwards to the base property and changes neither storage nor
        /// behaviour.
        /// </summary>
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }
        #endregion
    }
}
