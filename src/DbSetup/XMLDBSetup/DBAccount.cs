/*
 * Account entry read from and written to the setup settings XML, with user name and password both
 * stored as attributes; an unset password is omitted from the serialized XML.
 */
using System.Xml.Serialization;

namespace DbSetup.XMLDBSetup
{
    [XmlType(TypeName = "DBAccount")]
    public class DBAccount
    {
        #region fields

        private string _username;
        private string _password;
        #endregion
        #region properties

        [XmlAttribute("Username")]
        public string Username
        {
            get { return _username; }
            set { _username = value; }
        }
        [XmlAttribute("Password")]
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }
        #endregion
    }
}
