/*
 * Holds the outgoing mail settings in memory and mirrors them to the database info table under one
 * section id, one key per setting. The constructor creates the OAuth2 helper and then loads the
 * stored values through Init. UpdateCP05EmailSettings replaces all six values and writes them
 * back. Without a database object, reads find nothing and writes are skipped.
 */
using System;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Db;
using QUARORIO.Shared.Tools.Net.Email.OAuth2;

namespace CPTools.Pools.Base
{
    /// <summary>
    /// The outgoing mail server settings, kept in the database info table; OAuth2 sign-in for the
    /// providers that need it.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CP05EmailBase : ICP05EmailSettings
    {
        private const string DbInfoId = "CP05EmailSettings";

        protected readonly IDbCommon2 _dbCommon;
        protected readonly IProductInfo _productInfo;

        public CP05EmailBase(IDbCommon2 dbCommon, IProductInfo productInfo)
        {
            _dbCommon = dbCommon;
            _productInfo = productInfo;
            oAuth = new OAuth2Base(dbCommon);
            Init();
        }

        public IOAuth2Base oAuth { get; set; }

        public string SmtpServer { get; set; }
        public int SmtpPort { get; set; } = 25;
        public string UserName { get; set; }
        public string Password { get; set; }
        public string SenderEmailAddress { get; set; }
        public bool UseSSL { get; set; }

        /// <summary>
        /// A sender and either a mail server or an OAuth2 sign-in are set.
        /// </summary>
        public bool IsValidEmailSettings
        {
            get
            {
                if (string.IsNullOrEmpty(SenderEmailAddress))
                    return false;
                // A sender with a server and port 25 is valid, and so is a sender with no server
                // but an OAuth2 token; port 0 needs the token.
                return (!string.IsNullOrEmpty(SmtpServer) && SmtpPort > 0) || oAuth?.tokenResponse != null;
            }
        }

        /// <summary>
        /// Reads the stored settings; a value never stored keeps its default.
        /// </summary>
        public void Init()
        {
            // Only a missing key gives null; a value stored as empty text comes back empty and
            // replaces the default.
            SmtpServer = Read("SmtpServer") ?? SmtpServer;
            UserName = Read("UserName") ?? UserName;
            Password = Read("Password") ?? Password;
            SenderEmailAddress = Read("SenderEmailAddress") ?? SenderEmailAddress;
            // A number or flag that is missing or unparseable keeps its current value.
            if (int.TryParse(Read("SmtpPort"), out int port))
                SmtpPort = port;
            if (bool.TryParse(Read("UseSSL"), out bool useSsl))
                UseSSL = useSsl;
        }

        public void UpdateCP05EmailSettings(string smtpServerAddress, string userName, string password, string senderEmailAddress, int smtpPort, bool useSSL)
        {
            SmtpServer = smtpServerAddress;
            UserName = userName;
            Password = password;
            SenderEmailAddress = senderEmailAddress;
            SmtpPort = smtpPort;
            UseSSL = useSSL;

            Write("SmtpServer", SmtpServer);
            Write("UserName", UserName);
            Write("Password", Password);
            Write("SenderEmailAddress", SenderEmailAddress);
            Write("SmtpPort", SmtpPort.ToString());
            // Stored as "True"/"False", which bool.TryParse reads back in Init.
            Write("UseSSL", UseSSL.ToString());
        }

        private string Read(string key)
        {
            string value;
            return _dbCommon != null && _dbCommon.ReadDbInfo(DbInfoId, key, out value) ? value : null;
        }

        private void Write(string key, string value)
        {
            // Null is stored as empty text.
            _dbCommon?.WriteDbInfo(DbInfoId, key, value ?? string.Empty);
        }
    }
}
