/*
 * Creates the DongleSerialNumber table, which has a GUID primary key and a 64-bit SerialNumber,
 * only if INFORMATION_SCHEMA.TABLES does not list it yet. When the table exists nothing is changed
 * and a note goes to the status. Either way the step returns true.
 */
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts.DDL
{
    internal class CreateDongleSerialNumberTable : ISriptMethodExecution
    {
        #region ISriptMethodExecution Members

        public bool Execute(Script theScript, SetupStatus setupStatus)
        {
            string sqlCommad = "SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'DongleSerialNumber'";
            if ((int)theScript.SetupSettings.ScriptEngineAccessor.ExecuteWithResults(theScript, sqlCommad, null).Tables[0].Rows[0][0] == 0)
            {
                // ID has no default value, so every insert must supply the GUID itself.
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript,
                    @"CREATE TABLE DongleSerialNumber 
                    (
                     ID uniqueidentifier CONSTRAINT PK_DongleSerialNumber PRIMARY KEY NOT NULL,                      
                     SerialNumber bigint NOT NULL
                    )",
                    null);
            }
            else
            {
                setupStatus.ExtendLastInfo("No need to add table AppEvent... ");
            }

            return true;
        }

        #endregion
    }
}
