using System.Collections.Generic;
using System.Xml.Serialization;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// The projects an OpenColor server returns for a search.
    /// </summary>
    [XmlRoot("projects")]
    public class OpenColorProjectCollection
    {
        [XmlElement(ElementName = "project")]
        public List<OpenColorProject> Projects = new List<OpenColorProject>();
    }
}
