/*
 * Loads one channel mapping rule set by name or by id and turns its stored XML into a
 * ChannelMappingRuleEntity. Each public Get runs its work through Run and opens a read-only access
 * for it. The private overloads fill a string from GetSingleChannelMapingRuleSet, and GetForXml
 * decides the result from that string alone. A null or empty string gives null rather than an
 * empty entity.
 */
using System;
using System.Runtime.InteropServices;
using BasicTools.Interfaces;
using BasicTools.Logging;
using QUARORIO.CPTypes.Classes;
using static QUARORIO.Db.ChannelMapingRulesAccess;
using static QUARORIO.Db.TransactionRepeater;

namespace QUARORIO.Db.Entities
{
    [ComVisible(false), Log("ChannelMappingRule")]
    public class DbChannelMappingRule : Utilities.DbEntity<ChannelMappingRuleEntity>, IDbChannelMappingRule
    {
        public DbChannelMappingRule(DbAccessFactory factory) : base(factory) { }

        public ChannelMappingRuleEntity Get(string name)
        {
            // The read-only access is opened inside the lambda and disposed by the using block, so
            // each call of the lambda by Run works on its own access.
            return Run<ChannelMappingRuleEntity>((ChannelMappingRuleEntity)null,
                () =>
                {
                    using (var selector = Factory.BeginReadOnlyAccess())
                    {
                        return Get(selector, name);
                    }
                });
        }

        public ChannelMappingRuleEntity Get(Guid id)
        {
            return Run<ChannelMappingRuleEntity>((ChannelMappingRuleEntity)null,
                () =>
                {
                    using (var selector = Factory.BeginReadOnlyAccess())
                    {
                        return Get(selector, id);
                    }
                });
        }

        ChannelMappingRuleEntity Get(IDbReadonly selector, Guid id)
        {
            // Starts empty so that if the lookup leaves the string untouched, GetForXml returns
            // null. The bool from GetSingleChannelMapingRuleSet is not checked; only the string
            // decides.
            var ruleSetXml = string.Empty;
            GetSingleChannelMapingRuleSet(selector, id, ref ruleSetXml);
            return GetForXml(ruleSetXml);
        }

        ChannelMappingRuleEntity Get(IDbReadonly selector, string name)
        {
            var ruleSetXml = string.Empty;
            GetSingleChannelMapingRuleSet(selector, name, ref ruleSetXml);
            return GetForXml(ruleSetXml);
        }

        ChannelMappingRuleEntity GetForXml(string ruleSetXml)
        {
            // An empty or null string is the not-found case.
            if (string.IsNullOrEmpty(ruleSetXml))
            {
                return null;
            }

            // The entity is filled only through SetXml, so the XML format it accepts decides what
            // a stored rule set may contain.
            var composite = new ChannelMappingRuleEntity();
            composite.SetXml(ruleSetXml);
            return composite;
        }
    }
}
