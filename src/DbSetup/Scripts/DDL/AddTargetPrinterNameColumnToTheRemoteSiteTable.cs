/*
 * Adds a nullable TargetPrinterName nvarchar(100) column to RemoteSite only when
 * INFORMATION_SCHEMA reports it missing, so running the step twice is harmless. The method returns
 * true on both paths and never reports false itself; the second path only adds a status note.
 */
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts.DDL
{
    internal class AddTargetPrinterNameColumnToTheRemoteSiteTable : ISriptMethodExecution
    {
        #region ISriptMethodExecution Members

        public bool Execute(Script theScript, SetupStatus status)
        {
            string sqlCommad = "SELECT COUNT(*) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'RemoteSite' AND COLUMN_NAME = 'TargetPrinterName'";
            if ((int)theScript.SetupSettings.ScriptEngineAccessor.ExecuteWithResults(theScript, sqlCommad, null).Tables[0].Rows[0][0] == 0)
            {
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [RemoteSite] ADD [TargetPrinterName] nvarchar(100) NULL", null);
            }
            else
            {
                status.ExtendLastInfo("No need to update... ");
            }

            return true;
        }

        #endregion
    }
}
