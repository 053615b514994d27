/*
 * Describes one script entry in the settings XML: its name, account, source path or assembly,
 * embedded script text, progress texts, error-handling flag and two variable lists. The XML sees
 * the lists through array-typed wrapper properties, while code works with the List properties
 * marked XmlIgnore. Both views read and write the same backing fields.
 */
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.Reflection;
using DbSetup.ScriptEngine;
using QUARORIO.Common;
using DbSetup.Tools;

namespace DbSetup.XMLDBSetup
{
    [XmlType(TypeName = "DBScript")]
    public class DBScript
    {
        #region fields

        private string _name;
        private string _description;
        private string _runsUnderAccount;
        private string _filePath;
        private string _assembly;
        private string _embeddedScript;
        private bool _isIgnoreExceptions = false;
        /// <summary>
        /// Used as the post-run text unless the XML provides its own.
        /// </summary>
        private string _postRunDescription = "succeeded";
        private string _preRunDescription;
		private List<DBScriptVariable> _dbScriptVariables = new List<DBScriptVariable>();
		private List<DBScriptVariable> _DependsOnVariables  = new List<DBScriptVariable>();

        #endregion
        #region properties
        [XmlAttribute("Name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public bool IsIgnoreExceptions
        {
            get
            {
                return this._isIgnoreExceptions;
            }
            set
            {
                this._isIgnoreExceptions = value;
            }
        }
        /// <summary>
        /// String form of IsIgnoreExceptions for the XML attribute: "true" or "1" in any case sets
        /// the flag and anything else clears it. The getter writes "True" or "False", which read
        /// back to the same value.
        /// </summary>
        [XmlAttribute("IgnoreExceptions")]
        public string IgnoreExceptions
        {
            get
            {
                return this._isIgnoreExceptions.ToString();
            }
            set
            {
                var temp = value.ToLower();
                if (temp == "true" || temp == "1")
                    this._isIgnoreExceptions = true;
                else
                    this._isIgnoreExceptions = false;
            }
        }
        [XmlAttribute("RunsUnderAccount")]
        public string RunsUnderAccount
        {
            get { return _runsUnderAccount; }
            set { _runsUnderAccount = value; }
        }
        [XmlElement("Description")]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        [XmlElement("FilePath")]
        public string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }
        [XmlElement("Assembly")]
        public string Assembly
        {
            get { return _assembly; }
            set { _assembly = value; }
        }
        /// <summary>
        /// The element name is spelled exactly as shown, and settings files must use that spelling.
        /// </summary>
        [XmlElement("EmbeddedSript")]
        public string EmbeddedSript
        {
            get { return _embeddedScript; }
            set { _embeddedScript = value; }
        }
        [XmlElement("PreRunDescription")]
        public string PreRunDescription
        {
            get { return _preRunDescription; }
            set { _preRunDescription = value; }
        }
        [XmlElement("PostRunDescription")]
        public string PostRunDescription
        {
            get { return _postRunDescription; }
            set { _postRunDescription = value; }
        }
        /// <summary>
        /// XmlSerializer fills this through the setter with a new array, and the setter clears the
        /// current list and copies the elements in. The getter hands out a fresh array each time,
        /// so changes to that array don't reach the list.
        /// </summary>
        [XmlArray("DBScriptVariables")]
        public DBScriptVariable[] DBScriptVariablesConvert
        {
            get
            {
                return _dbScriptVariables.ToArray();
            }
            set
            {
                object[] a = value as object[];
                ContainerConverter.Convert2List<DBScriptVariable>(a, ref _dbScriptVariables);
            }
        }
        [XmlIgnore]
        public List<DBScriptVariable> DBScriptVariables
        {
            get { return _dbScriptVariables; }
            set { _dbScriptVariables = value; }
        }
        /// <summary>
        /// Same wrapper pattern for the DependsOn element, backed by the separate dependency list.
        /// </summary>
        [XmlArray("DependsOn")]
        public DBScriptVariable[] DependsOnVariablesConvert
        {
			get
			{
				return _DependsOnVariables.ToArray();
			}
			set
			{
                object[] a = value as object[];
                ContainerConverter.Convert2List<DBScriptVariable>(a, ref _DependsOnVariables);
			}
        }
        [XmlIgnore]
        public List<DBScriptVariable> DependsOnVariables
        {
			get
			{
				return _DependsOnVariables;
			}
            set
            {
				_DependsOnVariables = value;
            }
        }
        #endregion
    }
}
