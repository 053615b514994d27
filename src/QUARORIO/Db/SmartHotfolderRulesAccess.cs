/*
 * Reads and writes smart hotfolder rule sets kept in two tables. SmartHotfolderRule holds one row
 * per rule set, and SmartHotfolderRuleDetail holds the detail rows linked to it by RuleSetId.
 * Reads pass the rule rows to MakeSmartHotfolderRulesXML, which runs one detail query per rule
 * through WriteSmartHotfolderRuleDetailXml and nests the results under RuleMappingDetails.
 * UpdateSmartHotfolderRuleSet handles writes: it inserts or updates the rule row, does the same
 * for each detail by its own ID, then deletes that rule set's details whose IDs were absent from
 * the XML. Exceptions are not caught here and propagate to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Xml;

using BasicTools.Logging;

using QUARORIO.CPInterop;

namespace QUARORIO.Db {
    [LogAttribute("SmartHotfolderRules")]
    public static class SmartHotfolderRulesAccess
    {
        #region SmartHotfolderRules Methods
        /// <summary>
        /// Fetches one rule set by ID and returns only its SmartHotfolderRuleEntity element,
        /// details included. It builds the same wrapped document as GetSmartHotfolderRuleSets, then
        /// extracts the first entity, so the result has the root shape that
        /// UpdateSmartHotfolderRuleSet parses. Returns false, with a trace, when the query fails or
        /// no row has that ID; the ref argument is then left unchanged.
        /// </summary>
        public static bool GetSingleSmartHotfolderRuleSet(IDbReadonly selector, Guid id, ref string smartHotfolderRuleXML)
        {
            QUARORIOTable table = new QUARORIOTable("SmartHotfolderRule");
            table.AddSortingColumn("Name", true);
            // Columns
            table.AddStringColumn("ID");
            table.AddStringColumn("Name");
            table.AddNumericColumn("SearchType");
            table.AddStringColumn("Folder");
            table.AddDateTimeColumn("Created");
            table.AddStringColumn("PutJobInErrorInCaseNoRuleApplied");
            // condition
            table.AddGuidCondition("ID", id);

            DataSet ds = selector.Select(table);
            if (ds == null)
            {
                GenericTrace.StaticTrace("SmartHotfolderRulesAccess", TraceLevels.Error, "Dataset is null");
                return false;
            }
            if (ds.Tables[0].Rows.Count == 0)
            {
                GenericTrace.StaticTrace("SmartHotfolderRulesAccess", TraceLevels.Error, "Rules not found");
                return false;
            }

            else
            {
                string rulesXml = MakeSmartHotfolderRulesXML(selector, ds, "SmartHotfolderRules");
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(rulesXml);
                // OuterXml keeps the entity tag itself, so the result loads as a document whose
                // root is SmartHotfolderRuleEntity.
                XmlNode node = doc.SelectSingleNode(@"SmartHotfolderRules/SmartHotfolderRuleEntity");
                smartHotfolderRuleXML = node.OuterXml;
                return true;
            }
        }

        /// <summary>
        /// Returns all rule sets, sorted by Name, as one SmartHotfolderRules document. An empty
        /// table gives false just like a failed query; only the trace text tells them apart.
        /// </summary>
        public static bool GetSmartHotfolderRuleSets(IDbReadonly selector, ref string smartHotfolderRulesXML)
        {
            QUARORIOTable table = new QUARORIOTable("SmartHotfolderRule");
            table.AddSortingColumn("Name", true);
            // Columns
            table.AddStringColumn("ID");
            table.AddStringColumn("Name");
            table.AddNumericColumn("SearchType");
            table.AddStringColumn("Folder");
            table.AddDateTimeColumn("Created");
            table.AddStringColumn("PutJobInErrorInCaseNoRuleApplied");

            DataSet ds = selector.Select(table);
            if (ds == null)
            {
                GenericTrace.StaticTrace("SmartHotfolderRulesAccess", TraceLevels.Error, "DataSet is null");
                return false;
            }
            if (ds.Tables[0].Rows.Count == 0)
            {
                GenericTrace.StaticTrace("SmartHotfolderRulesAccess", TraceLevels.Error, "Rules not found");
                return false;
            }

            else
            {
                smartHotfolderRulesXML = MakeSmartHotfolderRulesXML(selector, ds, "SmartHotfolderRules");
                return true;
            }
        }

        /// <summary>
        /// Loads every rule name and compares each with string.Equals, which is ordinal and
        /// case-sensitive, stopping at the first match. For example, "Proofs" and "proofs" count as
        /// different names. A null or empty result gives false.
        /// </summary>
        public static bool IsExistRuleWithSameName(IDbReadonly selector, string name)
        {
            bool isExist = false;

            QUARORIOTable table = new QUARORIOTable("SmartHotfolderRule");
            table.AddStringColumn("Name");
            DataSet ds = selector.Select(table);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return false;
            var cast = selector.Adaption.FieldCast.Item1;
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                string ruleName = cast.Cast<string>(row["Name"]);
                if (string.Equals(ruleName, name))
                {
                    isExist = true;
                    break;
                }
            }
            
            return isExist;
        }

        /// <summary>
        /// Adding reuses the update path. UpdateSmartHotfolderRuleSet decides between insert and
        /// update by checking whether the ID already exists, so adding with an existing ID updates
        /// that rule set.
        /// </summary>
        public static bool AddSmartHotfolderRuleSet(IDbModify accessor, XmlDocument smartHotfolderRuleXML)
        {
            GenericTrace.StaticTrace("SmartHotfolderRulesAccess", TraceLevels.Verbose, "AddSmartHotfolderRuleSet");
            return UpdateSmartHotfolderRuleSet(accessor, smartHotfolderRuleXML);
        }

        /// <summary>
        /// Details are deleted before the rule row so that no detail is left referring to a removed
        /// rule set. A negative count from the detail delete ends the method before the rule row is
        /// touched. A zero count just means the rule set had no details, and processing continues.
        /// </summary>
        public static bool RemoveSmartHotfolderRuleSet(IDbModify accessor, Guid id)
        {
            // Remove the details
            QUARORIOTable detailTable = new QUARORIOTable("SmartHotfolderRuleDetail");
            detailTable.AddGuidCondition("RuleSetId", id);
            int cond = accessor.Delete(detailTable);
            if (cond < 0)
            {
                GenericTrace.StaticTrace("SmartHotfolderRulesAccess", TraceLevels.Error, "SmartHotfolderRuleDetail failed (" + cond.ToString() + ") " + id.ToString());
                return true;
            }
            else
            {
                GenericTrace.StaticTrace("SmartHotfolderRulesAccess", TraceLevels.Verbose, "SmartHotfolderRuleDetail removed (" + cond.ToString() + ") RId: " + id.ToString());
            }
            // Remove the rule
            QUARORIOTable table = new QUARORIOTable("SmartHotfolderRule");
            table.AddGuidCondition("ID", id);
            cond = accessor.Delete(table);

            // For the rule row itself, zero deleted rows is traced as a failure, unlike the detail
            // delete above.
            if (cond <= 0)
            {
                GenericTrace.StaticTrace("SmartHotfolderRulesAccess", TraceLevels.Error, "SmartHotfolderRule failed (" + cond.ToString() + ") " + id.ToString());
                return true;
            }
            else
            {
                GenericTrace.StaticTrace("SmartHotfolderRulesAccess", TraceLevels.Error, "SmartHotfolderRule removed (" + cond.ToString() + ") " + id.ToString());
                return true;
            }
        }

        /// <summary>
        /// Handles a document whose root is SmartHotfolderRuleEntity. ID, Name, SearchType, Folder
        /// and Created are required; if one is missing or malformed, the method throws. The rule
        /// row is written first, then each detail, then stale details are removed. If a detail
        /// write fails, the stale-detail cleanup still runs before false is returned.
        /// </summary>
        public static bool UpdateSmartHotfolderRuleSet(IDbModify accessor, XmlDocument smartHotfolderRuleXML)
        {
            XmlNode nID = smartHotfolderRuleXML.SelectSingleNode(@"SmartHotfolderRuleEntity/ID");
            Guid ruleSetId = new Guid(nID.InnerText);

            XmlNode nName = smartHotfolderRuleXML.SelectSingleNode(@"SmartHotfolderRuleEntity/Name");
            string name = nName.InnerText;
            XmlNode nSearchType = smartHotfolderRuleXML.SelectSingleNode(@"SmartHotfolderRuleEntity/SearchType");
            // SearchType arrives as the enum member name written by MakeSmartHotfolderRulesXML and
            // is stored as its integer. Enum.Parse here is case-sensitive and also accepts numeric
            // text.
            int searchType = (int)Enum.Parse(typeof(QUARORIO.CPTypes.Classes.SmartHotfolderRuleSearchType), nSearchType.InnerText);
            XmlNode nFolder = smartHotfolderRuleXML.SelectSingleNode(@"SmartHotfolderRuleEntity/Folder");
            string folder = nFolder.InnerText;
            XmlNode nCreated = smartHotfolderRuleXML.SelectSingleNode(@"SmartHotfolderRuleEntity/Created");
            // The invariant culture lets the XmlConvert form written on read parse the same way
            // whatever the current culture is.
            DateTime created = DateTime.Parse(nCreated.InnerText, CultureInfo.InvariantCulture);
            bool putJobInErrorInCaseNoRuleApplied = false;
            XmlNode nCaseNoRule = smartHotfolderRuleXML.SelectSingleNode(@"SmartHotfolderRuleEntity/PutJobInErrorInCaseNoRuleApplied");
            // The flag is optional. Missing or empty text leaves it false, and any text containing
            // "true" in any case, such as "True", sets it.
            if (nCaseNoRule != null && !string.IsNullOrEmpty(nCaseNoRule.InnerText))
            {
                putJobInErrorInCaseNoRuleApplied = nCaseNoRule.InnerText.ToLower().Contains("true") ? true : false;
            }

            //check if ruleset with guid exist
            QUARORIOTable table = new QUARORIOTable("SmartHotfolderRule");
            table.AddGuidCondition("ID", ruleSetId);
            table.AddStringColumn("ID");
            DataSet ds = accessor.Select(table);
            bool isInsert = ds.Tables[0].Rows.Count == 0;

            QUARORIOTable ruleTable = new QUARORIOTable("SmartHotfolderRule");
            // On insert the ID is a column value. On update it is only the condition, so the key
            // is never rewritten.
            if (isInsert)
                ruleTable.AddStringColumn("ID", ruleSetId);
            else
            {
                ruleTable.AddGuidCondition("ID", ruleSetId);
             }
            ruleTable.AddStringColumn("Name", name);
            ruleTable.AddNumericColumn("SearchType", searchType);
            ruleTable.AddStringColumn("Folder", folder);
            ruleTable.AddDateTimeColumn("Created", created);
            ruleTable.AddStringColumn("PutJobInErrorInCaseNoRuleApplied", putJobInErrorInCaseNoRuleApplied);

            if (isInsert)
            {
                int cond = accessor.Insert(ruleTable);
                // An insert must affect at least one row. An update below accepts zero rows and
                // treats only a negative count as failure.
                if (cond <= 0)
                {
                    GenericTrace.StaticTrace("SmartHotfolderRulesAccess", TraceLevels.Error, "Insert failed (" + cond.ToString() + ") " + ruleSetId.ToString());
                    return false;
                }
                else
                {
                    GenericTrace.StaticTrace("SmartHotfolderRulesAccess", TraceLevels.Verbose, "Insert (" + cond.ToString() + ") " + ruleSetId.ToString());
                }
            }
            else
            {
                int cond = accessor.Update(ruleTable);
                if (cond < 0)
                {
                    GenericTrace.StaticTrace("SmartHotfolderRulesAccess", TraceLevels.Error, "Update failed (" + cond.ToString() + ") " + ruleSetId.ToString());
                    return false;
                }
                else
                {
                    GenericTrace.StaticTrace("SmartHotfolderRulesAccess", TraceLevels.Verbose, "Update: (" + cond.ToString() + ") " + ruleSetId.ToString());
                }
            }
            XmlNodeList detailNodes = smartHotfolderRuleXML.SelectNodes(@"SmartHotfolderRuleEntity/RuleMappingDetails/SmartHotfolderRuleDetailsEntity");

            if (detailNodes == null)
            {
                GenericTrace.StaticTrace("SmartHotfolderRulesAccess", TraceLevels.Verbose, "Details: done.");
                return true;
            }

            // Collects every detail ID present in the XML. With no detail elements the list stays
            // empty, and DeleteRemovedDetails then has only the RuleSetId condition, so all stored
            // details of this rule set are removed.
            List<Guid> usedDetailIds = new List<Guid>();
            foreach (XmlNode detailNode in detailNodes)
            {
                XmlNode nDetailID = detailNode.SelectSingleNode(@"ID");
                Guid detailId = new Guid(nDetailID.InnerText);
                // The ID is recorded before its row is written, so the cleanup after a failed
                // write still excludes this detail.
                usedDetailIds.Add(detailId);
                GenericTrace.StaticTrace("SmartHotfolderRulesAccess", TraceLevels.Verbose, "CreateDetail: " + detailId.ToString());

                XmlNode nImageRuleType = detailNode.SelectSingleNode(@"ImageRuleType");
                int imageRuleType = (int)Enum.Parse(typeof(QUARORIO.CPTypes.Classes.SmartHotfolderRuleSearchMatchImage), nImageRuleType.InnerText);

                XmlNode nImageRuleValue = detailNode.SelectSingleNode(@"ImageRuleValue");
                string imageRuleValue = nImageRuleValue.InnerText;

                XmlNode nProofRuleType = detailNode.SelectSingleNode(@"ProofRuleType");
                int proofRuleType = (int)Enum.Parse(typeof(QUARORIO.CPTypes.Classes.SmartHotfolderRuleSearchMatchProof), nProofRuleType.InnerText);

                XmlNode nProofRuleValue = detailNode.SelectSingleNode(@"ProofRuleValue");
                string proofRuleValue = nProofRuleValue.InnerText;

                XmlNode nProofRuleTemplate = detailNode.SelectSingleNode(@"ProofTicketTemplate");
                string proofRuleTemplate = nProofRuleTemplate.InnerText;

                // A missing Priority is stored as an empty string.
                string priority = string.Empty;
                XmlNode nPriority = detailNode.SelectSingleNode(@"Priority");
                if (nPriority != null)
                {
                    priority = nPriority.InnerText;
                }

                //spot sets settings.
                string spotSetXml = null;
                // SpotSets is stored as its whole OuterXml, tag included, or as null when absent.
                // On read it is emitted again with WriteRaw, so the element reappears unchanged
                // inside the detail.
                XmlNode nSpotSetXml = detailNode.SelectSingleNode(@"SpotSets");
                if (nSpotSetXml != null)
                {
                   spotSetXml =  nSpotSetXml.OuterXml;
                }

                //check if ruleset details with guid exist
                QUARORIOTable ruleDetailTable = new QUARORIOTable("SmartHotfolderRuleDetail");
                ruleDetailTable.AddGuidCondition("ID", detailId);
                ruleDetailTable.AddStringColumn("ID");
                DataSet dsDetail = accessor.Select(ruleDetailTable);
                // Each detail is inserted or updated independently by its own ID, reusing isInsert
                // from the rule row check.
                isInsert = dsDetail.Tables[0].Rows.Count == 0;

                QUARORIOTable detailTable = new QUARORIOTable("SmartHotfolderRuleDetail");
                if (isInsert)
                    detailTable.AddStringColumn("ID", detailId);
                else
                    detailTable.AddGuidCondition("ID", detailId);
                
                // RuleSetId is always written, so an existing detail with this ID is moved to the
                // current rule set.
                detailTable.AddStringColumn("RuleSetId", ruleSetId);
                detailTable.AddNumericColumn("ImageRuleType", imageRuleType);
                detailTable.AddStringColumn("ImageRuleValue", imageRuleValue);
                detailTable.AddNumericColumn("ProofRuleType", proofRuleType);
                detailTable.AddStringColumn("ProofRuleValue", proofRuleValue);
                detailTable.AddStringColumn("ProofTicketTemplate", proofRuleTemplate);
                detailTable.AddStringColumn("Priority", priority);
                detailTable.AddStringColumn("SpotSets", spotSetXml);

                if (isInsert)
                {
                    int  cond = accessor.Insert(detailTable);
                    if (cond <= 0)
                    {
                        GenericTrace.StaticTrace("SmartHotfolderRulesAccess", TraceLevels.Error, "Detail insert failed.");
                        // Cleanup runs with only the IDs gathered so far, so any stored details
                        // that appear later in the XML are not yet in the list and are deleted as
                        // well.
                        DeleteRemovedDetails(accessor, ruleSetId, usedDetailIds);
                        return false;
                    }
                    else
                    {
                        GenericTrace.StaticTrace("SmartHotfolderRulesAccess", TraceLevels.Verbose, "Detail inserted (" + cond.ToString() + ") " + detailId.ToString());
                    }
                }
                else
                {
                    int cond = accessor.Update(detailTable);
                    if (cond < 0)
                    {
                        GenericTrace.StaticTrace("SmartHotfolderRulesAccess", TraceLevels.Error, "Detail update failed.");
                        DeleteRemovedDetails(accessor, ruleSetId, usedDetailIds);
                        return false;
                    }
                    else
                    {
                        GenericTrace.StaticTrace("SmartHotfolderRulesAccess", TraceLevels.Verbose, "Detail updated (" + cond.ToString() + ") " + detailId.ToString());
                    }
                }
            }
            DeleteRemovedDetails(accessor, ruleSetId, usedDetailIds);
            return true;
        }

        /// <summary>
        /// Deletes a rule set's details whose IDs are not in usedDetailIds. The conditions are the
        /// RuleSetId match plus one not-equal condition per kept ID. For example, stored details A,
        /// B and C with the list [A, C] give RuleSetId = id, ID != A and ID != C, which removes B.
        /// </summary>
        private static void DeleteRemovedDetails(IDbModify accessor, Guid ruleSetId, List<Guid> usedDetailIds)
        {
            QUARORIOTable table = new QUARORIOTable("SmartHotfolderRuleDetail");
            table.AddGuidCondition("RuleSetId", ruleSetId, Comparasion.equal, true);
            foreach (Guid id in usedDetailIds)
            {
                GenericTrace.StaticTrace("SmartHotfolderRulesAccess", TraceLevels.Verbose, "DeleteRemovedDetails: " + id.ToString());
                table.AddGuidCondition("ID", id, Comparasion.non_equal, true);
            }
            int cond = accessor.Delete(table);
            GenericTrace.StaticTrace("SmartHotfolderRulesAccess", TraceLevels.Verbose, "DeleteRemovedDetails (" + cond.ToString() + ")");
        }
        #endregion SmartHotfolderRules Methods

        #region Private Methods
        /// <summary>
        /// Writes one SmartHotfolderRuleEntity per rule row. SearchType is written as its enum name
        /// and Created in XmlConvert UTC form. Each entity triggers its own detail query, so n
        /// rules cost n + 1 selects.
        /// </summary>
        private static string MakeSmartHotfolderRulesXML(IDbReadonly selector, DataSet ds, string rootNode)
        {
            var cast = selector.Adaption.FieldCast.Item1;
            Tools.XML.XmlTextWriterString writer = new Tools.XML.XmlTextWriterString();
            writer.WriteStartDocument();
            writer.WriteStartElement(rootNode);
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                var ruleSetId = cast.Cast<Guid>(row["ID"]);
                writer.WriteStartElement("SmartHotfolderRuleEntity");
                writer.WriteElementString("ID", ruleSetId.ToString());
                writer.WriteElementString("Name", cast.Cast<string>(row["Name"]));
                writer.WriteElementString("Folder", cast.Cast<string>(row["Folder"]));
                writer.WriteElementString("SearchType", ((QUARORIO.CPTypes.Classes.SmartHotfolderRuleSearchType)cast.Cast<int>(row["SearchType"])).ToString());
                writer.WriteElementString("Created", XmlConvert.ToString(cast.Cast<DateTime>(row["Created"]), XmlDateTimeSerializationMode.Utc));
                // The nullable cast gives lowercase "true" or "false", or an empty element when it
                // yields null; UpdateSmartHotfolderRuleSet reads empty as false.
                writer.WriteElementString("PutJobInErrorInCaseNoRuleApplied", cast.Cast<bool?>(row["PutJobInErrorInCaseNoRuleApplied"])?.ToString().ToLower() ?? String.Empty);
                // Details are written into the still-open entity element. If the detail select
                // returns no DataSet, the entity simply has no RuleMappingDetails.
                WriteSmartHotfolderRuleDetailXml(selector, ruleSetId, ref writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();
            return writer.GetXml();
        }

        /// <summary>
        /// Appends RuleMappingDetails, with one SmartHotfolderRuleDetailsEntity per detail row, to
        /// the caller's open element. Element names and enum-name formatting mirror what
        /// UpdateSmartHotfolderRuleSet parses, so the output can be saved back unchanged. Returns
        /// false without writing anything when the select yields no DataSet.
        /// </summary>
        private static bool WriteSmartHotfolderRuleDetailXml(IDbReadonly selector, Guid ruleSetId, ref Tools.XML.XmlTextWriterString writer)
        {
            QUARORIOTable table = new QUARORIOTable("SmartHotfolderRuleDetail");
            table.AddGuidCondition("RuleSetId", ruleSetId, Comparasion.equal, true);
            // Columns
            table.AddStringColumn("ID");
            table.AddNumericColumn("ImageRuleType");
            table.AddStringColumn("ImageRuleValue");
            table.AddNumericColumn("ProofRuleType");
            table.AddStringColumn("ProofRuleValue");
            table.AddStringColumn("ProofTicketTemplate");
            table.AddNumericColumn("Priority");
            table.AddStringColumn("SpotSets");

            DataSet ds = selector.Select(table);
            if (ds == null)
                return false;

            var cast = selector.Adaption.FieldCast.Item1;
            writer.WriteStartElement("RuleMappingDetails");
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                writer.WriteStartElement("SmartHotfolderRuleDetailsEntity");
                writer.WriteElementString("ID", cast.Cast<Guid>(row["ID"]).ToString());
                writer.WriteElementString("RuleSetId", ruleSetId.ToString());
                writer.WriteElementString("ImageRuleType", ((QUARORIO.CPTypes.Classes.SmartHotfolderRuleSearchMatchImage)cast.Cast<int>(row["ImageRuleType"])).ToString());
                writer.WriteElementString("ImageRuleValue", cast.Cast<string>(row["ImageRuleValue"]));
                writer.WriteElementString("ProofRuleType", ((QUARORIO.CPTypes.Classes.SmartHotfolderRuleSearchMatchProof)cast.Cast<int>(row["ProofRuleType"])).ToString());
                writer.WriteElementString("ProofRuleValue", cast.Cast<string>(row["ProofRuleValue"]));
                writer.WriteElementString("ProofTicketTemplate", cast.Cast<string>(row["ProofTicketTemplate"]));
                writer.WriteElementString("Priority", cast.Cast<int>(row["Priority"]).ToString());
                // Written raw, not escaped, because the column holds the OuterXml stored by
                // UpdateSmartHotfolderRuleSet. That text must be well-formed for the output
                // document to parse.
                writer.WriteRaw(cast.Cast<string>(row["SpotSets"]));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            return true;
        }
        #endregion Private Methods
    }
}
