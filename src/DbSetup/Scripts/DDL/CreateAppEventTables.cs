/*
 * Creates the AppEvent table when INFORMATION_SCHEMA.TABLES has no table of that name; otherwise
 * it only notes in the status that the table is already there.
 */
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts.DDL
{
    /// <summary>
    /// Create table of events list which can be used by generic Log Monitor utility
    /// </summary>
    class CreateAppEventTables : ISriptMethodExecution
    {
        #region ISriptMethodExecution Members

        public bool Execute(Script theScript, SetupStatus status)
        {
            string sqlCommad = "SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'AppEvent'";
            // COUNT(*) comes back as a SQL int, so the boxed cell unboxes directly to int. Any
            // nonzero count means the table exists and nothing is created.
            if ((int)theScript.SetupSettings.ScriptEngineAccessor.ExecuteWithResults(theScript, sqlCommad, null).Tables[0].Rows[0][0] == 0)
            {
                // ID has no default, so every insert must supply its own GUID, and all four
                // columns are NOT NULL.
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript,
                    @"CREATE TABLE AppEvent 
                    (
                     ID uniqueidentifier CONSTRAINT PK_AppEvent PRIMARY KEY NOT NULL,                      
                     Source nvarchar(100) NOT NULL,
                     Message nvarchar(500) NOT NULL,
                     LogTime datetime NOT NULL
                    )",
                    null);
            }
            else
            {
                status.ExtendLastInfo("No need to add table AppEvent... ");
            }

            return true;
        }

        #endregion
    }
}
