using System;
using System.Collections.Generic;
using System.Xml;

using QUARORIO.CPTypes.DB;

namespace QUARORIO.Db
{
    /// <summary>
    /// The IDbCommon/IDbCommon2 members of DbLocal that hand on to the table accessors: each call
    /// reads with a read-only access of its own, or writes in a transaction of its own that is
    /// committed only when the accessor succeeds.
    /// </summary>
    public abstract partial class DbLocal
    {
        public bool UseLegacySql
        {
            get { return Factory.Adaption.UseLegacySql; }
        }

        #region DbInfo

        public bool ReadDbInfo(string id, string key, out string value)
        {
            return TransactionRepeater.Run<bool, string>(false, out value, (out string localValue) =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    return DbUtil.ReadInfo(selector, _pathTranslator, id, key, out localValue);
            });
        }

        public bool ReadAllDetails(string key, out IDictionary<string, string> details, out IDictionary<Guid, string> ids)
        {
            return TransactionRepeater.Run<bool, IDictionary<string, string>, IDictionary<Guid, string>>(false, out details, out ids,
                (out IDictionary<string, string> localDetails, out IDictionary<Guid, string> localIds) =>
                {
                    using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                        return DbUtil.ReadAllDetails(selector, _pathTranslator, key, out localDetails, out localIds);
                });
        }

        public bool ReadAllTitles(out List<string> titles)
        {
            return TransactionRepeater.Run<bool, List<string>>(false, out titles, (out List<string> localTitles) =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    return DbUtil.ReadAllTitles(selector, out localTitles);
            });
        }

        public bool WriteDbInfo(string id, string key, string value)
        {
            return RunModify(accessor => DbUtil.WriteInfo(accessor, id, key, value));
        }

        #endregion

        #region Types and patterns

        public bool GetNativeTypes(ref string typesXML)
        {
            return RunRead(ref typesXML, selector => { string xml; return DbFileTypes.GetNativeTypes(selector, out xml) ? xml : null; });
        }

        public bool GetImageTypes(ref string typesXML)
        {
            return RunRead(ref typesXML, selector => { string xml; return DbFileTypes.GetImageTypes(selector, out xml) ? xml : null; });
        }

        public bool GetImageTypesForPattern(Guid patternID, ref string typesXML)
        {
            return RunRead(ref typesXML, selector => { string xml; return DbFileTypes.GetImageTypesForPattern(selector, patternID, out xml) ? xml : null; });
        }

        public bool GetPatterns(ref string patternsXML)
        {
            return RunRead(ref patternsXML, selector => { string xml; return DbPattern.GetPatterns(selector, out xml) ? xml : null; });
        }

        public bool GetPatternsForImageType(Guid imageTypeID, ref string patternsXML)
        {
            return RunRead(ref patternsXML, selector => { string xml; return DbPattern.GetPatterns(selector, imageTypeID, out xml) ? xml : null; });
        }

        #endregion

        #region Channel mapping rules

        public bool GetChannelMapingRuleSets(ref string channelMappingRulesXML)
        {
            return RunRead(ref channelMappingRulesXML, selector => { string xml = null; return ChannelMapingRulesAccess.GetChannelMapingRuleSets(selector, ref xml) ? xml : null; });
        }

        public bool GetSingleChannelMapingRuleSet(Guid id, ref string channelMappingRulesXML)
        {
            return RunRead(ref channelMappingRulesXML, selector => { string xml = null; return ChannelMapingRulesAccess.GetSingleChannelMapingRuleSet(selector, id, ref xml) ? xml : null; });
        }

        public bool AddChannelMappingRuleSet(XmlDocument channelMappingRuleXML)
        {
            return RunModify(accessor => ChannelMapingRulesAccess.AddChannelMappingRuleSet(accessor, channelMappingRuleXML));
        }

        public bool RemoveChannelMappingRuleSet(Guid id)
        {
            return RunModify(accessor => ChannelMapingRulesAccess.RemoveChannelMappingRuleSet(accessor, id));
        }

        public bool UpdateChannelMappingRuleSet(XmlDocument channelMappingRuleXML)
        {
            return RunModify(accessor => ChannelMapingRulesAccess.UpdateChannelMappingRuleSet(accessor, channelMappingRuleXML));
        }

        #endregion

        #region Smart hotfolder rules

        public bool GetSmartHotfolderRuleSets(ref string smartHotfolderRulesXML)
        {
            return RunRead(ref smartHotfolderRulesXML, selector => { string xml = null; return SmartHotfolderRulesAccess.GetSmartHotfolderRuleSets(selector, ref xml) ? xml : null; });
        }

        public bool GetSingleSmartHotfolderRuleSet(Guid id, ref string smartHotfolderRulesXML)
        {
            return RunRead(ref smartHotfolderRulesXML, selector => { string xml = null; return SmartHotfolderRulesAccess.GetSingleSmartHotfolderRuleSet(selector, id, ref xml) ? xml : null; });
        }

        public bool AddSmartHotfolderRuleSet(XmlDocument smartHotfolderRuleXML)
        {
            return RunModify(accessor => SmartHotfolderRulesAccess.AddSmartHotfolderRuleSet(accessor, smartHotfolderRuleXML));
        }

        public bool RemoveSmartHotfolderRuleSet(Guid id)
        {
            return RunModify(accessor => SmartHotfolderRulesAccess.RemoveSmartHotfolderRuleSet(accessor, id));
        }

        public bool UpdateSmartHotfolderRuleSet(XmlDocument smartHotfolderRuleXML)
        {
            return RunModify(accessor => SmartHotfolderRulesAccess.UpdateSmartHotfolderRuleSet(accessor, smartHotfolderRuleXML));
        }

        public bool IfExistRuleWithSameName(string name)
        {
            return TransactionRepeater.Run<bool>(false, () =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    return SmartHotfolderRulesAccess.IsExistRuleWithSameName(selector, name);
            });
        }

        #endregion

        #region FTP hotfolder jobs and remote sites

        public bool GetJobsInFTPHotfolder(ref string jobsInFtpHotfolderXML)
        {
            return RunRead(ref jobsInFtpHotfolderXML, selector => { string xml = null; return JobInFTPHotfolderAccess.GetJobsInFTPHotfolder(selector, ref xml) ? xml : null; });
        }

        public bool UpdateJobInFTPHotfolder(string jobInFtpHotfolderXML, bool isUpdate)
        {
            return RunModify(accessor => JobInFTPHotfolderAccess.UpdateJobInFTPHotfolder(accessor, jobInFtpHotfolderXML, isUpdate));
        }

        public bool RemoveJobInFTPHotfolder(Guid id)
        {
            return RunModify(accessor => JobInFTPHotfolderAccess.RemoveJobInFTPHotfolder(accessor, id));
        }

        public bool GetRemoteSites(ref string remoteSitesXML)
        {
            return RunRead(ref remoteSitesXML, selector => { string xml = null; return RemoteSitesAccess.GetRemoteSites(selector, ref xml) ? xml : null; });
        }

        public bool UpdateRemoteSite(string remoteSiteXML, bool isUpdate)
        {
            return RunModify(accessor => RemoteSitesAccess.UpdateRemoteSite(accessor, remoteSiteXML, isUpdate));
        }

        public bool RemoveRemoteSite(Guid id)
        {
            return RunModify(accessor => RemoteSitesAccess.RemoveRemoteSite(accessor, id));
        }

        #endregion

        #region Entity conversion rules

        public bool GetEntityConversionRules(out string entityConversionRulesXml)
        {
            return TransactionRepeater.Run<bool, string>(false, out entityConversionRulesXml, (out string xml) =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    return EntityConversionRules.GetEntityConversionRules(selector, out xml).Succeeded;
            });
        }

        public bool GetEntityConversionRelationRules(out string entityConversionRelationRulesXml)
        {
            return TransactionRepeater.Run<bool, string>(false, out entityConversionRelationRulesXml, (out string xml) =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    return EntityConversionRules.GetEntityConversionRelationRules(selector, out xml).Succeeded;
            });
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Runs a read; the reader gives the XML, or null when it fails. The ref value is set only
        /// on success.
        /// </summary>
        private bool RunRead(ref string xml, Func<IDbReadonly, string> read)
        {
            string result = TransactionRepeater.Run<string>((string)null, () =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    return read(selector);
            });
            if (result == null)
                return false;
            xml = result;
            return true;
        }

        /// <summary>
        /// Runs a change in a transaction of its own, committed only when it succeeds.
        /// </summary>
        private bool RunModify(Func<IDbModify, bool> modify)
        {
            return TransactionRepeater.Run<bool>(false, () =>
            {
                using (IDbCommitableModify accessor = Factory.BeginTransaction())
                {
                    if (!modify(accessor))
                        return false;
                    accessor.Commit();
                    return true;
                }
            });
        }

        #endregion
    }
}
