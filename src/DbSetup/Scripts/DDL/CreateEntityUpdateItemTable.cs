/*
 * Creates the EntityUpdateItems table when it is missing; otherwise it only adds a note to the
 * status. EntityName starts as nvarchar(100), the exact length UpdateEntityUpdateItemTable looks
 * for before it widens the column. A table created here and later passed through that step
 * therefore ends up at nvarchar(1134).
 */
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts.DDL
{
    internal class CreateEntityUpdateItemTable : ISriptMethodExecution
    {
        #region ISriptMethodExecution Members

        public bool Execute(Script theScript, SetupStatus status)
        {
            string sqlCommad = "SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'EntityUpdateItems'";
            if ((int)theScript.SetupSettings.ScriptEngineAccessor.ExecuteWithResults(theScript, sqlCommad, null).Tables[0].Rows[0][0] == 0)
            {
                // Every column is NOT NULL with no default, so each insert must provide all ten
                // values. Context is ntext and has no declared length, unlike the nvarchar(100)
                // columns.
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, 
                    @"CREATE TABLE EntityUpdateItems 
                    (
                     ID uniqueidentifier CONSTRAINT PK_EntityUpdateItems PRIMARY KEY NOT NULL, 
                     EntityID uniqueidentifier NOT NULL,
                     EntityName nvarchar(100) NOT NULL,
                     InstallationState nvarchar(100) NOT NULL,
                     EntityType nvarchar(100) NOT NULL,
                     Source nvarchar(100) NOT NULL,
                     Version nvarchar(100) NOT NULL,
                     Date datetime NOT NULL,
                     UpdateType nvarchar(100) NOT NULL,
                     Context ntext NOT NULL
                    )",
                    null);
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
