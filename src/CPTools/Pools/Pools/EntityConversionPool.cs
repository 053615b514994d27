/*
 * Loads two kinds of conversion rules from XML text supplied by the database and parses each rule
 * node into its own object. The two lists are kept, and the getters return them as copies or as
 * one combined list. Refresh builds both lists before replacing the fields, and the constructor
 * runs it once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using QUARORIO.CPTypes.ConversionRules;
using QUARORIO.CPTypes.Interfaces.ConversionRules;
using QUARORIO.CPTypes.System;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// The entity conversion rules and the rules related to them, as the database lists them
    /// (EntityConversionRules / EntityConversionRelationRules XML); read on creation and on Refresh.
    /// </summary>
    public class EntityConversionPool : IEntityConversionPool
    {
        private readonly ICPDatabase _db;
        private List<IEntityConversion> _rules = new List<IEntityConversion>();
        private List<IEntityConversionRelated> _relatedRules = new List<IEntityConversionRelated>();

        public EntityConversionPool(ICPDatabase db)
        {
            _db = db;
            Refresh();
        }

        public void Refresh()
        {
            var rules = new List<IEntityConversion>();
            string xml;
            // When the database call reports failure the list stays empty, so Refresh clears the
            // previous rules instead of keeping them.
            if (_db.DBCommon.GetEntityConversionRules(out xml))
            {
                foreach (string ruleXml in GetRuleNodes(xml, "EntityConversionRules/EntityConversionRule"))
                {
                    var rule = new EntityConversion();
                    // A rule whose XML SetXml rejects is left out without an error.
                    if (rule.SetXml(ruleXml))
                        rules.Add(rule);
                }
            }

            var relatedRules = new List<IEntityConversionRelated>();
            if (_db.DBCommon.GetEntityConversionRelationRules(out xml))
            {
                foreach (string ruleXml in GetRuleNodes(xml, "EntityConversionRelationRules/EntityConversionRelationRule"))
                {
                    var rule = new EntityConversionRelated();
                    if (rule.SetXml(ruleXml))
                        relatedRules.Add(rule);
                }
            }

            // Both lists are replaced only at the end; an exception during parsing leaves the
            // earlier rules untouched.
            _rules = rules;
            _relatedRules = relatedRules;
        }

        private static IEnumerable<string> GetRuleNodes(string xml, string path)
        {
            if (string.IsNullOrEmpty(xml))
                return Enumerable.Empty<string>();

            var doc = new XmlDocument();
            // Malformed XML makes LoadXml throw, and the exception leaves Refresh, or the
            // constructor, unhandled.
            doc.LoadXml(xml);
            // Paths are relative to the document, so the root element must carry the expected name
            // or no rules are found; each match is passed on as its outer XML, for example one
            // full EntityConversionRule element.
            return doc.SelectNodes(path).Cast<XmlNode>().Select(n => n.OuterXml).ToList();
        }

        public List<IEntityConversion> GetEntityConversionRules()
        {
            // Returns a new list so callers can change it without altering the pool.
            return new List<IEntityConversion>(_rules);
        }

        public List<IEntityConversionRelated> GetEntityConversionRelatedRules()
        {
            return new List<IEntityConversionRelated>(_relatedRules);
        }

        public List<IConversion> GetAllConversionRules()
        {
            return _rules.Cast<IConversion>().Concat(_relatedRules).ToList();
        }

        public List<IConversion> GetConversionsForSourceId(Guid sourceId)
        {
            return GetAllConversionRules().Where(c => c.SourceId == sourceId).ToList();
        }
    }
}
