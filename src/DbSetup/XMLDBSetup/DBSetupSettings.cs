/*
 * Root object of the setup settings XML. It holds the settings name, description, format version,
 * server name, global script variables, two account lists and the list of scripts. Each list is
 * exposed twice: as an array-typed property that XmlSerializer reads and writes, and as an
 * XmlIgnore List property for code, both over the same field.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml;
using DbSetup.ScriptEngine;
using QUARORIO.Common;
using DbSetup.Tools;

namespace DbSetup.XMLDBSetup
{
    [XmlRoot(ElementName = "DBSetupSettings", IsNullable=false)]
    public class DBSetupSettings
    {
        #region fields

        /// <summary>
        /// Used for the Version attribute when none is given.
        /// </summary>
        private string _version = "1.0";
        private string _name;
        private string _description;
        private string _serverName;
        private List<DBScriptVariable> _dBScriptVariables = new List<DBScriptVariable>();
        private List<DBAccount> _dBAccounts = new List<DBAccount>();
        private List<DBAccount> _sqlCompactsAccounts = new List<DBAccount>();
        private List<DBScript> _dbScripts = new List<DBScript>();

        #endregion
        #region properties
        [XmlAttribute("Name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        [XmlElement("Description")]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        [XmlAttribute("Version")]
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }
        [XmlAttribute("ServerName")]
        public string ServerName
        {
            get { return _serverName; }
            set { _serverName = value; }
        }
        /// <summary>
        /// Reads and writes the same field as ServerName, so setting either attribute changes both
        /// properties.
        /// </summary>
        [XmlAttribute("SqlCompactDbName")]
        public string SqlCompactDbName
        {
            get { return _serverName; }
            set { _serverName = value; }
        }
        [XmlArray("DBScriptVariables")]
        public DBScriptVariable[] DBScriptVariableConvert
        {
            get
            {
                return _dBScriptVariables.ToArray();
            }
            set
            {
                // The `as object[]` conversion works because an array of a reference type converts
                // to object[]; a null value leaves the list empty rather than null.
                object[] a = value as object[];
                ContainerConverter.Convert2List<DBScriptVariable>(a, ref _dBScriptVariables);
            }
        }
        [XmlIgnore]
        public List<DBScriptVariable> DBScriptVariables
        {
            get { return _dBScriptVariables; }
            set { _dBScriptVariables = value; }
        }
        [XmlArray("DBAccounts")]
        public DBAccount[] DBAccountConvert
        {
            get
            {
                return _dBAccounts.ToArray();
            }
            set
            {
                object[] a = value as object[];
                ContainerConverter.Convert2List<DBAccount>(a, ref _dBAccounts);
            }
        }
        /// <summary>
        /// Kept apart from DBAccounts; the settings generated for .upd files fill only this list.
        /// </summary>
        [XmlArray("SqlCompactsAccounts")]
        public DBAccount[] SqlCompactsAccountConvert
        {
            get
            {
                return _sqlCompactsAccounts.ToArray();
            }
            set
            {
                object[] a = value as object[];
                ContainerConverter.Convert2List<DBAccount>(a, ref _sqlCompactsAccounts);
            }
        }

        [XmlIgnore]
        public List<DBAccount> DBAccounts
        {
            get { return _dBAccounts; }
            set { _dBAccounts = value; }
        }
        [XmlIgnore]
        public List<DBAccount> SqlCompactsAccounts
        {
            get { return _sqlCompactsAccounts; }
            set { _sqlCompactsAccounts = value; }
        }
        /// <summary>
        /// Scripts keep the order in which their elements appear in the XML.
        /// </summary>
        [XmlArray("DBScripts")]
        public DBScript[] DBScriptConvert
        {
            get
            {
                return _dbScripts.ToArray();
            }
            set
            {
                object[] a = value as object[];
                ContainerConverter.Convert2List<DBScript>(a, ref _dbScripts);
            }
        }
        /// <summary>
        /// Assigning a new list replaces the field, so arrays taken earlier from DBScriptConvert
        /// keep the old entries.
        /// </summary>
        [XmlIgnore]
        public List<DBScript> DBScripts
        {
            get { return _dbScripts; }
            set { _dbScripts = value; }
        }
        #endregion
    }
}
