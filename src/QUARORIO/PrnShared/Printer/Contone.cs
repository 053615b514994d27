/*
 * XML shape for contone files: gradations are written as repeated Gradations elements with no
 * wrapper, next to one distortions file reference.
 */
using QUARORIO.PrnShared.Common;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Printer
{
    public class Contone
    {
        [XmlElement(IsNullable = false)]
        public List<Gradation> Gradations = new List<Gradation>();

        /// <summary>
        /// Starts non-null; if set to null, it is written as an explicit nil element rather than
        /// left out.
        /// </summary>
        [XmlElement( IsNullable = true)]
        public ExternalFile Distortions = new ExternalFile();
    }
}
