/*
 * Adds a nullable JobType nvarchar(50) column to the Job table only when
 * INFORMATION_SCHEMA.COLUMNS does not list it, so the step can run again on any database. On an
 * already updated database it writes a note to the status and leaves the schema alone.
 */
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts.DDL
{
    internal class AddJobTypeColumnToTheJobTable : ISriptMethodExecution
    {
        #region ISriptMethodExecution Members

        public bool Execute(Script theScript, SetupStatus status)
        {
            string sqlCommad = "SELECT COUNT(*) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Job' AND COLUMN_NAME = 'JobType'";
            if ((int)theScript.SetupSettings.ScriptEngineAccessor.ExecuteWithResults(theScript, sqlCommad, null).Tables[0].Rows[0][0] == 0)
            {
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [Job] ADD [JobType] nvarchar(50) NULL", null);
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
