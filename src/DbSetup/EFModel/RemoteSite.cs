namespace DbSetup.EFModel
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// Table RemoteSite
    /// </summary>
    public class RemoteSite
    {
        #region Properties

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>Primary key - auto generated unique id</value>
        public Guid ID { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name of the remote site (profile)</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [color management].
        /// </summary>
        /// <value>A value indicating which colormanagment is used</value>
        public string ColorManagement { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [automatic transfer].
        /// </summary>
        /// <value>A value indicating if an automatical transfer is enabled</value>
        public string AutomaticTransfer { get; set; }

        /// <summary>
        /// Gets or sets the FTP server URL.
        /// </summary>
        /// <value>The FTP settings (server url, port, username, password)</value>
        public string FtpServerUrl { get; set; }

        /// <summary>
        /// Gets or sets the FTP port.
        /// </summary>
        /// <value>The FTP port.</value>
        public int? FtpPort { get; set; }

        /// <summary>
        /// Gets or sets the name of the FTP user.
        /// </summary>
        /// <value>The name of the FTP user.</value>
        public string FtpUserName { get; set; }

        /// <summary>
        /// Gets or sets the FTP password.
        /// </summary>
        /// <value>The FTP password.</value>
        public string FtpPassword { get; set; }

        /// <summary>
        /// Gets or sets the FTP number of retries.
        /// </summary>
        /// <value>The FTP number of retries.</value>
        public int? FtpNumberOfRetries { get; set; }

        /// <summary>
        /// Gets or sets the FTP target dir.
        /// </summary>
        /// <value>The FTP target dir.</value>
        public string FtpTargetDir { get; set; }

        /// <summary>
        /// Gets or sets the network location.
        /// </summary>
        /// <value>The network location.</value>
        public string NetworkLocation { get; set; }

        /// <summary>
        /// Gets or sets the email to.
        /// </summary>
        /// <value>The email to.</value>
        public string EmailTo { get; set; }

        /// <summary>
        /// Gets or sets the email cc.
        /// </summary>
        /// <value>The email cc.</value>
        public string EmailCc { get; set; }

        /// <summary>
        /// Gets or sets the email BCC.
        /// </summary>
        /// <value>The email BCC.</value>
        public string EmailBcc { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [password protection].
        /// </summary>
        /// <value>A value indicating whether [password protection].</value>
        public bool? PasswordProtection { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [read only settings].
        /// </summary>
        /// <value>A value indicating whether [read only settings].</value>
        public bool? ReadOnlySettings { get; set; }

        /// <summary>
        /// Gets or sets the name of the target printer.
        /// </summary>
        /// <value>The name of the target printer.</value>
        public string TargetPrinterName { get; set; }
        #endregion
    }
}
