/*
 * Data record for a label template that is serialized to and from XML. It is built either through
 * the parameterized constructor or, empty, through the default constructor and then filled by
 * SetXml. SetXml parses the text into a separate instance, copies each field across, and can then
 * rewrite the designer file path to an absolute path through an IPathTranslate. GetXml writes the
 * current state back out. No field is validated anywhere, so any string or Guid is kept as given.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Tools.XML;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.CPTypes.Classes
{
    /// <summary>
    /// The XML root element is named LabelTemplate, and each public property is written as an
    /// element whose name comes from its XmlElement attribute.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "LabelTemplate")]
    public class LabelTemplateEntity
    {
        private Guid _id;
        private Guid _contextId;
        private string _name;
        private string _labelTemplateXml;
        private LabelCategoryType _categoryType;
        private string _labelDesignerFilepath;
        private bool _userDefined;
        private string _definedUserName;

        /// <summary>
        /// Default constructor, used in de-serialization
        /// </summary>
        public LabelTemplateEntity()
        {

        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">Id of this instance</param>
        /// <param name="name">Name of this instance</param>
        /// <param name="categoryType"> Category type of this instance </param>
        /// <param name="labelDesignerFilepath">Label designer filepath used by this instance</param>
        public LabelTemplateEntity(Guid id, string name, LabelCategoryType categoryType, string labelDesignerFilepath,bool userDefined, string labelTemplateXML)
        {
            // ContextId and DefinedUserName are not parameters here. They stay at Guid.Empty and
            // null until they are set through their properties or loaded by SetXml.
            _id = id;
            _name = name;
            _categoryType = categoryType;
            _labelDesignerFilepath = labelDesignerFilepath;
            _userDefined = userDefined;
            _labelTemplateXml = labelTemplateXML;

        }

        [XmlElement(ElementName = "ID")]
        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }
        [XmlElement(ElementName = "ContextId")]
        public Guid ContextId
        {
            get { return _contextId; }
            set { _contextId = value; }
        }
        [XmlElement(ElementName = "Name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        [XmlElement(ElementName = "LabelTemplateXml")]
        public string LabelTemplateXml
        {
            get { return _labelTemplateXml; }
            set { _labelTemplateXml = value; }
        }
        [XmlElement(ElementName = "CategoryType")]
        public LabelCategoryType CategoryType
        {
            get { return _categoryType; }
            set { _categoryType = value; }
        }
        [XmlElement(ElementName = "LabelDesignerFilepath")]
        public string LabelDesignerFilepath
        {
            get { return _labelDesignerFilepath; }
            set { _labelDesignerFilepath = value; }
        }
        [XmlElement(ElementName = "UserDefined")]
        public bool UserDefined
        {
            get { return _userDefined; }
            set { _userDefined = value; }
        }
        [XmlElement(ElementName = "DefinedUserName")]
        public string DefinedUserName
        {
            get { return _definedUserName; }
            set { _definedUserName = value; }
        }

        /// <summary>
        /// Sets the properties of current LabelTemplateEntity instance based on a specified xml containing serliazed LabelTemplete properties
        /// </summary>
        public bool SetXml(string xml, IPathTranslate pathTranslator)
        {
            // The XML is parsed into a separate instance and only then copied field by field. If
            // the loader throws, this instance is left unchanged and the exception reaches the
            // caller, because nothing here catches it.
            LabelTemplateEntity entity = GenericXmlClassSerializer<LabelTemplateEntity>.LoadXmlFromString(xml);
            _id = entity.Id;
            _contextId = entity.ContextId;
            _name = entity.Name;
            _labelTemplateXml = entity.LabelTemplateXml;
            _labelDesignerFilepath = entity.LabelDesignerFilepath;
            _categoryType = entity.CategoryType;
            _userDefined = entity.UserDefined;
            _definedUserName = entity.DefinedUserName;
            // With a null translator, the path is kept exactly as it was read from the XML.
            if (pathTranslator != null)
            {
                string labelDesignerFilepath = string.Empty;
                PathType pathType = PathType.Absolute;
                // The field is replaced only when the translator reports success. Otherwise the
                // path read from the XML stays. The returned pathType is not read afterwards.
                if (pathTranslator.TranslateToAbsolutePath(_labelDesignerFilepath, ref labelDesignerFilepath, ref pathType))
                {
                    _labelDesignerFilepath = labelDesignerFilepath;
                }
            }
            // Every path that reaches this line returns true. A failure shows up only as an
            // exception from the loading step.
            return true;
        }
        /// <summary>
        /// Retrieves the xml code of this instance
        /// </summary>
        public string GetXml()
        {
            // Saving goes through GenericXmlTypeClassSerializer rather than the generic serializer
            // that SetXml loads with. The path written is whatever LabelDesignerFilepath holds
            // now, which after SetXml with a translator is the absolute form.
            return GenericXmlTypeClassSerializer.SaveXmlToString(this);
        }
    }
}
