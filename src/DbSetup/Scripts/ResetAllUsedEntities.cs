/*
 * Resets ActivationStatus to "NotDownloaded" in five tables with one parameterized UPDATE per
 * table, run through theScript.DbEngineAccessor. Rows already marked "Deactivated" keep their
 * status. SpotColorDetails, StandardDetails, PrinterCaliContainer and PaperType are limited to
 * rows whose Creator equals one fixed GUID, while PrinterType is updated whatever its creator. The
 * statements run one after another with no transaction opened here.
 */
using System;
using System.Data;
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
    class ResetAllUsedEntities : ISriptMethodExecution
    {
        public bool Execute(Script theScript, SetupStatus status)
        {
            // A 'Downloaded' row becomes 'NotDownloaded' and a 'Deactivated' row is skipped. A row
            // with a NULL status is skipped too, because NULL != 'Deactivated' is not true in SQL.
            var query = "UPDATE SpotColorDetails SET ActivationStatus = @paramNewActivationStatus WHERE ActivationStatus != @paramActivationStatus AND Creator = @paramCreator";
            // Each statement gets its own parameter array, and each parameter name must match an
            // @-placeholder in the query text.
            var spotColorDetailsParams = new[]
            {
                theScript.DbEngineAccessor.Adaption.CreateParameter("paramNewActivationStatus", SqlDbType.NVarChar, "NotDownloaded"),
                theScript.DbEngineAccessor.Adaption.CreateParameter("paramActivationStatus", SqlDbType.NVarChar, "Deactivated"),
                theScript.DbEngineAccessor.Adaption.CreateParameter("paramCreator", new Guid("bd1a98c5-4df2-4a41-a79b-553fb8938b34"))
            };
            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, query, spotColorDetailsParams);

            query = "UPDATE StandardDetails SET ActivationStatus = @paramNewActivationStatus WHERE ActivationStatus != @paramActivationStatus AND Creator = @paramCreator";
            var standardDetailsParams = new[]
            {
                theScript.DbEngineAccessor.Adaption.CreateParameter("paramNewActivationStatus", SqlDbType.NVarChar, "NotDownloaded"),
                theScript.DbEngineAccessor.Adaption.CreateParameter("paramActivationStatus", SqlDbType.NVarChar, "Deactivated"),
                theScript.DbEngineAccessor.Adaption.CreateParameter("paramCreator", new Guid("bd1a98c5-4df2-4a41-a79b-553fb8938b34"))
            };
            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, query, standardDetailsParams);

            query = "UPDATE PrinterCaliContainer SET ActivationStatus = @paramNewActivationStatus WHERE ActivationStatus != @paramActivationStatus AND Creator = @paramCreator";
            var printerCaliContainerParams = new[]
            {
                theScript.DbEngineAccessor.Adaption.CreateParameter("paramNewActivationStatus", SqlDbType.NVarChar, "NotDownloaded"),
                theScript.DbEngineAccessor.Adaption.CreateParameter("paramActivationStatus", SqlDbType.NVarChar, "Deactivated"),
                theScript.DbEngineAccessor.Adaption.CreateParameter("paramCreator", new Guid("bd1a98c5-4df2-4a41-a79b-553fb8938b34"))
            };
            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, query, printerCaliContainerParams);

            query = "UPDATE PaperType SET ActivationStatus = @paramNewActivationStatus WHERE ActivationStatus != @paramActivationStatus AND Creator = @paramCreator";
            var paperTypeParams = new[]
            {
                theScript.DbEngineAccessor.Adaption.CreateParameter("paramNewActivationStatus", SqlDbType.NVarChar, "NotDownloaded"),
                theScript.DbEngineAccessor.Adaption.CreateParameter("paramActivationStatus", SqlDbType.NVarChar, "Deactivated"),
                theScript.DbEngineAccessor.Adaption.CreateParameter("paramCreator", new Guid("bd1a98c5-4df2-4a41-a79b-553fb8938b34"))
            };
            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, query, paperTypeParams);

            // This statement has no Creator condition, so every PrinterType row that isn't
            // deactivated is reset, and the array below holds only two parameters.
            query = "UPDATE PrinterType SET ActivationStatus = @paramNewActivationStatus WHERE ActivationStatus != @paramActivationStatus";
            var printerTypeParams = new[]
            {
                theScript.DbEngineAccessor.Adaption.CreateParameter("paramNewActivationStatus", SqlDbType.NVarChar, "NotDownloaded"),
                theScript.DbEngineAccessor.Adaption.CreateParameter("paramActivationStatus", SqlDbType.NVarChar, "Deactivated"),
            };
            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, query, printerTypeParams);

            // This line is reached only if no ExecuteNonQuery call throws; this method doesn't
            // roll back earlier updates when a later one fails.
            return true;
        }
    }
}
