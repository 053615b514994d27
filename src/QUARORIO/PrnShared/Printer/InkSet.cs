/*
 * Ink set description that carries only a name, serialized as a Name element under an InkSet root.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;


namespace QUARORIO.PrnShared.Printer
{
    [XmlRoot(ElementName="InkSet")]
    public class InkSet : QUARORIO.PrnShared.Api.Capabilities.ICapInkSet
    {
        #region Properties
        string _name;

        /// <summary>
        /// Virtual, so a subclass can override it while keeping the Name element.
        /// </summary>
        [XmlElement(ElementName = "Name")]
        public virtual string Name { get { return _name; } set { _name = value; } }
    
        #endregion Properties
    }
}
