/*
 * Holds name patterns to include as a string list, serialized as repeated NameIncludeFilter
 * elements under a NameIncludeFilters root.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using QUARORIO.Tools.XML;

namespace QUARORIO.Workflow
{
    [XmlRoot("NameIncludeFilters")]
    public class NameIncludeFilters : IContainer<string>
    {
        #region Ctors

        public NameIncludeFilters()
        {

        }

        #endregion

        #region Public Members

        /// <summary>
        /// Starts null; the constructor creates no list.
        /// </summary>
        [XmlElement("NameIncludeFilter")]
        public List<string> InnerList
        {
            get;set;
        }

        #endregion
    }
}
