/*
 * Extends the TCP/IP printer connection with SNMP version 3 settings, and a further subclass adds
 * HTTP(S) credentials. Every setting is a plain field-backed property. Its attributes carry a
 * display text, a category, search values, a masking flag for passwords and an XML node under
 * Extra|PrinterSpecifics|SNMP or Extra|PrinterSpecifics|HTTP. None of these setters checks its
 * value or raises the inherited ConnectionChanged event. Changing SNMP or HTTP settings therefore
 * does not by itself signal a connection change.
 */
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Properties;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;

namespace QUARORIO.CP.Printer
{
    public class PrinterTcpIpSnmpV3Connection : PrinterTcpipConnection
    {
        #region Private Variables
        /// <summary>
        /// EnableSnmpV3 is placed in the "Connection" enum group, while the detail properties use
        /// "SnmpDetails". Nothing in this class ties the detail values to the flag, so they keep
        /// their values whether it is on or off.
        /// </summary>
        private bool _enableSnmpV3;
        /// <summary>
        /// Username and the authentication password start as empty strings. The encryption password
        /// and context name have no initializer and start as null, so code reading these settings
        /// must allow for both.
        /// </summary>
        private string _userName = string.Empty;
        /// <summary>
        /// Until set or loaded, the enum fields hold their first member: SHA1 for authentication
        /// and DES for encryption.
        /// </summary>
        private AuthenticationAlgorithm _authAlgo;
        private string _authenticationPassword = string.Empty;
        private EncryptionAlgorithm _encryptionAlgo;
        private string _encryptionPassword;
        private string _contextName;
        #endregion Private Variables

        #region Public Enum
        /// <summary>
        /// Member order fixes the underlying values: DES is 0 and AES128 is 1, SHA1 is 0 and MD5 is
        /// 1. Reordering the members changes the defaults of the fields above.
        /// </summary>
        public enum EncryptionAlgorithm
        {
            DES,
            AES128
        }
        public enum AuthenticationAlgorithm
        {
            SHA1,
            MD5
        }

        #endregion Public Enum

        #region Public Properties
       
        /// <summary>
        /// The serialize attribute gives the node name, here EnableSnmpV3, and its parent path as
        /// pipe-separated segments. Every SNMP property shares the same path.
        /// </summary>
        [QUARORIODisplay("Enable SNMP V3", "SNMP Settings", "Enable Snmp V3", Priority = 10, ResourceType = typeof(Resources), DisplayNameSearchValue = "Enable SNMP V3", CategoryNameSearchValue = "SNMP", DisplayDescriptionSearchValue = "SnmpV3")]
        [QUARORIOEnumGroup("Connection")]

        [QUARORIOXmlSerializeProperty(NodePath = @"Extra|PrinterSpecifics|SNMP", NodeName = "EnableSnmpV3")]
        public bool EnableSnmpV3
        {
            get { return _enableSnmpV3; }
            set { _enableSnmpV3 = value; }
        }

        [QUARORIODisplay("Username", "SNMP Settings", "User Name", Priority = 10, ResourceType = typeof(Resources), DisplayNameSearchValue = "User Name", CategoryNameSearchValue = "SNMP")]
        [QUARORIOEnumGroup("SnmpDetails")]

        [QUARORIOXmlSerializeProperty(NodePath = @"Extra|PrinterSpecifics|SNMP", NodeName = "Username")]
        public string Username
        {
            get { return _userName; }
            set { _userName = value; }
        }

        [QUARORIODisplay("Authentication Algorithm", "SNMP Settings", "Authentication Algorithm", Priority = 10, ResourceType = typeof(Resources), DisplayNameSearchValue = "Authentication Algorithm", CategoryNameSearchValue = "SNMP")]
        [QUARORIOEnumGroup("SnmpDetails")]

        [QUARORIOXmlSerializeProperty(NodePath = @"Extra|PrinterSpecifics|SNMP", NodeName = "AuthenticationAlgorithm")]
        public AuthenticationAlgorithm AuthenticationAlgo
        {
            get { return _authAlgo; }
            set { _authAlgo = value; }
        }

        [QUARORIODisplay("Authentication Password", "SNMP Settings", "Authentication Password", Priority = 10, ResourceType = typeof(Resources), DisplayNameSearchValue = "Authentication Password", CategoryNameSearchValue = "SNMP", MaskPassword = true)]
        [QUARORIOEnumGroup("SnmpDetails")]

        [QUARORIOXmlSerializeProperty(NodePath = @"Extra|PrinterSpecifics|SNMP", NodeName = "AuthenticationPassword")]
        public string AuthenticationPassword
        {
            get { return _authenticationPassword; }
            set { _authenticationPassword = value; }
        }

        [QUARORIODisplay("Encryption Algorithm", "SNMP Settings", "Encryption Algorithm", Priority = 10, ResourceType = typeof(Resources), DisplayNameSearchValue = "Encryption Algorithm", CategoryNameSearchValue = "SNMP")]
        [QUARORIOEnumGroup("SnmpDetails")]

        [QUARORIOXmlSerializeProperty(NodePath = @"Extra|PrinterSpecifics|SNMP", NodeName = "EncryptionAlgorithm")]
        public EncryptionAlgorithm EncryptionAlgo
        {
            get { return _encryptionAlgo; }
            set { _encryptionAlgo = value; }
        }

        /// <summary>
        /// These last two properties set no Priority on the display attribute, unlike the ones
        /// above, and give Priority = 0 on the enum group instead.
        /// </summary>
        [QUARORIODisplay("Encryption Password", "SNMP Settings", "Encryption Password", ResourceType = typeof(Resources), DisplayNameSearchValue = "Encryption Password", CategoryNameSearchValue = "SNMP", MaskPassword = true)]
        [QUARORIOEnumGroup("SnmpDetails", Priority = 0)]

        [QUARORIOXmlSerializeProperty(NodePath = @"Extra|PrinterSpecifics|SNMP", NodeName = "EncryptionPassword")]
        public string EncryptionPassword
        {
            get { return _encryptionPassword; }
            set { _encryptionPassword = value; }
        }

        [QUARORIODisplay("Context Name", "SNMP Settings", "Context Name", ResourceType = typeof(Resources), DisplayNameSearchValue = "Context Name", CategoryNameSearchValue = "SNMP")]
        [QUARORIOEnumGroup("SnmpDetails", Priority = 0)]

        [QUARORIOXmlSerializeProperty(NodePath = @"Extra|PrinterSpecifics|SNMP", NodeName = "ContextName")]
        public string ContextName
        {
            get { return _contextName; }
            set { _contextName = value; }
        }
        #endregion Public Properties


    }

    /// <summary>
    /// Adds an HTTP user name and password on top of the SNMP settings. They are stored under a
    /// separate HTTP node beside the SNMP node and placed in the "Connection" group rather than
    /// "SnmpDetails".
    /// </summary>
    public class PrinterTcpIpSnmpV3ConnectionHttp : PrinterTcpIpSnmpV3Connection, IPrinterTcpIpSnmpV3ConnectionHttp
    {
        #region Private Variables
        /// <summary>
        /// Both HTTP credentials start as empty strings rather than null.
        /// </summary>
        private string _httpUserName = string.Empty;
        private string _httpPassword = string.Empty;
        #endregion Private Variables

        #region Public Properties
        [QUARORIODisplay("Username", "HTTP(S) Settings", "HTTP User Name", Priority = 10, ResourceType = typeof(Resources), DisplayNameSearchValue = "HTTP User Name", CategoryNameSearchValue = "HTTP")]
        [QUARORIOEnumGroup("Connection")]

        [QUARORIOXmlSerializeProperty(NodePath = @"Extra|PrinterSpecifics|HTTP", NodeName = "HttpUsername")]
        public string HttpUsername
        {
            get { return _httpUserName; }
            set { _httpUserName = value; }
        }

        [QUARORIODisplay("Password", "HTTP(S) Settings", "HTTP Password", Priority = 10, ResourceType = typeof(Resources), DisplayNameSearchValue = "HTTP Password", CategoryNameSearchValue = "HTTP", MaskPassword = true)]
        [QUARORIOEnumGroup("Connection")]

        [QUARORIOXmlSerializeProperty(NodePath = @"Extra|PrinterSpecifics|HTTP", NodeName = "HttpPassword")]
        public string HttpPassword
        {
            get { return _httpPassword; }
            set { _httpPassword = value; }
        }
        #endregion Public Properties
    }
}
