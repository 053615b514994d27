/*
 * Adds a SoftwareFilter bit column to MeasurementDevice when INFORMATION_SCHEMA.COLUMNS does not
 * list it, so a repeated run only writes a note to the status. The ALTER gives neither a
 * nullability nor a default for the new column.
 */
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts.DDL
{
    internal class UpdateMeasurementDeviceTable : ISriptMethodExecution
    {
        #region ISriptMethodExecution Members

        public bool Execute(Script theScript, SetupStatus status)
        {
            string sqlCommad = "SELECT COUNT(*) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'MeasurementDevice' AND COLUMN_NAME = 'SoftwareFilter'";
            if ((int)theScript.SetupSettings.ScriptEngineAccessor.ExecuteWithResults(theScript, sqlCommad, null).Tables[0].Rows[0][0] == 0)
            {
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER Table [MeasurementDevice] ADD [SoftwareFilter] [bit]", null);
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
