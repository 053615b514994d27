/*
 * Reads the EntityConversion and EntityConversionRelation tables through an IDbReadonly selector
 * and turns each row into an XML element under one root, returning the document as a string
 * through an out parameter. Both methods follow the same steps: declare columns on a
 * QUARORIOTable, select, map each column through the adaption's field cast, then serialize.
 * Failures, including a null DataSet, come back as an error IQuarorioResult built from an
 * exception, and in that case the out string stays empty.
 */
#region Using directives

using System.Data;
using System.Xml;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Tools.XML;

#endregion

namespace QUARORIO.Db
{
    /// <summary>
    /// Builds XML views of the EntityConversion and EntityConversionRelation tables. Errors are
    /// returned as IQuarorioResult and are never thrown.
    /// </summary>
    class EntityConversionRules
    {
        /// <summary>
        /// On success the output looks like
        /// &lt;EntityConversionRules&gt;&lt;EntityConversionRule&gt;&lt;ID&gt;…&lt;/ID&gt;&lt;Version&gt;…&lt;/Version&gt;…&lt;/EntityConversionRule&gt;&lt;/EntityConversionRules&gt;,
        /// with one rule element per row; a table with no rows yields just the empty root element.
        /// </summary>
        internal static IQuarorioResult GetEntityConversionRules(IDbReadonly selector, out string entityConversionRulesXml)
        {
            // Set before the try, so every early return and every caught exception leaves an empty
            // string rather than partial XML.
            entityConversionRulesXml = string.Empty;

            try
            {
                var doc = new XmlDocument();
                XmlElement rootNodeElement = doc.CreateElement("EntityConversionRules");
                doc.AppendChild(rootNodeElement);

                var quarorioTable = new QUARORIOTable("EntityConversion");

                // Columns are declared as strings; conversion to Guid happens later through the
                // field cast, not in the query.
                quarorioTable.AddStringColumn("ID");
                quarorioTable.AddStringColumn("Version");
                quarorioTable.AddStringColumn("Type");
                quarorioTable.AddStringColumn("SourceID");
                quarorioTable.AddStringColumn("TargetID");
                quarorioTable.AddStringColumn("Description");

                DataSet ds = selector.Select(quarorioTable);
                // A null DataSet is turned into an error result wrapping a NotSupportedException
                // instead of being thrown.
                if (ds == null)
                {
                    return
                        QuarorioResultFactory.GetErrorFromException(new System.NotSupportedException(
                                                                   "Entity conversion rules are not found."));
                }

                if (ds.Tables[0].Rows.Count > 0)
                {
                    // The first item of the adaption's FieldCast pair maps provider storage values
                    // to Guid and string; it is fetched only when there are rows.
                    IDbField2Model cast = selector.Adaption.FieldCast.Item1;

                    foreach (DataRow drDefinition in ds.Tables[0].Rows)
                    {
                        XmlNode entityConversionRuleNode = rootNodeElement.CreateXmlNodeAlways( "EntityConversionRule");
                        // Guid columns are cast to Guid and written in its default string form, 32
                        // hex digits in hyphenated 8-4-4-4-12 groups.
                        entityConversionRuleNode.WriteXmlNode("ID", cast.Cast<System.Guid>(drDefinition["ID"]).ToString());
                        entityConversionRuleNode.WriteXmlNode("Version", cast.Cast<string>(drDefinition["Version"]));
                        entityConversionRuleNode.WriteXmlNode("Type", cast.Cast<string>(drDefinition["Type"]));
                        entityConversionRuleNode.WriteXmlNode("SourceID", cast.Cast<System.Guid>(drDefinition["SourceID"]).ToString());
                        entityConversionRuleNode.WriteXmlNode("TargetID", cast.Cast<System.Guid>(drDefinition["TargetID"]).ToString());
                        entityConversionRuleNode.WriteXmlNode("Description", cast.Cast<string>(drDefinition["Description"]));
                    }
                }

                // Assigned only after every row is written, so an exception in any row leaves the
                // out value empty.
                entityConversionRulesXml = doc.OuterXml;
            }
            catch (System.Exception e)
            {
                // Any exception, for example a failed cast on one row, is converted to an error
                // result instead of propagating.
                return QuarorioResultFactory.GetErrorFromException(e);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Mirrors GetEntityConversionRules for the relation table, adding RelatedConversionID and
        /// dropping Version; the root is EntityConversionRelationRules with one
        /// EntityConversionRelationRule per row.
        /// </summary>
        internal static IQuarorioResult GetEntityConversionRelationRules(IDbReadonly selector, out string entityConversionRelationRulesXml)
        {
            entityConversionRelationRulesXml = string.Empty;

            try
            {
                var doc = new XmlDocument();
                XmlElement rootNodeElement = doc.CreateElement("EntityConversionRelationRules");
                doc.AppendChild(rootNodeElement);

                var quarorioTable = new QUARORIOTable("EntityConversionRelation");

                quarorioTable.AddStringColumn("ID");
                quarorioTable.AddStringColumn("Type");
                quarorioTable.AddStringColumn("RelatedConversionID");
                quarorioTable.AddStringColumn("SourceID");
                quarorioTable.AddStringColumn("TargetID");
                quarorioTable.AddStringColumn("Description");

                DataSet ds = selector.Select(quarorioTable);
                if (ds == null)
                {
                    return
                        QuarorioResultFactory.GetErrorFromException(new System.NotSupportedException(
                                                                   "Entity conversion relation rules are not found."));
                }

                if (ds.Tables[0].Rows.Count > 0)
                {
                    IDbField2Model cast = selector.Adaption.FieldCast.Item1;

                    foreach (DataRow drDefinition in ds.Tables[0].Rows)
                    {
                        XmlNode entityConversionRelationRuleNode = rootNodeElement.CreateXmlNodeAlways("EntityConversionRelationRule");
                        // Values are converted through the field cast of the adaption, as in
                        // GetEntityConversionRules, so the storage types of the database provider
                        // are mapped to Guid and string.
                        entityConversionRelationRuleNode.WriteXmlNode("ID", cast.Cast<System.Guid>(drDefinition["ID"]).ToString());
                        entityConversionRelationRuleNode.WriteXmlNode("Type", cast.Cast<string>(drDefinition["Type"]));
                        entityConversionRelationRuleNode.WriteXmlNode("RelatedConversionID", cast.Cast<System.Guid>(drDefinition["RelatedConversionID"]).ToString());
                        entityConversionRelationRuleNode.WriteXmlNode("SourceID", cast.Cast<System.Guid>(drDefinition["SourceID"]).ToString());
                        entityConversionRelationRuleNode.WriteXmlNode("TargetID", cast.Cast<System.Guid>(drDefinition["TargetID"]).ToString());
                        entityConversionRelationRuleNode.WriteXmlNode("Description", cast.Cast<string>(drDefinition["Description"]));
                    }
                }

                // Written only once the whole document is built; an error before this point keeps
                // the empty string set at the start.
                entityConversionRelationRulesXml = doc.OuterXml;
            }
            catch (System.Exception e)
            {
                return QuarorioResultFactory.GetErrorFromException(e);
            }

            return QuarorioResultFactory.GetSuccess();
        }
    }
}
