/*
 * Holds one remote proofing site's settings (FTP, network-folder or Flow target, color handling on
 * export, import password and read-only flags, e-mail recipients) and round-trips them through a
 * "RemoteSite" XML document with GetXml and SetXml. The display and group attributes on the
 * properties feed a settings editor, and assigning TestFtp raises RemoteSitesTestInvoked so a
 * subscriber can test the FTP values. A single XML element, NetworkLocation, carries either the
 * Flow address or the network path, depending on AutomaticTransferType. Copy, Clone and the copy
 * constructor duplicate a site, but they differ in whether the ID and the confirm password carry
 * over.
 */
using System;
using System.Xml;
using System.Text;
using System.IO;

using QUARORIO.Tools.XML;
using QUARORIO.Tools.Attributes;

using QUARORIO.CPTypes.Interfaces.RemoteProofing;

using QUARORIO.BasicTools;

namespace QUARORIO.CPTypes.RemoteProofing
{
    #region Class QUARORIORemoteSite

    /// <summary>
    /// Store Remote Site data in the system.
    /// </summary>
    public class QUARORIORemoteSite : IGMGRemoteSite, ICloneable
    {         
        #region public constants

        /// <summary>
        /// FTP_SETTINGS, FLOW_SETTINGS and NETWORK_SETTINGS group the target-location properties by
        /// transfer method, while TARGET_LOCATION groups AutomaticTransferType and
        /// TargetPrinterName.
        /// </summary>
        public const string FTP_SETTINGS = "Ftp settings";
        public const string FLOW_SETTINGS = "Flow settings";
        public const string NETWORK_SETTINGS = "Network settings";
        public const string TARGET_LOCATION = "Target location";
        public const string EXPORT_JOB_OPTIONS = "Export Job Options";
        public const string SECURITY_OPTIONS = "Security Options";
        /// <summary>
        /// PASSWORD also serves as the XML element name that GetXml writes, and SetXml reads it
        /// back as "RemoteSite/Password". The value must stay "Password" or saved sites stop
        /// loading. The other constants here are only passed as group names to the
        /// QUARORIOEnumGroup attributes below.
        /// </summary>
        public const string PASSWORD = "Password";
        /// <summary>
        /// EMAIL_NOTIFICATION groups EmailTo, EmailCc and EmailBcc, and READ_ONLY_JOB groups
        /// ReadOnlyJobAndImageSettings alone; these group strings differ from the category texts
        /// such as "E-Mail Notifications" in the display attributes.
        /// </summary>
        public const string EMAIL_NOTIFICATION = "Email notification";
        public const string READ_ONLY_JOB = "Read only job";
        public const string TARGET_PRINTER_NAME = "Target printer name";


        #endregion

        #region Private fields

        /// <summary>
        /// Guid.Empty lasts only until construction ends: the default constructor replaces it with
        /// a new Guid and the copy constructor with the source ID, and SetXml later overwrites it
        /// from the XML.
        /// </summary>
        private Guid _id = Guid.Empty;

        /// <summary>
        /// Site Name
        /// </summary>
        private string _name = String.Empty;

        /// <summary>
        /// Remote site automatic transfer type
        /// </summary>
        private AutomaticTransferType _automaticTransferType;

        /// <summary>
        /// Remote site color management type
        /// </summary>
        private ColorManagementType _colorManagement;

        /// <summary>
        /// Synchronization object.
        /// </summary>
        private object _syncDbWrite = new object();

        /// <summary>
        /// FTP server URL
        /// </summary>
        private string _ftpServerUrl = String.Empty;

        /// <summary>
        /// FTP port
        /// </summary>
        private int _ftpPort = 21;

        /// <summary>
        /// Ftp user name
        /// </summary>
        private string _ftpUserName = String.Empty;

        /// <summary>
        /// Ftp password
        /// </summary>
        private string _ftpPassword = String.Empty;

        /// <summary>
        /// Ftp number of retries
        /// </summary>
        private int _ftpNumberOfRetries = 3;

        /// <summary>
        /// Ftp target directory
        /// </summary>
        private string _ftpTargetDirectory = String.Empty;

        /// <summary>
        /// Network location
        /// </summary>
        private string _networkLocation = Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), "ImportJob");

        /// <summary>
        /// Flow address
        /// </summary>
        private string _flowAddress = String.Empty;

        /// <summary>
        /// Target printer name
        /// </summary>
        private string _targetPrinterName = String.Empty;

        /// <summary>
        /// Password protected for database file
        /// </summary>
        private bool _passwordProtection;

        /// <summary>
        /// Database file password
        /// </summary>
        private string _password = string.Empty;

        /// <summary>
        /// Confirm database file password
        /// </summary>
        private string _confirmPassword = string.Empty;

        /// <summary>
        /// Read only job
        /// </summary>
        private bool _readOnlyJobAndImageSettings = true;

        /// <summary>
        /// Email to address
        /// </summary>
        private string _emailTo = string.Empty;

        /// <summary>
        /// Email cc address
        /// </summary>
        private string _emailCc = string.Empty;

        /// <summary>
        /// Email bcc address
        /// </summary>
        private string _emailBcc = string.Empty;

        /// <summary>
        /// Is first time loading job configuration
        /// </summary>
        private bool _firstLoad = true;

        #endregion

        #region Public Fields

        /// <summary>
        /// Remote Site ID.
        /// </summary>
        public Guid ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Remote Site Name.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            // GetXml trims Name when writing, so leading or trailing spaces set here are lost
            // after a save and load.
            set
            {
                _name = value;
            }
        }

        #endregion

        #region Job configuration fields

        /// <summary>
        /// Automatic transfer property.
        /// </summary>
        [QUARORIODisplay("Automatic Transfer", "Target Location", "Select to automatically transfer an exported job to the target location."
            , Priority = 11, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "AutomaticTransfer", CategoryNameSearchValue = "TargetLocation", DisplayDescriptionSearchValue = "AutomaticTransfer_Description")]
        [QUARORIOEnumGroup(new string[] { TARGET_LOCATION }, Priority = 9)]
        public AutomaticTransferType AutomaticTransferType
        {
            get
            {
                return _automaticTransferType;
            }
            // This value decides which of NetworkLocation and Flow GetXml writes into the shared
            // NetworkLocation element; the other of the two is not saved.
            set
            {
                _automaticTransferType = value;
            }
        }

        /// <summary>
        /// FTP Server URL property.
        /// </summary>
        [QUARORIODisplay("Host", "Target Location", "FTP server URL.", Priority = 10, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "FtpServerUrl", CategoryNameSearchValue = "TargetLocation", DisplayDescriptionSearchValue = "FtpServerUrl2")]
        [QUARORIOEnumGroup(new string[] { FTP_SETTINGS }, Priority = 9)]
        public string FtpServerUrl
        {
            get
            {
                return _ftpServerUrl;
            }
            set
            {
                _ftpServerUrl = value;
            }
        }

        /// <summary>
        /// FTP port property.
        /// </summary>
        [QUARORIODisplay("Port", "Target Location", "FTP port.", Priority = 9, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "FtpPort", CategoryNameSearchValue = "TargetLocation", DisplayDescriptionSearchValue = "FtpPort2", ContainsDefaultValue = true)]
        [QUARORIOEnumGroup(new string[] { FTP_SETTINGS }, Priority = 9)]
        public int FtpPort
        {
            get
            {
                return _ftpPort;
            }
            // The default of 21 is also what SetXml uses when the FtpPort element is empty.
            set
            {
                _ftpPort = value;
            }
        }

        /// <summary>
        /// FTP user name property.
        /// </summary>
        [QUARORIODisplay("User Name", "Target Location", "FTP user name.", Priority = 8, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "FtpUserName", CategoryNameSearchValue = "TargetLocation", DisplayDescriptionSearchValue = "FtpUserName2")]
        [QUARORIOEnumGroup(new string[] { FTP_SETTINGS }, Priority = 9)]
        public string FtpUserName
        {
            get
            {
                return _ftpUserName;
            }
            set
            {
                _ftpUserName = value;
            }
        }

        /// <summary>
        /// FTP password property.
        /// </summary>
        [QUARORIODisplay("Password", "Target Location", "FTP password.", Priority = 7, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "FtpPassword", CategoryNameSearchValue = "TargetLocation", DisplayDescriptionSearchValue = "FtpPassword2", MaskPassword = true)]
        [QUARORIOEnumGroup(new string[] { FTP_SETTINGS }, Priority = 9)]
        public string FtpPassword
        {
            get
            {
                return _ftpPassword;
            }
            set
            {
                _ftpPassword = value;
            }
        }

        /// <summary>
        /// FTP number of retries property.
        /// </summary>
        [QUARORIODisplay("FTP Number of Retries", "Target Location", "FTP number of retries.", Priority = 6, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "FtpNumberOfRetries", CategoryNameSearchValue = "TargetLocation", DisplayDescriptionSearchValue = "FtpNumberOfRetries2", ContainsDefaultValue = true)]
        [QUARORIOEnumGroup(new string[] { FTP_SETTINGS }, Priority = 9)]
        public int FtpNumberOfRetries
        {
            get
            {
                return _ftpNumberOfRetries;
            }
            // The default of 3 is also what SetXml uses when the FtpNumberOfRetries element is
            // empty.
            set
            {
                _ftpNumberOfRetries = value;
            }
        }

        /// <summary>
        /// FTP target directory property.
        /// </summary>
        [QUARORIODisplay("FTP Target Directory", "Target Location", "FTP target directory.", Priority = 5, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "FtpTargetDirectory", CategoryNameSearchValue = "TargetLocation", DisplayDescriptionSearchValue = "FtpTargetDirectory2")]
        [QUARORIOEnumGroup(new string[] { FTP_SETTINGS }, Priority = 9)]
        public string FtpTargetDirectory
        {
            get
            {
                return _ftpTargetDirectory;
            }
            set
            {
                // Every assignment passes through CheckFtpDownloadTargetDirPath, so the stored
                // value has backslashes turned into slashes, doubled slashes collapsed and spaces
                // next to inner slashes removed. SetXml writes _ftpTargetDirectory directly, so a
                // loaded value is stored exactly as saved, without this normalization. The value
                // must not be null, because the helper calls TrimStart on it.
                _ftpTargetDirectory = CheckFtpDownloadTargetDirPath(value);
            }
        }

        /// <summary>
        /// Network location property.
        /// </summary>
        [QUARORIODisplay("Network Location", "Target Location", "Exported jobs will be automatically saved to the target folder, which must be accessible on the network."
           , Priority = 4, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "NetworkLocation", CategoryNameSearchValue = "TargetLocation", DisplayDescriptionSearchValue = "NetwotkLocation_Description")]
        [QUARORIOEnumGroup(new string[] { NETWORK_SETTINGS }, Priority = 9)]
        public DirectoryInfo NetworkLocationInfo
        {
            get
            {
                // A null or empty NetworkLocation falls back to the ImportJob folder under the
                // suite app-data path, which is the same path the field starts with, so the editor
                // always gets a directory object.
                if (String.IsNullOrEmpty(NetworkLocation))
                    return new DirectoryInfo(Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), "ImportJob"));
                else
                    return new DirectoryInfo(NetworkLocation);
            }
            set
            {
                // Only FullName is stored, and DirectoryInfo resolves a relative path against the
                // current directory, so the stored string is absolute. When the path is already
                // equal, the assignment is skipped.
                if (NetworkLocation != value.FullName)
                    NetworkLocation = value.FullName;
            }
        }
        /// <summary>
        /// Network location property.
        /// </summary>
        public string NetworkLocation
        {
            get
            {
                return _networkLocation;
            }
            set
            {
                _networkLocation = value;
            }
        }

        /// <summary>
        /// Flow address property.
        /// </summary>
        [QUARORIODisplay("Flow", "Target Location", "Exported jobs will be automatically send to the cloud."
           , Priority = 4, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "Flow", CategoryNameSearchValue = "TargetLocation", DisplayDescriptionSearchValue = "Flow_Description")]
        [QUARORIOEnumGroup(new string[] { FLOW_SETTINGS }, Priority = 9)]
        public string Flow
        {
            get
            {
                return _flowAddress;
            }
            // Flow shares the NetworkLocation XML element with NetworkLocation, so it is saved
            // only while AutomaticTransferType is Flow, and SetXml fills it only in that case.
            set
            {
                _flowAddress = value;
            }
        }

        /// <summary>
        /// Test FTP property.
        /// </summary>
        [QUARORIOViewAttribute("QuarorioCustomButtonViewControl", true, 150, "Name=TestFtp, IndentFromLeft=10, Text=Test FTP"
                         , typeof(QUARORIO.CPTypes.Properties.Resources), "QUARORIORemoteSite_TestFtpBtn_Text", "QUARORIORemoteSite_TestFtpBtn_Text")]
        [QUARORIODisplay("Test FTP Connection", "Target Location", "Test FTP settings.", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "TestFtpBtnName", CategoryNameSearchValue = "TargetLocation", DisplayDescriptionSearchValue = "TestFtpBtnDescription", Priority = 3)]
        [QUARORIOEnumGroup(new string[] { FTP_SETTINGS }, Priority = 9)]
        public string TestFtp
        {
            get
            {
                // Always empty, because this property only serves as a trigger. It is not written
                // to XML, compared in AreEqual or copied.
                return String.Empty;
            }
            set
            {
                // The assigned value is ignored; any assignment, whatever its value, raises
                // RemoteSitesTestInvoked through InvokeTestFtpSettings.
                InvokeTestFtpSettings();
            }
        }

        /// <summary>
        /// Target printer name property.
        /// </summary>
        [QUARORIODisplay("Target Printer", "Target Location", "Target printer name. Job can be imported only if printer with this name exists on system."
            , Priority = 2, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "TargetPrinterName", CategoryNameSearchValue = "TargetLocation", DisplayDescriptionSearchValue = "TargetPrinterName_Description")]
        [QUARORIOEnumGroup(new string[] { TARGET_LOCATION }, Priority = 9)]
        public string TargetPrinterName
        {
            get
            {
                return _targetPrinterName;
            }
            set
            {
                _targetPrinterName = value;
            }
        }

        /// <summary>
        /// Color management property.
        /// </summary>
        [QUARORIODisplay("Color Management", "Export Job Options", "If you select the \"Embed\" option, all used application data will be embedded into the export archive. "
                   + "Use this mode if proof profiles, spot color sets, or control strips used in exported jobs are not available at the target remote site. "
                   + "If you select the \"Link\" option, only the internal database IDs of the used application data are written to the exported job. "
                   + "Use this mode if all used proof profiles, spot color sets, or control strips used in exported jobs are available at the target remote site."
         , Priority = 3, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "ColorManagement", CategoryNameSearchValue = "ExportJobOptions", DisplayDescriptionSearchValue = "ColorManagement_Description")]
        [QUARORIOEnumGroup(new string[] { EXPORT_JOB_OPTIONS }, Priority = 8)]
        public ColorManagementType ColorManagement
        {
            get
            {
                return _colorManagement;
            }
            set
            {
                // Choosing LinkToColorProfiles also forces ReadOnlyJobAndImageSettings to true.
                // Other values leave that flag as it is, so switching back does not clear it.
                // SetXml assigns _colorManagement directly, so loading a linked site keeps the
                // saved read-only value.
                _colorManagement = value;

                // set also the job config to be read only
                if (value == ColorManagementType.LinkToColorProfiles)
                    this.ReadOnlyJobAndImageSettings = true;
            }
        }

        /// <summary>
        /// Password protection property.
        /// </summary>
        [QUARORIODisplay("Job Needs a Password for Import", "Security Options", "Password protection.", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "PasswordProtection", CategoryNameSearchValue = "SecurityOptions", DisplayDescriptionSearchValue = "PasswordProtection2", Priority = 3)]
        [QUARORIOEnumGroup(new string[] { SECURITY_OPTIONS }, Priority = 7)]
        public bool PasswordProtection
        {
            get
            {
                return _passwordProtection;
            }
            set
            {
                _passwordProtection = value;
            }
        }

        /// <summary>
        /// Password property.
        /// </summary>
        [QUARORIODisplay("Enter Password", "Security Options", "Password.", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "Password", CategoryNameSearchValue = "SecurityOptions", DisplayDescriptionSearchValue = "Password2", MaskPassword = true, Priority = 2)]
        [QUARORIOEnumGroup(new string[] { PASSWORD })]
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                // _confirmPassword is not touched here. The two values stay separate for the
                // editor's confirm field, and only Password is written to XML; SetXml restores
                // ConfirmPassword from it.
                _password = value;
            }
        }

        /// <summary>
        /// Confirm password property.
        /// </summary>
        [QUARORIODisplay("Repeat Password", "Security Options", "Password confirmation field.", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "ConfirmPassword", CategoryNameSearchValue = "SecurityOptions", DisplayDescriptionSearchValue = "ConfirmPasswordDescription", MaskPassword = true, Priority = 1)]
        [QUARORIOEnumGroup(new string[] { PASSWORD })]
        public string ConfirmPassword
        {
            get
            {
                // The first read after construction returns _password instead of _confirmPassword
                // and clears _firstLoad; every later read returns _confirmPassword. Example: a
                // site built by Copy from one whose Password is "abc" returns "abc" on its first
                // ConfirmPassword read but "" on the second, because Copy never sets
                // _confirmPassword.
                if (_firstLoad)
                {
                    _firstLoad = false;
                    return _password;
                }
                else
                    return _confirmPassword;
            }
            set
            {
                _confirmPassword = value;
            }
        }

        /// <summary>
        /// Read only job property.
        /// </summary>
        [QUARORIODisplay("Job and Image Settings are Read-Only", "Security Options", "Disable modification after job import.", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "DisableModificationAfterJobImport", CategoryNameSearchValue = "SecurityOptions", DisplayDescriptionSearchValue = "DisableModificationAfterJobImport2", Priority = 0)]
        [QUARORIOEnumGroup(new string[] { READ_ONLY_JOB }, Priority = 6)]
        public bool ReadOnlyJobAndImageSettings
        {
            get
            {
                return _readOnlyJobAndImageSettings;
            }
            set
            {
                // This can be set to false even while ColorManagement is LinkToColorProfiles; only
                // the ColorManagement setter forces it to true, and only at the moment that setter
                // runs.
                _readOnlyJobAndImageSettings = value;
            }
        }

        /// <summary>
        /// Email to address property.
        /// </summary>
        [QUARORIODisplay("To E-mail Address", "E-Mail Notifications", "To e-mail address.", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "ToEmailAddesses", CategoryNameSearchValue = "EMailNotifications", DisplayDescriptionSearchValue = "ReceiverEmailAddesses", Priority = 4)]
        [QUARORIOEnumGroup(new string[] { EMAIL_NOTIFICATION }, Priority = 5)]
        public string EmailTo
        {
            get
            {
                return _emailTo;
            }
            set
            {
                _emailTo = value;
            }
        }

        /// <summary>
        /// Email cc address property.
        /// </summary>
        [QUARORIODisplay("Cc E-mail Address", "E-Mail Notifications", "Carbon copy reciever e-mail addresses", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "CcEmailAddesses", CategoryNameSearchValue = "EMailNotifications", DisplayDescriptionSearchValue = "CarbonCopyRecieverEmailAddresses", Priority = 3)]
        [QUARORIOEnumGroup(new string[] { EMAIL_NOTIFICATION }, Priority = 5)]
        public string EmailCc
        {
            get
            {
                return _emailCc;
            }
            set
            {
                _emailCc = value;
            }
        }

        /// <summary>
        /// Email bcc address property.
        /// </summary>
        [QUARORIODisplay("Bcc E-mail Address", "E-Mail Notifications", "Blind carbon copy reciever e-mail addresses", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "BccEmailAddesses", CategoryNameSearchValue = "EMailNotifications", DisplayDescriptionSearchValue = "BlindCarbonCopyRecieverEmailAddresses", Priority = 2)]
        [QUARORIOEnumGroup(new string[] { EMAIL_NOTIFICATION }, Priority = 5)]
        public string EmailBcc
        {
            get
            {
                return _emailBcc;
            }
            set
            {
                _emailBcc = value;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Testing remote sites have been invoked
        /// </summary>
        public event EventHandler<EventArgs> RemoteSitesTestInvoked;

        #endregion

        #region Public Methods

        /// <summary>
        /// Compares the remote site with a given object (remote site).
        /// </summary>
        /// <returns>True if all remote site fields are equal, false otherwise.</returns>
        public bool AreEqual(IGMGRemoteSite remoteSiteForCompare)
        {
            // Starts as true; a difference in any one of the twenty values compared below makes
            // the result false.
            bool retVal = true;

            // Own fields are compared with the other site's properties. The string comparisons are
            // ordinal and case-sensitive, and null equals only null. Reading the other site's
            // ConfirmPassword returns its Password on a QUARORIORemoteSite whose first-load flag
            // is still set, and the read clears that flag. ID is included, so a result of Copy,
            // which gets a fresh ID, compares unequal to its source.
            if (_automaticTransferType != remoteSiteForCompare.AutomaticTransferType
                || _colorManagement != remoteSiteForCompare.ColorManagement
                || _confirmPassword != remoteSiteForCompare.ConfirmPassword
                || _emailBcc != remoteSiteForCompare.EmailBcc
                || _emailCc != remoteSiteForCompare.EmailCc
                || _emailTo != remoteSiteForCompare.EmailTo
                || _ftpNumberOfRetries != remoteSiteForCompare.FtpNumberOfRetries
                || _ftpPassword != remoteSiteForCompare.FtpPassword
                || _ftpPort != remoteSiteForCompare.FtpPort
                || _ftpServerUrl != remoteSiteForCompare.FtpServerUrl
                || _ftpTargetDirectory != remoteSiteForCompare.FtpTargetDirectory
                || _ftpUserName != remoteSiteForCompare.FtpUserName
                || _id != remoteSiteForCompare.ID
                || _name != remoteSiteForCompare.Name
                || _networkLocation != remoteSiteForCompare.NetworkLocation
                || _flowAddress != remoteSiteForCompare.Flow
                || _password != remoteSiteForCompare.Password
                || _passwordProtection != remoteSiteForCompare.PasswordProtection
                || _readOnlyJobAndImageSettings != remoteSiteForCompare.ReadOnlyJobAndImageSettings
                || _targetPrinterName != remoteSiteForCompare.TargetPrinterName)
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Set the Remote Site data through XML.
        /// </summary>
        /// <param name="xml">XML the data will be put in.</param>
        /// <returns>True if the data was parsed successfully, false otherwise.</returns>
        public bool SetXml(string xml)
        {
            XmlDocument doc = new XmlDocument();
            // LoadXml throws on malformed XML before any field changes. If a parse further down
            // throws, the fields assigned before it keep their new values.
            doc.LoadXml(xml);

            XmlNode idNode = XmlTool.SelectSingleNode(doc, "RemoteSite/ID");
            _id = new Guid(idNode.InnerText);

            XmlNode nameNode = XmlTool.SelectSingleNode(doc, "RemoteSite/Name");
            _name = nameNode.InnerText;

            XmlNode colorManagementNode = XmlTool.SelectSingleNode(doc, "RemoteSite/ColorManagement");
            // The enum is parsed by the name that GetXml writes with ToString. Enum.Parse here is
            // case-sensitive and throws on an unknown name.
            _colorManagement = (ColorManagementType)Enum.Parse(typeof(ColorManagementType), colorManagementNode.InnerText);

            XmlNode automatcTransferNode = XmlTool.SelectSingleNode(doc, "RemoteSite/AutomaticTransfer");
            // This must be read before the NetworkLocation element, because its value decides
            // which field that element fills.
            _automaticTransferType = (AutomaticTransferType)Enum.Parse(typeof(AutomaticTransferType), automatcTransferNode.InnerText);

            XmlNode ftpServerUrl = XmlTool.SelectSingleNode(doc, "RemoteSite/FtpServerUrl");
            _ftpServerUrl = ftpServerUrl.InnerText;

            XmlNode ftpPortNode = XmlTool.SelectSingleNode(doc, "RemoteSite/FtpPort");
            // An empty element falls back to 21, the field default, instead of letting int.Parse
            // throw.
            if (String.IsNullOrEmpty(ftpPortNode.InnerText))
                _ftpPort = 21;
            else
                _ftpPort = int.Parse(ftpPortNode.InnerText);

            XmlNode ftpUserNameNode = XmlTool.SelectSingleNode(doc, "RemoteSite/FtpUserName");
            _ftpUserName = ftpUserNameNode.InnerText;

            XmlNode ftpPasswordNode = XmlTool.SelectSingleNode(doc, "RemoteSite/FtpPassword");
            _ftpPassword = ftpPasswordNode.InnerText;

            XmlNode ftpNumberOfRetriesNode = XmlTool.SelectSingleNode(doc, "RemoteSite/FtpNumberOfRetries");
            // An empty element falls back to 3, the field default, instead of letting int.Parse
            // throw.
            if (String.IsNullOrEmpty(ftpNumberOfRetriesNode.InnerText))
                _ftpNumberOfRetries = 3;
            else
                _ftpNumberOfRetries = int.Parse(ftpNumberOfRetriesNode.InnerText);

            XmlNode ftpTargetDirNode = XmlTool.SelectSingleNode(doc, "RemoteSite/FtpTargetDir");
            // The saved element name is FtpTargetDir. The value bypasses the FtpTargetDirectory
            // setter, so it is not normalized.
            _ftpTargetDirectory = ftpTargetDirNode.InnerText;

            XmlNode networkLocationNode = XmlTool.SelectSingleNode(doc, "RemoteSite/NetworkLocation");

            // A Flow site loads the element into _flowAddress, and any other site loads it into
            // _networkLocation. The field that is not chosen keeps whatever value it had before
            // the call.
            if (this._automaticTransferType == AutomaticTransferType.Flow)
                _flowAddress = networkLocationNode.InnerText;
            else
                _networkLocation = networkLocationNode.InnerText;

            XmlNode emailToNode = XmlTool.SelectSingleNode(doc, "RemoteSite/EmailTo");
            _emailTo = emailToNode.InnerText;

            XmlNode emailCcNode = XmlTool.SelectSingleNode(doc, "RemoteSite/EmailCc");
            _emailCc = emailCcNode.InnerText;

            XmlNode emailBccNode = XmlTool.SelectSingleNode(doc, "RemoteSite/EmailBcc");
            _emailBcc = emailBccNode.InnerText;

            XmlNode passwordProtectionNode = XmlTool.SelectSingleNode(doc, "RemoteSite/PasswordProtection");
            // bool.Parse accepts the "True" and "False" that GetXml writes, in any letter case.
            _passwordProtection = bool.Parse(passwordProtectionNode.InnerText);

            XmlNode passwordNode = XmlTool.SelectSingleNode(doc, "RemoteSite/Password");
            _password = passwordNode.InnerText;

            // ConfirmPassword is not saved, so it is set equal to the loaded password; the editor
            // then shows matching values. _firstLoad is not reset, but its first read would return
            // the same value anyway.
            _confirmPassword = _password;

            XmlNode readOnlySettingNode = XmlTool.SelectSingleNode(doc, "RemoteSite/ReadOnlySettings");
            _readOnlyJobAndImageSettings = bool.Parse(readOnlySettingNode.InnerText);

            XmlNode targetPrinterNameNode = XmlTool.SelectSingleNode(doc, "RemoteSite/TargetPrinterName");
            // Only this element may be missing; when it is, the current value stays, which is
            // empty on a new instance.
            if (targetPrinterNameNode != null)
            {
                _targetPrinterName = targetPrinterNameNode.InnerText;
            }

            // Every path that returns gives true; malformed or unparsable input throws instead of
            // returning false.
            return true;
        }

        /// <summary>
        /// Get the Remote Site data in XML.
        /// </summary>
        /// <returns>The data in XML.</returns>
        public string GetXml()
        {
            string xmlString = String.Empty;
            XmlTextWriterString xtw = new XmlTextWriterString();
            xtw.WriteStartDocument();

            xtw.WriteStartElement("RemoteSite");

            // Guid.ToString uses the hyphenated "D" format, which the Guid constructor in SetXml
            // reads back.
            xtw.WriteElementString("ID", _id.ToString());
            // Name and TargetPrinterName are trimmed, while the other strings, passwords included,
            // are written verbatim.
            xtw.WriteElementString("Name", _name.Trim());

            xtw.WriteElementString("ColorManagement", _colorManagement.ToString());
            // Enums are written by member name so that Enum.Parse in SetXml can map them back.
            xtw.WriteElementString("AutomaticTransfer", _automaticTransferType.ToString());

            xtw.WriteElementString("FtpServerUrl", _ftpServerUrl);
            xtw.WriteElementString("FtpPort", _ftpPort.ToString());
            xtw.WriteElementString("FtpUserName", _ftpUserName);
            xtw.WriteElementString("FtpPassword", _ftpPassword);
            xtw.WriteElementString("FtpNumberOfRetries", _ftpNumberOfRetries.ToString());
            xtw.WriteElementString("FtpTargetDir", _ftpTargetDirectory);

            // One element holds both targets. Only the value that matches the current transfer
            // type is saved, and SetXml routes it back with the same test.
            if (_automaticTransferType == AutomaticTransferType.Flow)
                xtw.WriteElementString("NetworkLocation", _flowAddress);
            else
                xtw.WriteElementString("NetworkLocation", _networkLocation);

            xtw.WriteElementString("EmailTo", _emailTo);
            xtw.WriteElementString("EmailCc", _emailCc);
            xtw.WriteElementString("EmailBcc", _emailBcc);
            // bool.ToString yields "True" or "False", which bool.Parse in SetXml accepts.
            xtw.WriteElementString("PasswordProtection", _passwordProtection.ToString());
            // The element name comes from the PASSWORD constant, which must match the
            // "RemoteSite/Password" path in SetXml. ConfirmPassword has no element.
            xtw.WriteElementString(PASSWORD, _password);
            xtw.WriteElementString("ReadOnlySettings", this._readOnlyJobAndImageSettings.ToString());
            xtw.WriteElementString("TargetPrinterName", _targetPrinterName.Trim());

            xtw.WriteEndElement();
            xtw.WriteEndDocument();
            xtw.Close();

            xmlString = xtw.GetXml();

            return xmlString;
        }
        /// <summary>
        /// Return copy off remote site
        /// </summary>
        public IGMGRemoteSite Copy()
        {
            // The default constructor gives the copy a fresh ID. ConfirmPassword is not copied, so
            // the copy's first ConfirmPassword read returns its Password and every later read
            // returns an empty string.
            QUARORIORemoteSite copy = new QUARORIORemoteSite();

            copy.Name = Name;
            copy.AutomaticTransferType = AutomaticTransferType;
            // This goes through the setter, so LinkToColorProfiles forces read-only to true here.
            // The ReadOnlyJobAndImageSettings assignment below then overwrites it, so the copy
            // ends with the source's flag.
            copy.ColorManagement = ColorManagement;
            copy.EmailBcc = EmailBcc;
            copy.EmailCc = EmailCc;
            copy.EmailTo = EmailTo;
            copy.FtpNumberOfRetries = FtpNumberOfRetries;
            copy.FtpPassword = FtpPassword;
            copy.FtpPort = FtpPort;
            copy.FtpServerUrl = FtpServerUrl;
            // Assigned through the setter, so the value is normalized again by
            // CheckFtpDownloadTargetDirPath, and a directory loaded raw by SetXml may come out
            // changed.
            copy.FtpTargetDirectory = FtpTargetDirectory;
            copy.FtpUserName = FtpUserName;
            // NetworkLocation and Flow are both copied, whichever transfer type is active.
            copy.NetworkLocation = NetworkLocation;
            copy.Flow = Flow;
            copy.Password = Password;
            copy.PasswordProtection = PasswordProtection;
            copy.ReadOnlyJobAndImageSettings = ReadOnlyJobAndImageSettings;
            copy.TargetPrinterName = _targetPrinterName;

            return copy;
        }

        /// <summary>
        /// Clones thr QUARORIORemoteSite instance.
        /// </summary>
        /// <returns>New QUARORIORemoteSite instance.</returns>
        public object Clone()
        {
            // The copy constructor keeps the same ID and copies ConfirmPassword, unlike Copy. The
            // result is typed object, as ICloneable requires.
            return new QUARORIORemoteSite((IGMGRemoteSite)this);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor that initialize id to a valid Guid.
        /// </summary>
        public QUARORIORemoteSite()
        {
            // A fresh Guid gives every new site its own ID until SetXml or a caller replaces it.
            _id = Guid.NewGuid();
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="source">Source IGMGRemoteSite.</param>
        public QUARORIORemoteSite(IGMGRemoteSite source)
        {
            // Fields are assigned directly, which skips the ColorManagement side effect and the
            // FtpTargetDirectory normalization, so values arrive exactly as the source reports
            // them. Event subscribers are not copied, and _firstLoad starts as true.
            _id = source.ID;
            _automaticTransferType = source.AutomaticTransferType;
            _colorManagement = source.ColorManagement;
            _emailBcc = source.EmailBcc;
            _emailCc = source.EmailCc;
            _emailTo = source.EmailTo;
            _ftpNumberOfRetries = source.FtpNumberOfRetries;
            _ftpPassword = source.FtpPassword;
            _ftpPort = source.FtpPort;
            _ftpServerUrl = source.FtpServerUrl;
            _ftpTargetDirectory = source.FtpTargetDirectory;
            _ftpUserName = source.FtpUserName;
            _name = source.Name;
            _networkLocation = source.NetworkLocation;
            _flowAddress = source.Flow;
            _password = source.Password;
            // Reading the source's ConfirmPassword clears the source's first-load flag if it was
            // still set, and in that case yields the source's Password.
            _confirmPassword = source.ConfirmPassword;
            _passwordProtection = source.PasswordProtection;
            _readOnlyJobAndImageSettings = source.ReadOnlyJobAndImageSettings;
            _targetPrinterName = source.TargetPrinterName;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Parse provided from user ftp target directory and eliminate existing "/ \ \\ //" combinations that lead to surprises in later file path construct
        /// </summary>
        /// <param name="value">ftp target directory provided by user</param>
        /// <returns></returns>
        private string CheckFtpDownloadTargetDirPath(string value)
        {
            // remove white space from beginning of the directory path
            string tempValue = value.TrimStart();

            // eliminate existing "/ \ \\ //" combinations that lead to surprises in later file path construct
            while (tempValue.Contains(@"/\") || tempValue.Contains(@"\"))
            {
                // "/\" collapses to one slash, then every other backslash becomes a slash, so no
                // backslash survives this loop. Example: "\data\/in" becomes "/data//in".
                tempValue = tempValue.Replace(@"/\", "/");
                tempValue = tempValue.Replace(@"\", "/");
            }
            while (tempValue.Contains("//") || tempValue.Contains(@"\\"))
            {
                // One Replace pass turns "///" into "//", which is why this loops. Example:
                // "a///b" gives "a//b" and then "a/b".
                tempValue = tempValue.Replace("//", "/");
                tempValue = tempValue.Replace(@"\\", "/");
            }
            // eliminate existing " /" combinations that lead to surprises in later file path construct
            if (tempValue.Length >= 1)
            {
                StringBuilder stringbuilderValue = new StringBuilder(tempValue);
                // This clears a space at index 1 whatever character precedes it, because the scan
                // below starts at index 1 and never looks past a slash at index 0. Example: "/ in"
                // becomes "/in".
                if (stringbuilderValue.Length > 1 && stringbuilderValue[1] == ' ')
                {
                    // Spaces are marked with '\0' instead of being removed, so indexes stay valid
                    // during the scan; the markers are stripped afterward.
                    stringbuilderValue[1] = '\0';
                }
                for (int i = 1; i < tempValue.Length; i++)
                {
                    if (stringbuilderValue[i] == '/')
                    {
                        try
                        {
                            // Only inner slashes are handled. A trailing slash is excluded so that
                            // i + 1 stays in range, which means a space before it survives, e.g.
                            // "in /" stays "in /".
                            if (i != 0 && i != stringbuilderValue.Length - 1)
                            {
                                // Spaces already marked show as '\0', not ' ', so each space is
                                // cleared at most once. Example: "a / b" becomes "a\0/\0b" and
                                // then "a/b".
                                if (stringbuilderValue[i - 1] == ' ')
                                {
                                    stringbuilderValue[i - 1] = '\0';
                                }
                                if (stringbuilderValue[i + 1] == ' ')
                                {
                                    stringbuilderValue[i + 1] = '\0';
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                tempValue = stringbuilderValue.ToString();

                // One Replace removes every marker, so this loop finishes after a single pass.
                while (tempValue.Contains("\0"))
                    tempValue = tempValue.Replace("\0", "");
            }
            // eliminate existing "/ \ \\ //" combinations that lead to surprises in later file path construct
            while (tempValue.Contains("//") || tempValue.Contains(@"\\"))
            {
                // Removing spaces can bring slashes together, e.g. "a/ /b" becomes "a//b" once the
                // markers are stripped, so the collapse runs again and gives "a/b".
                tempValue = tempValue.Replace("//", "/");
                tempValue = tempValue.Replace(@"\\", "/");
            }
            // Only leading whitespace is trimmed, so a trailing space survives. Example: "  \data\
            // /in " comes out as "/data/in ".
            return tempValue;
        }

        /// <summary>
        /// Invoke the TestFtp event.
        /// </summary>
        private void InvokeTestFtpSettings()
        {
            // With no subscribers nothing happens; otherwise handlers get this site as sender and
            // an empty EventArgs.
            if (RemoteSitesTestInvoked != null)
                RemoteSitesTestInvoked(this, new EventArgs());
        }

        #endregion
    }
    #endregion
}
