/*
 * Writes the local install directory, with a trailing backslash, into two InfoDetails entries. The
 * first is the one under title key CPPathVariable with details key *FileSystem*, which is only
 * updated if it exists. The second is the ProofControlData entry, whose title and detail rows are
 * inserted with fixed IDs when no such pair is found. Returns true without checking any
 * statement's result.
 */
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
    internal class SqlCompactUpdateInstallFolder : ISriptMethodExecution
    {
        public bool Execute(Script theScript, SetupStatus status)
        {
            string installDir = theScript.VariableManager.GetVariableValue("GMGVAR(LocalInstallDir)");
            // For example, "C:\App" becomes "C:\App\". A value that already ends in a backslash is
            // left unchanged.
            if (!installDir.EndsWith("\\")) installDir += "\\";
            // Doubling single quotes lets the path sit inside the quoted literal in all three
            // statements below.
            string installDirSql = installDir.Replace("'", "''");

            string sql = string.Format(
            "UPDATE [InfoDetails] SET [InfoDetails].[Info] = '{0}' WHERE ([InfoDetails].[ID] IN (SELECT [InfoDetails].[ID] FROM [InfoTitle] INNER JOIN [InfoDetails] ON [InfoTitle].[ID] = [InfoDetails].[Title] WHERE ([InfoTitle].[TitleKey] = 'CPPathVariable' AND [InfoDetails].[DetailsKey] = '*FileSystem*')))", installDirSql);
            // If no row matches, this UPDATE changes nothing, and nothing is inserted for this
            // entry.
            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, sql, null);

            // see if the new entry already exists
            var dsPCD = theScript.DbEngineAccessor.ExecuteWithResults(theScript, "SELECT * FROM [InfoTitle] INNER JOIN [InfoDetails] ON [InfoTitle].[ID] = [InfoDetails].[Title] WHERE ([InfoTitle].[TitleKey] = 'ProofControlData' AND [InfoDetails].[DetailsKey] = '*ProofControlData*')", null);
            // The insert happens only when the join finds no ProofControlData pair.
            if(dsPCD.Tables[0].Rows.Count == 0)
            {
                string pcDataSql = string.Format(
                    "INSERT INTO [InfoDetails]([ID], [Title], [DetailsKey], [Info]) VALUES ('EE4000B5-65A8-4FE6-90B4-791C5565C6E9', 'C960D851-CDC6-4185-A9A4-7A7FEBBB5930', '*ProofControlData*', '{0}') ", installDirSql);
                // The title row is inserted before the detail whose [Title] points at its ID.
                theScript.DbEngineAccessor.ExecuteNonQuery(theScript, "INSERT INTO [InfoTitle]  ([ID], [TitleKey]) VALUES ('C960D851-CDC6-4185-A9A4-7A7FEBBB5930', 'ProofControlData')", null);
                theScript.DbEngineAccessor.ExecuteNonQuery(theScript, pcDataSql, null);
            }

            string sql2 = string.Format(
            "UPDATE [InfoDetails] SET [InfoDetails].[Info] = '{0}' WHERE ([InfoDetails].[ID] IN (SELECT [InfoDetails].[ID] FROM [InfoTitle] INNER JOIN [InfoDetails] ON [InfoTitle].[ID] = [InfoDetails].[Title] WHERE ([InfoTitle].[TitleKey] = 'ProofControlData' AND [InfoDetails].[DetailsKey] = '*ProofControlData*')))", installDirSql);
            // Runs in both cases. A freshly inserted row already holds this value, and an entry
            // that already existed is brought up to the current directory here.
            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, sql2, null);

            return true;
        }
    }
}
