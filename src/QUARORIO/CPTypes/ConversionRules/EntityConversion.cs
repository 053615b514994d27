/*
 * Holds one entity conversion rule as plain properties (ID, type, version, source and target
 * GUIDs, description) and can fill them from an XML string through SetXml. The accessors do no
 * validation, so SetXml is the only place where text is parsed into these values.
 */
using System;
using System.Xml;
using QUARORIO.CPTypes.Interfaces.ConversionRules;

namespace QUARORIO.CPTypes.ConversionRules
{
    public class EntityConversion : IEntityConversion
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

        private string _version;
        public string Version
        {
            get { return _version; }
            set { _version = value; }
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
        #endregion

        #region Public member functions
        /// <summary>
        /// Returns false when anything throws, such as malformed XML or element text that the Guid
        /// constructor rejects, and the exception is swallowed. The paths are relative to the
        /// document, so a root element other than EntityConversionRule matches nothing, and the
        /// call returns true with no field changed.
        /// </summary>
        public bool SetXml(string xml)
        {
            bool success = true;

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);

                XmlNode idNode = doc.SelectSingleNode("EntityConversionRule/ID");
                XmlNode typeNode = doc.SelectSingleNode("EntityConversionRule/Type");
                XmlNode versionNode = doc.SelectSingleNode("EntityConversionRule/Version");
                XmlNode sourceIdNode = doc.SelectSingleNode("EntityConversionRule/SourceID");
                XmlNode targetIdNode = doc.SelectSingleNode("EntityConversionRule/TargetID");
                XmlNode descriptionNode = doc.SelectSingleNode("EntityConversionRule/Description");

                // A field changes only when its element exists, so missing elements keep earlier
                // values. Fields are assigned in this order: if TargetID holds bad GUID text, Id,
                // Type, Version and SourceId are already updated and Description is not, yet the
                // method reports false.
                if (idNode != null) _id = new Guid(idNode.InnerText);
                if (typeNode != null) _type = typeNode.InnerText;
                if (versionNode != null) _version = versionNode.InnerText;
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
