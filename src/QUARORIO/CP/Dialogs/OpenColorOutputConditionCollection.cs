using System.Collections.Generic;
using System.Xml.Serialization;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// The output conditions an OpenColor server offers.
    /// </summary>
    [XmlRoot("outputConditions")]
    public class OpenColorOutputConditionCollection
    {
        [XmlElement(ElementName = "outputCondition")]
        public List<OpenColorOutputCondition> OutputConditions = new List<OpenColorOutputCondition>();
    }
}
