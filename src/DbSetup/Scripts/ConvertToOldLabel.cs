/*
 * Switches off every CustomerLogo label element inside label XML stored in one of two database
 * tables. Execute reads the database name and the LABELTYPE variable, builds a USE prefix and
 * hands both to ConvertLabelTable. ConvertLabelTable reads each row's ID and XML column and asks
 * ConvertXmlLabel to set the element's Enable and Visible nodes to false. It writes the XML back
 * only when something changed. Three dictionaries keyed by LabelType supply the table name, column
 * name and XML node path, so both label kinds share one code path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using DbSetup.ScriptEngine;
using QUARORIO.Tools.XML;

namespace DbSetup.Scripts
{
    // Set ContentType 'CustomerLogo' visibility stag of Label can be convert.
    // There two situation of labels, one is for Workflow Label, one is for WorkflowJob Label.
    class ConvertToOldLabel : ISriptMethodExecution
    {

        /// <summary>
        /// Parsed from the LABELTYPE variable by name (for example "WorkflowJobLabel") or by
        /// number, so renaming or renumbering a member changes which inputs are accepted.
        /// </summary>
        private enum LabelType : int
        {
            WorkflowLabel = 0,
            WorkflowJobLabel = 1,
        }

        /// <summary>
        /// Table name for each label kind. Every LabelType member needs an entry here and in the
        /// two dictionaries below, or the lookup throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<LabelType, string> LabelTable = new Dictionary<LabelType, string>
        {
            {LabelType.WorkflowLabel, "Workflow"},
            {LabelType.WorkflowJobLabel, "Printer"},
        };

        private readonly Dictionary<LabelType, string> LabelColumn = new Dictionary<LabelType, string>
        {
            {LabelType.WorkflowLabel, "WorkflowXml"},
            {LabelType.WorkflowJobLabel, "LabelXml"},
        };

        /// <summary>
        /// Path to the Label node in each kind's XML; ConvertXmlLabel appends "/LabelElements" to
        /// it.
        /// </summary>
        private readonly Dictionary<LabelType, string> LabelXmlPath = new Dictionary<LabelType, string>
        {
            {LabelType.WorkflowLabel, "WorkflowDef/DefaultAdditionalJobElements/Label"},
            {LabelType.WorkflowJobLabel, "LabelXml/Label"},
        };


        public bool Execute(DbSetup.ScriptEngine.Script theScript, SetupStatus status)
        {
            // A missing database name becomes an empty string rather than null, so the Replace
            // call below does not fail.
            string dbName = theScript.VariableManager.GetVariableValue("GMGVAR(GMGDBName)") ?? string.Empty;
            // Doubling ']' keeps the name inside the bracketed identifier: a]b becomes "use [a]]b]
            // ". The trailing space separates the prefix from the statement appended later.
            string useStatement = string.Format("use [{0}] ", dbName.Replace("]", "]]"));
            LabelType labelType;
            // A value that does not parse ends the script with false before any SQL runs.
            if (
                !Enum.TryParse(
                    theScript.VariableManager.PatchVariables2String("GMGVAR(LABELTYPE)"),
                    out labelType))
            {
                return false; // invalid parameter
            }

            return ConvertLabelTable(theScript, status, useStatement, labelType);
        }

        /// <summary>
        /// Reads all rows of the chosen table, converts each row's XML independently and writes
        /// changed rows back one UPDATE at a time. Returns false if any row threw and true
        /// otherwise, including when nothing needed changing.
        /// </summary>
        private bool ConvertLabelTable(Script theScript, SetupStatus status, string useStatement, LabelType labelType)
        {
            //  column ID, WorkflowXml/LabelXml
            string sql = useStatement + string.Format("SELECT ID, {1} FROM {0}", LabelTable[labelType],
                                                      LabelColumn[labelType]);
            DataSet resultSet = theScript.DbEngineAccessor.ExecuteWithResults(theScript, sql);
            // No result table means there is nothing to convert, which counts as success.
            if (resultSet == null || resultSet.Tables.Count == 0 || resultSet.Tables[0].Rows == null)
            {
                return true;
            }

            bool bresult = true;
            foreach (DataRow row in resultSet.Tables[0].Rows)
            {
                // Each row has its own try block. A malformed GUID, unparsable XML or a failed
                // UPDATE is logged and marks the run as failed, but later rows are still
                // processed.
                try
                {
                    // Column 1 is the XML column and column 0 the ID, matching the SELECT order
                    // above. A database NULL turns into an empty string, so that row is skipped.
                    string labelXml = row[1].ToString();
                    if (string.IsNullOrEmpty(labelXml))
                    {
                        continue;
                    }

                    Guid guid = new Guid(row[0].ToString());
                    string output;
                    // False means there was either no LabelElements node or no Enable or Visible
                    // value to change, so the row is left untouched.
                    if (!ConvertXmlLabel(labelXml, LabelXmlPath[labelType], out output))
                    {
                        continue;
                    }

                    // Placeholder {3} is the XML and {2} is the ID. Single quotes in the XML are
                    // doubled so the text stays one SQL string literal.
                    sql =
                        useStatement +
                        string.Format("UPDATE {0} SET {1} = '{3}' where ID = '{2}'", LabelTable[labelType],
                                      LabelColumn[labelType], guid, output.Replace("'", "''"));
                    theScript.DbEngineAccessor.ExecuteNonQuery(theScript, sql);
                    status.AddInfoLine("Successfully disabled new label of " + LabelTable[labelType] + ".ID: " +
                                       guid.ToString() + " in " + LabelColumn[labelType]);
                }
                catch (Exception ex)
                {
                    status.AddInfoLine(ex.Message);
                    bresult = false;
                }
            }
            return bresult;
        }


        // 1. check the Label XML if contains the ContentType 'CustomerLogo'.
        // 2. try to set stag <Enable>false</Enable> and <Visible>false</Visible> if exist.
        private bool ConvertXmlLabel(string xml, string nodePath, out string output)
        {
            // Output stays empty whenever the method returns false.
            output = string.Empty;
            bool bconvertFlag = false;
            XmlDocument doc = new XmlDocument();
            // LoadXml throws on malformed XML; the caller's per-row catch handles it.
            doc.LoadXml(xml);
            XmlNode node = XmlTool.GetXmlNode(doc, nodePath + "/LabelElements");
            if (node == null)
            {
                return false; // if the node do not exist, ignore.
            }

            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode == null || childNode.Name != "LabelElement")
                {
                    continue;
                }
                XmlNode contentTypeNode = XmlTool.GetXmlNode(childNode, "LabelType|ContentType");

                if (contentTypeNode == null || contentTypeNode.InnerXml != "CustomerLogo")
                {
                    continue;
                }

                XmlNode enableNode = XmlTool.GetXmlNode(childNode, "Enable");
                // Only nodes not already "false" count as a change, so a second run does not
                // rewrite rows that were already converted.
                if (enableNode != null && enableNode.InnerXml != "false")
                {
                    enableNode.InnerXml = "false";
                    bconvertFlag = true;
                }

                XmlNode visibleNode = XmlTool.GetXmlNode(childNode, "Visible");
                if (visibleNode != null && visibleNode.InnerXml != "false")
                {
                    visibleNode.InnerXml = "false";
                    bconvertFlag = true;
                }
            }
            // The document is serialised only when at least one node changed. For example, one
            // CustomerLogo element with Enable true and Visible false sets the flag once and
            // produces output.
            if (bconvertFlag)
            {
                output = doc.OuterXml;
                return true;
            }
            return false;
        }
    }
}
