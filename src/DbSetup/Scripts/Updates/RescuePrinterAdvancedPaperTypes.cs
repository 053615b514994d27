/*
 * Copies each printer's advanced paper type from the serialized AdvancedPaper column into its
 * DefaultSettings XML. Run collects the printers to fix and pulls the type name out of the
 * AdvancedPaper text with a regular expression. It then inserts that name as an AdvancedPaperType
 * element and writes the new XML back to the Printer row. The internal constructor hands the
 * script and status to the base class before Run is called.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using DbSetup.Migration;
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts.Updates
{
    public class RescuePrinterAdvancedPaperTypes : MigrationBase
    {
        public RescuePrinterAdvancedPaperTypes()
        {
        }

        internal RescuePrinterAdvancedPaperTypes(Script theScript, SetupStatus status)
        {
            SetScript(theScript);
            SetStatus(status);
        }

        internal bool Run()
        {
            Dictionary<Guid, KeyValuePair<string, string>> printersWithWrongAdvancedPaperType = SelectPrintersWithWrongAdvancedPaperType();

            foreach (Guid printerId in printersWithWrongAdvancedPaperType.Keys)
            {
                // The pair holds DefaultSettings as Key and AdvancedPaper as Value. A printer
                // whose text yields no type name is skipped without a trace.
                string wrongAdvancedPaper = GetWrongAdvancedPaperType(printersWithWrongAdvancedPaperType[printerId].Value);
                if (!string.IsNullOrEmpty(wrongAdvancedPaper))
                {
                    var newDefaultSettings = SetAdvancedPaperTypeToPrinterDefaultSettings(printersWithWrongAdvancedPaperType[printerId].Key, wrongAdvancedPaper);
                    if (!string.IsNullOrEmpty(newDefaultSettings))
                    {
                        Trace("Transform advanced paper for printer " + printerId);
                        UpdatePrinterDefaultSettings(printerId, newDefaultSettings);
                    }
                }
            }

            return true;
        }

        public string SetAdvancedPaperTypeToPrinterDefaultSettings(string defaultSettingsXml, string advPaperType)
        {
            string advPaperTypeXml = string.Format("<AdvancedPaperType>{0}</AdvancedPaperType>", advPaperType);
            // Replace touches every </Paper> tag, so each Paper element gets the new child as its
            // last element. Example: <Paper><Size>A4</Size></Paper> with type T becomes
            // <Paper><Size>A4</Size><AdvancedPaperType>T</AdvancedPaperType></Paper>.
            defaultSettingsXml = defaultSettingsXml.Replace("</Paper>", advPaperTypeXml + "</Paper>");

            // When no </Paper> was found, the type text normally appears nowhere, and the empty
            // result tells Run to skip the update.
            if (!defaultSettingsXml.Contains(advPaperType))
            {
                return string.Empty;
            }

            return defaultSettingsXml;
        }

        public string GetWrongAdvancedPaperType(string advancedPaperXml)
        {
            // The assembly attribute must come before the type attribute, spelled exactly this
            // way, and only the first match is used. The group captures everything up to the
            // closing quote of type.
            var match = Regex.Match(advancedPaperXml, "<InterfaceSerializerOfIcpAdvancedPaper assembly=\"QUARORIO.PrnShared\" type=\"([^\"]+)\"");

            if (!match.Success)
            {
                return string.Empty;
            }

            return match.Groups[1].Value;
        }

        private bool UpdatePrinterDefaultSettings(Guid id, string defaultSettingsXml)
        {
            //if ' in XML, replace these so db insert not break.
            defaultSettingsXml = defaultSettingsXml.Replace("'", "''");

            // The N'...' literal is Unicode, so non-ASCII characters in the settings are kept. The
            // GUID's string form is compared with the ID column.
            string sql = "UPDATE Printer SET DefaultSettings = N'" + defaultSettingsXml + "' WHERE ID = '" + id.ToString() + "'";
            // A zero result, where no Printer row matched this ID, is traced and reported as
            // false.
            if (ExecuteNonQuery(sql) == 0)
            {
                Trace("Unable to set new xml to db (" + id.ToString() + ")");
                return false;
            }
            return true;
        }


        private Dictionary<Guid, KeyValuePair<string, string>> SelectPrintersWithWrongAdvancedPaperType()
        {
            Dictionary<Guid, KeyValuePair<string, string>> prnData = new Dictionary<Guid, KeyValuePair<string, string>>();
              
            // LIKE without wildcards acts as equality here. No row means the AdvancedPaper column
            // is already gone and there is nothing to migrate.
            string SQLCommandCheckIfNeedsTransformation = "SELECT *  FROM [INFORMATION_SCHEMA].[COLUMNS] where TABLE_NAME like 'Printer' and COLUMN_NAME = 'AdvancedPaper'";
            DataSet dsResult = ExecuteWithResult(SQLCommandCheckIfNeedsTransformation);

            if (dsResult.Tables.Count == 0 || dsResult.Tables[0].Rows.Count == 0)
            {
                Trace("No Changes: Advanced Paper column already removed.");
                return prnData;
            }

            string SQLCommand = "SELECT ID, DefaultSettings, AdvancedPaper FROM dbo.Printer";
            dsResult = ExecuteWithResult(SQLCommand);

            if (dsResult.Tables.Count == 0 || dsResult.Tables[0].Rows.Count == 0)
            {
                Trace("No Changes: No printer found for transformation.");
                return prnData;
            }

            foreach (DataRow row in dsResult.Tables[0].Rows)
            {
                string id = row["ID"].ToString();
                // A NULL in either column reads as an empty string through ToString. A row is kept
                // only when its AdvancedPaper text holds the serializer element and its
                // DefaultSettings has no AdvancedPaperType yet, so rows fixed earlier are skipped
                // on later runs.
                if (row["AdvancedPaper"].ToString().Contains("InterfaceSerializerOfIcpAdvancedPaper") &&
                    !row["DefaultSettings"].ToString().Contains("AdvancedPaperType"))
                {
                    KeyValuePair<string, string> sourceRow = new KeyValuePair<string, string>(row["DefaultSettings"].ToString(), row["AdvancedPaper"].ToString());
                    prnData.Add(new Guid(id), sourceRow);
                }
            }

            return prnData;
        }

        public override string ToString()
        {
            return "RescuePrinterAdvancedPaperTypes";
        }
    }
}
