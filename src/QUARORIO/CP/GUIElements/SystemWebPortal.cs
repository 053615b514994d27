/*
 * Shows the Amazon service settings in a property page under one "Settings" category, and tracks a
 * licensed flag kept in the system info table. Init reads and caches the flag. UpdateProperties
 * reads it again and compares it with the cache, updating the cache and returning true only when
 * the value has changed.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Tools;
using QUARORIO.CPTypes.Common;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.GUIElements
{
    public class SystemWebPortal : SystemPageBase
    {
        /// <summary>
        /// Cached licensed value, seeded in Init and compared in UpdateProperties.
        /// </summary>
        private string CpGoLincensed = string.Empty;

        public const string AmazonServiceSettingsId = "AmazonServiceSettings";
        public const string AmazonServiceSettingsCpGoLicensedKey = "ColorProof GO Licensed";

        #region SystemPageBase Members
        public override void Init(ICPSystem cpSystem)
        {
            base.Init(cpSystem);

            // Seeding here means a later UpdateProperties call reports a change only when the
            // stored value differs from this read.
            _cpSystem.SystemPools.InfoTablePool.ReadInfo(AmazonServiceSettingsId, AmazonServiceSettingsCpGoLicensedKey,
                out CpGoLincensed);
        }   

        protected override QUARORIOPropertyPage GetPropertyObject()
        {
            List<string> categories = new List<string> { "Settings" };
            return new QUARORIOPropertyPage(new object[] { _cpSystem.AmazonService.Settings }, (Type)null, (string[])null, false, categories.ToArray(), (string[])null);
        }

        protected override bool UpdateProperties()
        {
            string cpGoLicensed = string.Empty;
            _cpSystem.SystemPools.InfoTablePool.ReadInfo(AmazonServiceSettingsId, AmazonServiceSettingsCpGoLicensedKey,
                out cpGoLicensed);

            // The comparison ignores case, so "True" against "true" counts as unchanged and
            // returns false.
            if (string.Compare(CpGoLincensed, cpGoLicensed, true) != 0)
            {
                CpGoLincensed = cpGoLicensed;
                return true;
            }

            return false;
        }

        public override SystemTabPageType SystemTabPageType
        {
            get
            {
                return SystemTabPageType.WebPortal;
            }
        }

        #endregion
    } 
}
