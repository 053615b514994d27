/*
 * XML shape for dot-proof files: an optional Patterns element, repeated Gradations elements with
 * no wrapper, and a distortions file reference that starts non-null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Common;

namespace QUARORIO.PrnShared.Printer
{
    public class DotProof
    {
        public Pattern Patterns;

        [XmlElement(IsNullable = false)]
        public List<Gradation> Gradations = new List<Gradation>();

        [XmlElement(IsNullable = true)]
        public ExternalFile Distortions = new ExternalFile();
    }
}
