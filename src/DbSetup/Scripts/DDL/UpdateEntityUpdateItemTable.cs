/*
 * Widens EntityUpdateItems.EntityName from nvarchar(100) to nvarchar(1134) when its declared
 * length is exactly 100. Any other length, including an already widened column, is left alone, and
 * unlike the sibling steps no status note is written.
 */
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts.DDL
{
    internal class UpdateEntityUpdateItemTable : ISriptMethodExecution
    {
        #region ISriptMethodExecution Members

        public bool Execute(Script theScript, SetupStatus status)
        {
            string sqlCommad = "SELECT CHARACTER_MAXIMUM_LENGTH FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'EntityUpdateItems' AND COLUMN_NAME = 'EntityName'";
            if ((int)theScript.SetupSettings.ScriptEngineAccessor.ExecuteWithResults(theScript, sqlCommad, null).Tables[0].Rows[0][0] == 100)
            {
                // NOT NULL is restated because an ALTER COLUMN without it could leave the column
                // nullable.
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER Table [EntityUpdateItems] ALTER COLUMN [EntityName] nvarchar(1134) NOT NULL", null);
            }

            return true;
        }

        #endregion
    }
}
