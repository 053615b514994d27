/*
 * Restarts jobs on one printer that are paused waiting for a given user action. It selects
 * JobState rows joined to Job, filtered by the job's printer, the paused state and the use case.
 * It then calls SetJobStateWithUserAction for each found job id with zeros and an empty string. A
 * failure on one job does not stop the loop, and all failures collapse into one error result.
 */
using System;
using System.Runtime.InteropServices;
using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.States;
using static QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory;

using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Db.JobTree;
using System.Data;
using QUARORIO.CPTypes.DB;
using QUARORIO.Db;
using QUARORIO.CPTypes;

namespace QUARORIO.Db.JobTree
{
    [ComVisible(false)]
    internal class UserActionUtil
    {
        internal static IQuarorioResult TryToRestartInternal(IDbReadonly selector, 
                DbLocalGUI db, Guid printerID, WaitForUserActionUseCase waitForUserActionUseCase)
        {
            //Everything started correctly
            var bSucceeded = true;

            var orderTable = new SelectTable("JobState");

            var jobTable = new SelectTable("Job");
            jobTable.AddStringColumn("ID");
            // Inner join from JobState's Job column to the Job table, so the printer condition can
            // be applied on Job.
            orderTable.AddJoin(SelectTable.JoinSolutionType.Inner, orderTable.TableName,
                "Job", jobTable);

            orderTable.AddStringColumn("Job");

            orderTable.AddJoinGuidCondition("Printer", printerID, Comparasion.equal, true, jobTable);
            // State and use case are compared by their enum names from ToString, so the stored
            // values must be those names.
            orderTable.AddStringCondition("State", PrintStatus.PS_Paused.ToString(), Comparasion.equal, true);
            orderTable.AddStringCondition("WaitForUserActionState", waitForUserActionUseCase.ToString(), Comparasion.equal, true);

            var dataSet = selector.Select(orderTable);
            if (dataSet == null)
            {
                return GetErrorFromException(new InvalidOperationException("Invalid job"));
            }

            // No waiting jobs counts as success.
            if (dataSet.Tables[0].Rows.Count == 0)
            {
                return GetSuccess();
            }

            var l_iFCI = selector.Adaption.FieldCast.Item1;

            foreach (DataRow row in dataSet.Tables[0].Rows)
            {
                var jobId = l_iFCI.Cast<Guid>(row["Job"]);
                if (!((IDbCommon)db).SetJobStateWithUserAction(jobId, 0, 0, string.Empty))
                {
                    // The loop keeps going so the remaining jobs still get restarted.
                    bSucceeded = false;
                }
            }

            if (!bSucceeded)
            {
                // The result does not say which or how many jobs failed.
                return GetErrorFromException(new ExecutionEngineException("One or more Reprinting does not work"));
            }
            return GetSuccess();
        }

    }
}
