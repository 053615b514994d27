/*
 * Holds name patterns to ignore as a string list, serialized as repeated NameIgnoreFilter elements
 * under a NameIgnoreFilters root.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using QUARORIO.Tools.XML;

namespace QUARORIO.Workflow
{
    [XmlRoot("NameIgnoreFilters")]
    public class NameIgnoreFilters : IContainer<string>
    {
        #region Ctors

        public NameIgnoreFilters()
        {

        }

        #endregion

        #region Public Members

        /// <summary>
        /// Starts null; the constructor creates no list.
        /// </summary>
        [XmlElement("NameIgnoreFilter")]
        public List<string> InnerList
        {
            get; set;
        }

        #endregion
    }
}
