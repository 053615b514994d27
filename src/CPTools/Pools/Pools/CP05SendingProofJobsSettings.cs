/*
 * Keeps one setting, the address that receives notifications from remote sites, both in memory and
 * in the database info table under a fixed id and key. Init loads it, and
 * UpdateReceivingEmailNotificationsFromRemoteSites changes memory and database together.
 */
using System;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Db;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// Settings for sending proof jobs to remote sites: the address that receives their
    /// notifications, kept in the database info table.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CP05SendingProofJobsSettings : ICP05SendingProofJobsSettings
    {
        private const string DbInfoId = "CP05SendingProofJobsSettings";
        private const string EmailAddressKey = "EmailAddress";

        private readonly IDbCommon _dbCommon;
        private readonly IProductInfo _productInfo;

        public CP05SendingProofJobsSettings(IDbCommon dbCommon, IProductInfo productInfo)
        {
            _dbCommon = dbCommon;
            _productInfo = productInfo;
        }

        public event EventHandler<EventArgs> RemoteSitesEditInvoked;

        public string EmailAddress { get; set; }


        public void Init()
        {
            string value;
            // When there is no database or the read fails, EmailAddress keeps its current value,
            // which is null until something sets it.
            if (_dbCommon != null && _dbCommon.ReadDbInfo(DbInfoId, EmailAddressKey, out value))
                EmailAddress = value;
        }

        public void UpdateReceivingEmailNotificationsFromRemoteSites(string emailAddress)
        {
            EmailAddress = emailAddress;
            // A null address is stored as an empty string, while the property itself keeps the
            // null.
            _dbCommon?.WriteDbInfo(DbInfoId, EmailAddressKey, emailAddress ?? string.Empty);
        }
    }
}
