/*
 * Creates DummyTable with a GUID primary key and a required Name nvarchar(50) column, but only
 * when INFORMATION_SCHEMA.TABLES shows no table by that name. Running the step again leaves an
 * existing table and its rows untouched and just adds a note to the status.
 */
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts.DDL
{
    class CreateDummyTable : ISriptMethodExecution
    {
        #region ISriptMethodExecution Members

        public bool Execute(Script theScript, SetupStatus status)
        {
            string sqlCommad = "SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'DummyTable'";
            if ((int)theScript.SetupSettings.ScriptEngineAccessor.ExecuteWithResults(theScript, sqlCommad, null).Tables[0].Rows[0][0] == 0)
            {
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "CREATE TABLE DummyTable (ID uniqueidentifier CONSTRAINT PK_DummyTable PRIMARY KEY NOT NULL, Name nvarchar(50) NOT NULL)", null);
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
