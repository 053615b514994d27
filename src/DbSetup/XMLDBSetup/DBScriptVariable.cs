using System.Xml.Serialization;
using System;
using DbSetup.ScriptEngine;
using QUARORIO.Common;

namespace DbSetup.XMLDBSetup
{
    ///<summary>
    /// A script variable, that can be any SQL command that will be executed after
    /// a script file has been run. 
    ///</summary>
    ///<example>
    ///  <DBScriptVariable Name="GMGVAR(SELECT-RESULT)" Value="SELECT DbVersion FROM Version" />
    ///</example>
    [XmlType(TypeName = "DBScriptVariable")]
    public class DBScriptVariable
    {
        #region fields
        ///<summary>
        /// Name of the variable.
        ///</summary>
        private string _name = "";
        ///<summary>
        /// The SQL command/script that is used to fill up the variable.
        ///</summary>
        private string _value = "";
        ///<summary>
        /// Check, if the variable value is empty.
        ///</summary>
        private string _empty = "";
        ///<summary>
        /// Check, if the variable value belongs to the version.
        ///</summary>
        private string _smaller = "";
        /// <summary>
        /// Derived only from the Empty attribute setter, never set on its own.
        /// </summary>
        private bool _mustBeEmpty = false;
        #endregion
        #region properties
        ///<summary>
        /// Name of the variable.
        ///</summary>
        ///<example>
        ///  <DBScriptVariable Name="GMGVAR(SELECT-RESULT)" Value="SELECT DbVersion FROM Version" />
        /// The new variable name is the value "GMGVAR(SELECT-RESULT)"
        ///</example>
        [XmlAttribute("Name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        ///<summary>
        /// The SQL command/script that is used to fill up the variable.
        ///</summary>
        ///<example>
        ///  <DBScriptVariable Name="GMGVAR(SELECT-RESULT)" Value="SELECT DbVersion FROM Version" /> - 
        /// The value is "SELECT DbVersion FROM Version"
        ///</example>
        [XmlAttribute("Value")]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
        ///<example>
        ///  <DBScriptVariable SmallerThanVersion="" />
        ///</example>
        [XmlAttribute("SmallerThanVersion")]
        public string SmallerThanVersion
        {
            get { return _smaller; }
            set { _smaller = value; }
        }
        ///<example>
        ///  <DBScriptVariable Empty="True" />
        ///</example>
        [XmlAttribute("Empty")]
        public string Empty
        {
            get { return _empty; }
            set
            {
                _empty = value;
                // "true" or "yes" in any case turn it on; anything else turns it off, and null
                // throws.
                if (_empty.ToLower() == "true" || _empty.ToLower() == "yes")
                {
                    _mustBeEmpty = true;
                }
                else
                {
                    _mustBeEmpty = false;
                }
            }
        }

        [XmlIgnore]
        public bool MustBeEmpty
        {
            get
            {
                return (this._mustBeEmpty);
            }
        }

        #endregion
    }
}
