/*
 * Holds a conversion rule that points at another conversion through RelatedConversionId, together
 * with its ID, type, source and target GUIDs and description, and can fill these from an XML
 * string through SetXml. Unlike the plain entity conversion it has no version field, and it reads
 * a different root element.
 */
using System;
using System.Xml;
using QUARORIO.CPTypes.Interfaces.ConversionRules;

namespace QUARORIO.CPTypes.ConversionRules
{
    public class EntityConversionRelated : IEntityConversionRelated
    {
        #region IConversion members
        private Guid _id;
        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _type;
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        private Guid _sourceId;
        public Guid SourceId
        {
            get { return _sourceId; }
            set { _sourceId = value; }
        }

        private Guid _targetId;
        public Guid TargetId
        {
            get { return _targetId; }
            set { _targetId = value; }
        }

        private string _description;
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        private Guid _relatedConversionId;
        public Guid RelatedConversionId
        {
            get { return _relatedConversionId; }
            set { _relatedConversionId = value; }
        }
        #endregion

        #region Public member functions
        /// <summary>
        /// Returns false when loading or any GUID parse throws, and the exception is swallowed. The
        /// element paths are relative to the document, so XML whose root is not
        /// EntityConversionRelationRule matches nothing, and the call returns true with every field
        /// left as it was.
        /// </summary>
        public bool SetXml(string xml)
        {
            bool success = true;

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);

                XmlNode idNode = doc.SelectSingleNode("EntityConversionRelationRule/ID");
                XmlNode typeNode = doc.SelectSingleNode("EntityConversionRelationRule/Type");
                XmlNode relatedConversionIdNode = doc.SelectSingleNode("EntityConversionRelationRule/RelatedConversionID");
                XmlNode sourceIdNode = doc.SelectSingleNode("EntityConversionRelationRule/SourceID");
                XmlNode targetIdNode = doc.SelectSingleNode("EntityConversionRelationRule/TargetID");
                XmlNode descriptionNode = doc.SelectSingleNode("EntityConversionRelationRule/Description");

                // Each field changes only when its element is present, so omitted elements keep
                // prior values. Assignment order matters on failure: if SourceID holds bad GUID
                // text, Id, Type and RelatedConversionId have already been overwritten, while
                // TargetId and Description have not.
                if (idNode != null) _id = new Guid(idNode.InnerText);
                if (typeNode != null) _type = typeNode.InnerText;
                if (relatedConversionIdNode != null) _relatedConversionId = new Guid(relatedConversionIdNode.InnerText);;
                if (sourceIdNode != null) _sourceId = new Guid(sourceIdNode.InnerText);
                if (targetIdNode != null) _targetId = new Guid(targetIdNode.InnerText);
                if (descriptionNode != null) _description = descriptionNode.InnerText;
            }
            catch { success = false; }

            return success;
        }
        #endregion
    }
}
