/*
 * Reads and writes the media and ink totals of one job in the JobAccounting table, keyed by JobID.
 * The getter sets all out values to their defaults first, and the setter updates the row or
 * inserts it. Both report their outcome through QuarorioResultFactory.
 */
using System;
using System.Data;

using QUARORIO.CPTypes.JobList;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.Db.JobTree
{
    /// <summary>
    /// The accounting of a printed job (JobAccounting: media used in square metres, ink used in
    /// millilitres), one row per job.
    /// </summary>
    public class JobAccounting : IJobAccounting
    {
        public IQuarorioResult GetJobAccountingData(IDbReadonly selector, Guid aJobGUID,
            out double mediaUsage_SqrM, out double totalInkUsage_ml, out bool isJobAccountingDataAvailable)
        {
            mediaUsage_SqrM = 0.0;
            totalInkUsage_ml = 0.0;
            isJobAccountingDataAvailable = false;

            var table = new QUARORIOTable("JobAccounting");
            table.AddDoubleColumn("MediaUsage_sqrm");
            table.AddDoubleColumn("InkUsage_ml");
            table.AddGuidCondition("JobID", aJobGUID);
            DataSet ds = selector.Select(table);
            // A missing DataSet, or one with no tables, is an error. An empty table is not: the
            // call succeeds with the flag false and both values 0.
            if (ds == null || ds.Tables.Count == 0)
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("JobAccounting"));

            if (ds.Tables[0].Rows.Count > 0)
            {
                var cast = selector.Adaption.FieldCast.Item1;
                DataRow row = ds.Tables[0].Rows[0];
                // Only the first matching row is read, and a NULL cell reads as 0.
                mediaUsage_SqrM = row.IsNull("MediaUsage_sqrm") ? 0.0 : cast.Cast<double>(row["MediaUsage_sqrm"]);
                totalInkUsage_ml = row.IsNull("InkUsage_ml") ? 0.0 : cast.Cast<double>(row["InkUsage_ml"]);
                isJobAccountingDataAvailable = true;
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Updates the row of the job, or inserts one when the job has none yet.
        /// </summary>
        public IQuarorioResult SetJobAccountingData(IDbModify accessor, Guid aJobGUID, double mediaUsage_SqrM, double totalInkUsage_ml)
        {
            var table = new QUARORIOTable("JobAccounting");
            table.AddDoubleColumn("MediaUsage_sqrm", mediaUsage_SqrM);
            table.AddDoubleColumn("InkUsage_ml", totalInkUsage_ml);
            table.AddGuidCondition("JobID", aJobGUID);
            int count = accessor.Update(table);
            // No row matched the JobID, so a new ID and the JobID are added and the row is
            // inserted. A negative count from Update skips the insert and ends as an error.
            if (count == 0)
            {
                table.AddStringColumn("ID", Guid.NewGuid());
                table.AddStringColumn("JobID", aJobGUID);
                count = accessor.Insert(table);
            }
            return count > 0
                ? QuarorioResultFactory.GetSuccess()
                : QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("JobAccounting"));
        }
    }
}
