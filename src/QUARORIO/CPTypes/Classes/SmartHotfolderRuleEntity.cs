/*
 * Holds a smart hotfolder rule, with its name, folder, search type, creation time,
 * error-on-no-rule flag and list of rule details, and round-trips it through XML. SetXml loads XML
 * into a temporary instance and copies each field across. GetXml serializes the current instance.
 * GetXmlDocumentElement parses that output again and returns only the root element's markup.
 */
using System;
using BasicTools.Logging;
using QUARORIO.CP;
using QUARORIO.Tools.XML;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml;

namespace QUARORIO.CPTypes.Classes
{

    public class SmartHotfolderRuleEntity
    {
        #region members

        private Guid _id;
        private string _name;

        private string _folder;

        private SmartHotfolderRuleSearchType _searchType;

        private DateTime _created;

        private bool _putJobInErrorInCaseNoRuleApplied;

        private List<SmartHotfolderRuleDetailsEntity> _ruleDetails;

        #endregion

        #region Properties

        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Folder
        {
            get { return _folder; }
            set { _folder = value; }
        }

        public SmartHotfolderRuleSearchType SearchType
        {
            get { return _searchType; }
            set { _searchType = value; }
        }

        public DateTime Created
        {
            get { return _created; }
            set { _created = value; }
        }

        /// <summary>
        /// Left out of the XML; the string property below carries the value under the same element
        /// name.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public bool PutJobInErrorInCaseNoRuleApplied
        {
            get { return _putJobInErrorInCaseNoRuleApplied; }
            set { _putJobInErrorInCaseNoRuleApplied = value; }
        }

        /// <summary>
        /// Writes "True" or "False". On read, bool.TryParse accepts true/false in any case; a value
        /// such as "1" or "yes" fails and leaves the flag false.
        /// </summary>
        [global::System.Xml.Serialization.XmlElement("PutJobInErrorInCaseNoRuleApplied")]
        public string PutJobInErrorInCaseNoRuleAppliedStr {
            get { return _putJobInErrorInCaseNoRuleApplied.ToString(); }
            set { bool.TryParse(value, out _putJobInErrorInCaseNoRuleApplied); }
        }
     
        /// <summary>
        /// Get-only: only SetXml replaces this list. The constructor starts it empty, not null.
        /// </summary>
        public List<SmartHotfolderRuleDetailsEntity> RuleMappingDetails { get { return _ruleDetails; } }

        #endregion

        #region Constructors

        /// <summary>
        /// Name and folder start as empty strings, not null.
        /// </summary>
        public SmartHotfolderRuleEntity()
        {
            _ruleDetails = new List<SmartHotfolderRuleDetailsEntity>();
            _name = string.Empty;
            _folder = string.Empty;
        }

        #endregion

        #region Methods

        // Update Current Object if necessary            
        public bool SetXml(string xml)
        {
            // The load runs before any field is copied, so a failed load leaves the instance
            // unchanged. The error is logged and swallowed, and the method returns true either
            // way.
            try
            {
                SmartHotfolderRuleEntity temp = GenericXmlClassSerializer<SmartHotfolderRuleEntity>.LoadXmlFromString(xml);

                _id = temp.ID;

                _name = temp.Name;
                _folder = temp.Folder;
                _searchType = temp.SearchType;
                _created = temp.Created;
                _putJobInErrorInCaseNoRuleApplied = temp.PutJobInErrorInCaseNoRuleApplied;

                // Takes the loaded list reference as a whole and does not merge it with the
                // current details.
                _ruleDetails = temp.RuleMappingDetails;
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
            }

            return true;
        }

   

        public string GetXml()
        {
            return GenericXmlTypeClassSerializer.SaveXmlToString(this);
        }

        /// <summary>
        /// DocumentElement.OuterXml leaves out any XML declaration. Any failure, whether in
        /// serializing or in parsing, gives an empty string.
        /// </summary>
        public string GetXmlDocumentElement()
        {
            string smartHFolderTag = string.Empty;
            try
            {
                XmlDocument smartHXml = new XmlDocument();
                smartHXml.LoadXml(GetXml());
                smartHFolderTag = smartHXml.DocumentElement.OuterXml;
            }
            catch
            {
                smartHFolderTag = string.Empty;
            }

            return smartHFolderTag;
        }
        #endregion
    }
}
