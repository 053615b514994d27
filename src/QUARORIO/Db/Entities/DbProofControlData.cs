/*
 * Reads and writes proof-control evaluation rows, each tying an evaluation text to a strip, frame,
 * standard and caliset. The interface methods open a read-only context through the factory inside
 * TransactionRepeater.Run. The internal static helpers take an existing accessor, so callers can
 * run them inside their own transactions. Both the single-ID read and the per-job read convert
 * rows through CreateResult, which uses the adaption's field caster. Measurement XML is fetched
 * separately through MeasurementDbUtil as raw bytes and decoded to text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Runtime.InteropServices;
using System.Text;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.Db;
using QUARORIO.CPTypes.ProofControlAddOn;
using QUARORIO.Db.Measurement;
using QUARORIO.Db.Utilities;

namespace QUARORIO.Db.Entities
{
    /* DB-Definition:
     * TABLE: ProofControlEvaluation
     *          - ID           : GUID
     *          - StripID      : GUID
     *          - FrameID      : GUID
     *          - StandardID   : GUID
     *          - CalisetID    : GUID
     *          - Evaluation   : LONGTEXT
     */
    [ComVisible(false)]
    public class DbProofControlData : DbEntity<ProofControlResult>, IDbProofControlData
    {
        public DbProofControlData(DbAccessFactory factory) : base(factory) { }

        /// <summary>
        /// Returns all evaluations for the frames of the given job. An element can be null where a
        /// row's Evaluation is empty (see CreateResult).
        /// </summary>
        ProofControlResult[] IDbProofControlData.GetForJob(System.Guid jobId)
        {
            return TransactionRepeater.Run<ProofControlResult[]>((ProofControlResult[])null, () =>
                {
                    using (var context = Factory.BeginReadOnlyAccess())
                    {
                        return GetForJob(context, jobId);
                    }
                });
        }

        string IDbProofControlData.GetMeasurementDataXml(System.Guid frameId, System.Guid stripId)
        {
            return TransactionRepeater.Run<string>((string)null, () =>
                {
                    byte[] buffer;

                    using (var context = Factory.BeginReadOnlyAccess())
                    {
                        if (!MeasurementDbUtil.GetMeasureResult(context, frameId, stripId, out buffer).Succeeded)
                        {
                            // getting the results is more a convenience than the core functionality. but since for
                            // any link which needs the results implicitly calls this method, returning null will be
                            // interpreted as 'result does not exist' (which might not be true), and crash.
                            return string.Empty;
                        }
                    }

                    // The bytes are decoded with Encoding.Default, so the text depends on the
                    // process's default encoding: the ANSI code page on .NET Framework, and UTF-8
                    // on .NET Core.
                    return Encoding.Default.GetString(buffer);
                });
		}

        /// <summary>
        /// Returns null when no row matches, when the row's Evaluation is empty, or after any
        /// exception. Exceptions are traced through StaticTrace and not rethrown.
        /// </summary>
        internal static ProofControlResult Get(IDbReadonly selector, System.Guid id)
        {
            try
            {
                QUARORIOTable data = new QUARORIOTable("ProofControlEvaluation");
                data.AddGuidCondition("ID", id, Comparasion.equal,true);
				data.AddStringColumn("Evaluation");
                data.AddStringColumn("StandardID");
                data.AddStringColumn("FrameID");
                data.AddStringColumn("CalisetID");
                data.AddStringColumn("ID");
                data.AddStringColumn("StripID");
                DataSet ds = selector.Select(data);
                // Item1 of FieldCast converts raw column values into model types such as Guid and
                // string.
                var dbConverter = selector.Adaption.FieldCast.Item1;
                if (ds.Tables[0].Rows.Count > 0)
                    return CreateResult(dbConverter, ds.Tables[0].Rows[0]);
            }
            catch (Exception e)
            {
                StaticTrace(e, "Get");
                return null;
            }
            return null;
        }

        internal static IQuarorioResult SetEvaluationResult(IDbModify accessor, System.Guid stripID, System.Guid frameID, 
                                                        System.Guid standardID, System.Guid caliSetID, string evaluationResult)
        {
            QUARORIOTable data = new QUARORIOTable("ProofControlEvaluation");
            // A new ID is created on every call, so each save adds a row. Earlier evaluations of
            // the same strip and frame are kept, and GetEvaluationResult returns them all.
            data.AddStringColumn("ID", Guid.NewGuid());
            data.AddStringColumn("StripID", stripID);
            data.AddStringColumn("FrameID", frameID);
            data.AddStringColumn("StandardID", standardID);
            data.AddStringColumn("CalisetID", caliSetID);
            data.AddStringColumn("Evaluation", evaluationResult);

            // Only an insert count above zero is success; zero or a negative count maps to the
            // localized insert error.
            return (accessor.Insert(data) > 0)
                       ? QuarorioResultFactory.GetSuccess()
                       : QuarorioResultFactory.GetCustomError(Localized.Resources.Properties.Resources.Error_InsertingEvaluationResults);
        }

        internal static IQuarorioResult GetEvaluationResult(IDbReadonly selector, System.Guid stripID, System.Guid frameID, out string[] evaluationResultsArray)
        {
            // The out array stays null on every error path and is filled only just before success
            // is returned.
            evaluationResultsArray = null;

            List<string> evaluationResults = new List<string>();

            try
            {
                QUARORIOTable data = new QUARORIOTable("ProofControlEvaluation");
                // Passing Guid.Empty as stripID drops the strip filter and returns every
                // evaluation of the frame. For example, a frame with rows for three strips yields
                // three strings.
                if (stripID != System.Guid.Empty)
                    data.AddGuidCondition("StripID", stripID, Comparasion.equal, true);
                data.AddGuidCondition("FrameID", frameID, Comparasion.equal, true);
                data.AddStringColumn("Evaluation");

                DataSet ds = selector.Select(data);

                if (ds == null)
                    return QuarorioResultFactory.GetErrorFromException(new NotSupportedException("Evaluation not found"));

                var dbConverter = selector.Adaption.FieldCast.Item1;

                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    var evaluationResult = dbConverter.Cast<string>(r["Evaluation"]);
                    // A single NULL Evaluation fails the whole call and discards the texts already
                    // collected.
                    if (evaluationResult == null)
                        return QuarorioResultFactory.GetErrorFromException(new NotSupportedException("Evaluation not found"));

                    evaluationResults.Add(evaluationResult);
                }

                // Finding no rows is reported as an error, not as success with an empty array.
                if (evaluationResults.Count == 0)  // There is no data from the database found for the specific strip
                    return QuarorioResultFactory.GetErrorFromException(new NotSupportedException("Evaluation not found")); ;
            }
            catch (Exception e)
            {
                return QuarorioResultFactory.GetErrorFromException(e);
            }

            // Copy evaluation results from List<string> into string[] to be passed in the DB Results file
            if (evaluationResults.Count > 0)
            {
                evaluationResultsArray = new string[evaluationResults.Count];
                for (int i = 0; i < evaluationResults.Count; i++)
                {
                    evaluationResultsArray[i] = evaluationResults[i];
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        private static ProofControlResult[] GetForJob(IDbReadonly selector, Guid jobId)
        {
            // The query joins through Frame.JobID, because ProofControlEvaluation has no job
            // column. SELECT PCE.* supplies every column that CreateResult reads.
            var ds = selector.Select((
                "SELECT PCE.* " +
                "from ProofControlEvaluation AS PCE, Frame AS FR " +
                "WHERE FR.JobID = @jobId AND PCE.FrameID = FR.ID",
                new[] { selector.Adaption.CreateParameter("jobId", jobId) }));

            var dbConverter = selector.Adaption.FieldCast.Item1;

            List<ProofControlResult> results = new List<ProofControlResult>();

            foreach (DataRow r in ds.Tables[0].Rows)
            {
                ProofControlResult x = CreateResult(dbConverter, r);
                results.Add(x);
            }

            return results.ToArray();
        }

        private static ProofControlResult CreateResult(IDbField2Model db2model, DataRow row)
        {
            // An empty or NULL evaluation yields null before any GUID column is read, so those
            // columns are never cast for such rows.
            var result = db2model.Cast<string>(row["Evaluation"]);
            if (string.IsNullOrEmpty(result))
                return null;

            var id = db2model.Cast<Guid>(row["ID"]);
            var standardId = db2model.Cast<Guid>(row["StandardID"]);
            var frameId = db2model.Cast<Guid>(row["FrameID"]);
            var caliSetId = db2model.Cast<Guid>(row["CalisetID"]);
            var stripId = db2model.Cast<Guid>(row["StripID"]);

            // Create takes the strip ID before the standard and frame IDs, which differs from the
            // order of the columns read above.
            return ProofControlResult.Create(id, stripId, standardId, frameId, caliSetId, result);
        }
    }
}
