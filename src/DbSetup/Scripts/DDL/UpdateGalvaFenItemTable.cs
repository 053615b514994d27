/*
 * Widens GalvaFenItem.Name from nvarchar(100) to nvarchar(1134), but only when INFORMATION_SCHEMA
 * reports a declared length of exactly 100, so a rerun after the change does nothing. NOT NULL is
 * restated in the ALTER so the column stays required.
 */
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts.DDL
{
    internal class UpdateGalvaFenItemTable : ISriptMethodExecution
    {
        #region ISriptMethodExecution Members

        public bool Execute(Script theScript, SetupStatus status)
        {
            // Reads the current declared length of GalvaFenItem.Name.
            string sqlCommad = "SELECT CHARACTER_MAXIMUM_LENGTH FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'GalvaFenItem' AND COLUMN_NAME = 'Name'";
            if ((int)theScript.SetupSettings.ScriptEngineAccessor.ExecuteWithResults(theScript, sqlCommad, null).Tables[0].Rows[0][0] == 100)
            {
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER Table [GalvaFenItem] ALTER COLUMN [Name] nvarchar(1134) NOT NULL", null);
            }

            return true;
        }

        #endregion
    }
}
