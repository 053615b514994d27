/*
 * Adds a Diameter string to the advanced-paper data it inherits, serialized under the node name
 * Diameter. The copying constructor takes the base fields from the source, and takes Diameter only
 * when the source also implements IRlMOCpAdvancedPaper.
 */
using System;

namespace QUARORIO.PrnShared.Roland.CpAction
{
    using System.Xml.Serialization;
    using QUARORIO.Tools.XML;
    using QUARORIO.PrnShared.Roland.Api;

    public class RlCpMOAdvancedPaper : RlCpAdvancedPaper, IRlMOCpAdvancedPaper
    {
        private string _diameter = String.Empty;
        public RlCpMOAdvancedPaper()
        {
        }

        public RlCpMOAdvancedPaper(IRlCpAdvancedPaperProperties paper)
            : base(paper)
        {
            base.CopyFrom(paper);
            
            // Any other source leaves Diameter as an empty string, not null.
            if (paper is IRlMOCpAdvancedPaper)
            {
                IRlMOCpAdvancedPaper moPaper = paper as IRlMOCpAdvancedPaper;
                Diameter = moPaper.Diameter;
            }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "Diameter")]
        public string Diameter
        {
            get { return _diameter; }
            set { _diameter = value; }
        }
    }
}
