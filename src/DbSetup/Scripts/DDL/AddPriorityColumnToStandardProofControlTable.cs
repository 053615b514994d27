/*
 * Adds a nullable integer Priority column to StandardProofControl, guarded by a lookup in
 * INFORMATION_SCHEMA.COLUMNS so that a repeated run changes nothing. Because the column is
 * nullable, the ALTER needs no default value for the rows already in the table.
 */
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts.DDL
{
    internal class AddPriorityColumnToStandardProofControlTable : ISriptMethodExecution
    {
        #region ISriptMethodExecution Members

        public bool Execute(Script theScript, SetupStatus status)
        {
            string sqlCommad = "SELECT COUNT(*) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'StandardProofControl' AND COLUMN_NAME = 'Priority'";
            if ((int)theScript.SetupSettings.ScriptEngineAccessor.ExecuteWithResults(theScript, sqlCommad, null).Tables[0].Rows[0][0] == 0)
            {
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [StandardProofControl] ADD [Priority] int NULL", null);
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
