/*
 * Widens the ImageRuleValue and ProofRuleValue columns of SmartHotfolderRuleDetail from
 * nvarchar(50) to nvarchar(100). Each column is checked and altered on its own. If only one of
 * them was widened earlier, the other is still changed, and each skipped column adds its own note
 * to the status.
 */
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts.DDL
{
    internal class ChangeColumnsLimitationsInSmartHotfolderRuleDetailDbTable : ISriptMethodExecution
    {
        #region ISriptMethodExecution Members

        public bool Execute(Script theScript, SetupStatus status)
        {
            string sqlCommadForImageRuleValue = "SELECT character_maximum_length FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'SmartHotfolderRuleDetail' AND COLUMN_NAME = 'ImageRuleValue'";
            // Only a declared length of exactly 50 triggers the ALTER. Any other value is left as
            // it is, so a column is never narrowed: 100, another size, or -1, which
            // INFORMATION_SCHEMA reports for nvarchar(max).
            if ((int)theScript.SetupSettings.ScriptEngineAccessor.ExecuteWithResults(theScript, sqlCommadForImageRuleValue, null).Tables[0].Rows[0][0] == 50)
            {
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [SmartHotfolderRuleDetail] ALTER COLUMN [ImageRuleValue] nvarchar(100)", null);
            }
            else
            {
                status.ExtendLastInfo("No need to change ImageRuleValue column... ");
            }

            string sqlCommadForProofRuleValue = "SELECT character_maximum_length FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'SmartHotfolderRuleDetail' AND COLUMN_NAME = 'ProofRuleValue'";
            if ((int)theScript.SetupSettings.ScriptEngineAccessor.ExecuteWithResults(theScript, sqlCommadForProofRuleValue, null).Tables[0].Rows[0][0] == 50)
            {
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [SmartHotfolderRuleDetail] ALTER COLUMN [ProofRuleValue] nvarchar(100)", null);
            }
            else
            {
                status.ExtendLastInfo("No need to change ProofRuleValue column... ");
            }

            return true;
        }

        #endregion
    }
}
