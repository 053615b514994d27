/*
 * Loads the state of one job from the JobState table and maps the first returned row to a JobState
 * object. Get(Guid) opens its own read-only access, while Get(IDbReadonly, Guid) reuses a caller's
 * selector; both build the query with ReadJobState and map the DataSet with the private Get.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using BasicTools.Logging;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.DB;

namespace QUARORIO.Db.Entities
{
    [ComVisible(false), LogAttribute("DbJobState")]
    public class DbJobState : QUARORIO.Db.Utilities.DbEntity<JobState>, IDbJobState
    {
        public DbJobState(DbAccessFactory factory) : base(factory) { }

        public JobState Get(Guid jobID)
        {
            return TransactionRepeater.Run<JobState>(null,
                () =>
                {
                    using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    {
                        return Get(selector, jobID);
                    }
                });
        }

        public JobState Get(IDbReadonly selector, Guid jobID)
        {
            return Get(selector, ReadJobState(selector, jobID));
        }

        private JobState Get(IDbReadonly selector, DataSet ds)
        {
            // Null stands for both a missing DataSet and a job with no stored state row.
            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            IDbField2Model cast = selector.Adaption.FieldCast.Item1;

            DataRow row = ds.Tables[0].Rows[0];
            JobState jobState = new JobState();
            // The State text is parsed case-insensitively into the enum field; text that names no
            // member makes the whole result null rather than a partly filled object.
            if (!Enum.TryParse(cast.Cast<string>(row["State"]), true, out jobState.State))
            {
                return null;
            }

            jobState.Message = cast.Cast<string>(row["Message"]);
            jobState.JobID = cast.Cast<Guid>(row["Job"]);
            jobState.LastUpdate = cast.Cast<long>(row["LastUpdate"]);
            jobState.WaitForUserActionState = cast.Cast<string>(row["WaitForUserActionState"]);
            jobState.PutJobOnHold = cast.Cast<string>(row["PutJobOnHold"]);
            return jobState;
        }

        private DataSet ReadJobState(IDbReadonly selector, Guid jobID)
        {
            QUARORIOTable table = new QUARORIOTable("JobState");
            table.AddGuidCondition("Job", jobID);
            table.AddStringColumn("Job");
            table.AddStringColumn("State");
            table.AddStringColumn("Message");
            table.AddStringColumn("WaitForUserActionState");
            table.AddStringColumn("PutJobOnHold");
            // LastUpdate is selected as numeric and read back as long; the other columns, the Job
            // Guid included, are selected as strings.
            table.AddNumericColumn("LastUpdate");

            return selector.Select(table);
        }
    }
}
