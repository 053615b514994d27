/*
 * Keeps the RipProtocol table, whose rows pair an integer process ID with a job GUID, in step with
 * the jobs each RIP service process is handling. Each method builds one QUARORIOTable query, or
 * one raw statement, and passes it to the IDbModify accessor. The insert and delete methods report
 * failure as an IQuarorioResult error rather than throwing. The read methods turn the returned
 * data set into a bool or a PID-to-jobs map.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.Common;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.Db.RipRelated
{
    public class RipLoadBalancer
    {
        /// <summary>
        /// No check for an existing row is made before the insert, so the same PID and job pair can
        /// be sent twice.
        /// </summary>
        public static IQuarorioResult RegisterJobForRipServiceInstance(
            IDbModify accessor,
            int ripServicePID,
            Guid cpJobId)
        {
            var assignmentsSnapshot = new QUARORIOTable("RipProtocol");
            assignmentsSnapshot.AddNumericColumn("PID", ripServicePID);
            assignmentsSnapshot.AddStringColumn("JobID", cpJobId);

            var rowDataSinkAffected = accessor.Insert(assignmentsSnapshot);
            // A count of zero or less counts as failure and comes back as an error result instead
            // of an exception.
            if (rowDataSinkAffected <= 0)
            {
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("RipProtocol record not inserted"));
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// True when any RipProtocol row carries the job ID, under whatever PID. A null data set or
        /// an empty first table gives false.
        /// </summary>
        public static bool IsJobAlreadyRegistered(
            IDbModify accessor,
            Guid cpJobId)
        {
            var selectQuery = new QUARORIOTable("RipProtocol");
            selectQuery.AddStringColumn("JobID");
            selectQuery.AddGuidCondition("JobID", cpJobId, Comparasion.equal, false);

            var result = accessor.Select(selectQuery);
            if ((result != null) && (result.Tables[0].Rows.Count != 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same test as IsJobAlreadyRegistered, also filtered by PID, so a job registered only
        /// under another process gives false.
        /// </summary>
        public static bool IsJobRegisteredForRipInstance(
            IDbModify accessor,
            int ripServicePID,
            Guid cpJobId)
        {
            var selectQuery = new QUARORIOTable("RipProtocol");
            selectQuery.AddStringColumn("JobID");
            selectQuery.AddNumericCondition("PID", ripServicePID, Comparasion.equal, true);
            selectQuery.AddGuidCondition("JobID", cpJobId, Comparasion.equal, false);

            var result = accessor.Select(selectQuery);
            if ((result != null) && (result.Tables[0].Rows.Count != 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deletes every row for the PID, so all of one process's jobs go in a single statement.
        /// </summary>
        public static IQuarorioResult UnregisterJobsFromRipService(
            IDbModify accessor,
            int ripServicePID)
        {
            var deleteQuery = new QUARORIOTable("RipProtocol");
            deleteQuery.AddNumericCondition("PID", ripServicePID, Comparasion.equal, true);

            var rowDataSinkAffected = accessor.Delete(deleteQuery);
            // Only a negative count is an error, so deleting zero rows, for example for a PID with
            // no jobs, still returns success.
            if (rowDataSinkAffected < 0)
            {
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Problem in RipProtocol deleting"));
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Removes the job's rows under any PID, since no PID condition is added.
        /// </summary>
        public static IQuarorioResult UnregisterJobFromRipInstance(
            IDbModify accessor,
            Guid cpJobId)
        {
            var deleteQuery = new QUARORIOTable("RipProtocol");
            deleteQuery.AddGuidCondition("JobID", cpJobId, Comparasion.equal, false);

            var rowDataSinkAffected = accessor.Delete(deleteQuery);
            if (rowDataSinkAffected < 0)
            {
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Problem in RipProtocol deleting"));
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Empties the whole table with a raw statement and no parameters; the returned count is
        /// discarded, so this method gives the caller no failure signal.
        /// </summary>
        public static void ClearRipProtocolTable(IDbModify accessor)
        {
            var deleteQuery = @"DELETE FROM [RipProtocol]";

            accessor.Delete((deleteQuery, (IEnumerable<DbParameter>)null));
        }

        /// <summary>
        /// Groups all rows by PID. For example, rows (7,A), (7,B) and (9,C) give {7:[A,B], 9:[C]}.
        /// A duplicate row adds the job twice to the same list, and a null or empty result yields
        /// an empty dictionary.
        /// </summary>
        public static Dictionary<int, List<Guid>> GetPIDsOfRipProcessesWithIdsOfCurrentlyProcessingJobs(
            IDbModify accessor)
        {
            var processingJobsInRipProcesses = new Dictionary<int, List<Guid>>();

            var selectQuery = new QUARORIOTable("RipProtocol");
            selectQuery.AddNumericColumn("PID");
            selectQuery.AddStringColumn("JobID");

            var result = accessor.Select(selectQuery);
            if ((result != null) && (result.Tables[0].Rows.Count != 0))
            {
                // Cells are converted through the accessor's field caster to get an int and a Guid
                // out of the raw row values.
                var fc = accessor.Adaption.FieldCast.Item1;
                foreach (System.Data.DataRow row in result.Tables[0].Rows)
                {
                    var pid = fc.Cast<int>(row["PID"]);
                    var jobId = fc.Cast<Guid>(row["JobID"]);

                    if (!processingJobsInRipProcesses.ContainsKey(pid))
                    {
                        processingJobsInRipProcesses.Add(pid, new List<Guid>() { jobId });
                    }
                    else
                    {
                        processingJobsInRipProcesses[pid].Add(jobId);
                    }
                }
            }

            return processingJobsInRipProcesses;
        }
    }
}
