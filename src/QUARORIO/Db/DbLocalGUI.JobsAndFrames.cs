/*
 * Carries the job, frame and job protocol calls of IDbGUI down to DbJob, DbFrame, JobProtocoler,
 * FrameDbUtil and ExtraDAL, and adds lookups, file counts, deactivations and job state changes.
 * Nearly every member puts its work in a lambda handed to TransactionRepeater.Run and opens its
 * accessor inside that lambda: Factory.BeginReadOnlyAccess for reads, and Factory.BeginTransaction
 * for writes, which commit only after the step reports success. Query results come back as a
 * DataSet. The first table is mapped row by row through the adaption's FieldCast into Guids,
 * counts or result objects. Private helpers hold the repeated shapes: Deactivate for update
 * statements, ReadColumnValue and ReadIDs for single-table lookups, and AddFileCount and
 * ReadWorkflowFileCounts for the file counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Db.Entities;
using QUARORIO.Db.JobTree;
using QUARORIO.JobProtocol;

namespace QUARORIO.Db
{
    /// <summary>
    /// The IDbGUI members that hand jobs, frames and the job protocol to the entity helpers:
    /// each read runs on a read-only accessor, each write in a transaction committed on success.
    /// </summary>
    public partial class DbLocalGUI
    {
        /// <summary>
        /// Builds a new DbJob on every call from the shared factory, protocoler, job tree accessor,
        /// UnitHlp and path translator, so no DbJob object is kept from one IDbGUI call to the
        /// next.
        /// </summary>
        private DbJob CreateDbJob()
        {
            return new DbJob(Factory, JobProtocoler, _jobTreeAccessor, UnitHlp, _pathTranslator);
        }

        /// <summary>
        /// Also builds a new DbFrame on every call, but it takes only the factory, UnitHlp and job
        /// tree accessor. The frame members below open no accessor themselves and leave that to
        /// DbFrame.
        /// </summary>
        private DbFrame CreateDbFrame()
        {
            return new DbFrame(Factory, UnitHlp, _jobTreeAccessor);
        }

        /// <summary>
        /// Writes the job together with all its frames by passing false for updateFramesOnly.
        /// </summary>
        bool IDbGUI.WriteJobAndFrames(IJob job)
        {
            return ((IDbGUI)this).WriteJobAndFrames(job, false);
        }

        bool IDbGUI.WriteJobAndFrames(IJob job, bool updateFramesOnly)
        {
            // The transaction is begun inside the lambda, so each time Run invokes it a new
            // accessor is opened. False is passed as Run's first argument.
            return TransactionRepeater.Run(false, () =>
            {
                using (IDbCommitableModify accessor = Factory.BeginTransaction())
                {
                    bool written = CreateDbJob().WriteJobAndFrames(accessor, job, updateFramesOnly);
                    // Commits only when DbJob reports the write as done. Otherwise the using block
                    // disposes the transaction without Commit, so a partial write is never
                    // committed here.
                    if (written)
                        accessor.Commit();
                    return written;
                }
            });
        }

        bool IDbGUI.WriteJob(IJob job)
        {
            return TransactionRepeater.Run(false, () =>
            {
                using (IDbCommitableModify accessor = Factory.BeginTransaction())
                {
                    // No DbJob is built here, unlike the overload above. The extension writes the
                    // job alone, and its result's Succeeded flag decides whether to commit.
                    bool written = JobDbUtilExtension.WriteJob(accessor, job).Succeeded;
                    if (written)
                        accessor.Commit();
                    return written;
                }
            });
        }

        bool IDbGUI.ReadJob(Guid jobID, out IJob job)
        {
            // The job comes out through the lambda's own out parameter, which is declared to Run
            // together with the job out value.
            return TransactionRepeater.Run<bool, IJob>(false, out job, (out IJob readJob) =>
            {
                using (var selector = Factory.BeginReadOnlyAccess())
                    return JobDbUtil.ReadJob(selector, UnitHlp, jobID, out readJob).Succeeded;
            });
        }

        bool IDbGUI.ReadJob(Guid jobID, out string jobXml)
        {
            return TransactionRepeater.Run<bool, string>(false, out jobXml, (out string readXml) =>
            {
                using (var selector = Factory.BeginReadOnlyAccess())
                    return JobDbUtil.ReadJob(selector, UnitHlp, jobID, false, out readXml).Succeeded;
            });
        }

        bool IDbGUI.WriteFrames(IJob job)
        {
            // There is no Run wrapper or accessor here. DbFrame already holds the factory and
            // carries out the write itself.
            return CreateDbFrame().WriteFrames(job);
        }

        bool IDbGUI.WriteFrame(IFrame frame, Guid jobID)
        {
            // The jobID goes along so the frame is written under that job.
            return CreateDbFrame().WriteFrame(frame, jobID);
        }

        bool IDbGUI.ReadFrame(Guid frameID, out string frameXml)
        {
            return CreateDbFrame().ReadFrame(frameID, out frameXml);
        }

        bool IDbGUI.ReadFrame(Guid frameID, out IFrame frame)
        {
            // GetFrame also yields two Guids, which this member discards. Only the frame and the
            // Succeeded flag are passed on.
            return CreateDbFrame().GetFrame(frameID, out frame, out Guid _, out Guid _).Succeeded;
        }

        bool IDbGUI.GetFramesForJob(Guid jobID, out Guid[] frameIDs)
        {
            return TransactionRepeater.Run<bool, Guid[]>(false, out frameIDs, (out Guid[] ids) =>
            {
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    List<Guid> frames = FrameDbUtil.GetFramesForJob(selector, jobID);
                    // A null list from FrameDbUtil counts as failure. The caller then gets an
                    // empty array and false, never a null array. An empty list gives an empty
                    // array and true.
                    ids = frames?.ToArray() ?? new Guid[0];
                    return frames != null;
                }
            });
        }

        Dictionary<Guid, Guid> IDbGUI.GetFramesForJobs()
        {
            // Passes EscalateException where the other reads pass false. The FrameDbUtil overload
            // without a job id returns one dictionary covering all jobs.
            return TransactionRepeater.Run(TransactionRepeater.EscalateException, () =>
            {
                using (var selector = Factory.BeginReadOnlyAccess())
                    return FrameDbUtil.GetFramesForJob(selector);
            });
        }

        bool IDbGUI.GetPrinterLoad(Guid currPrinterID, bool checkRip, out double currPrinterLoad)
        {
            return TransactionRepeater.Run<bool, double>(false, out currPrinterLoad, (out double load) =>
            {
                // Hands the open accessor to the GetPrinterLoad overload that takes one; checkRip
                // is passed through unchanged.
                using (var selector = Factory.BeginReadOnlyAccess())
                    return GetPrinterLoad(selector, currPrinterID, checkRip, out load);
            });
        }

        IQuarorioResult IDbGUI.SetJobProtocolEntry(Guid jobID, IQuarorioResult operationResult, DateTime time)
        {
            // Handed straight to the protocoler with no accessor opened here, and its result is
            // returned unchanged.
            return JobProtocoler.SetJobProtocolEntryAsSeparateTransaction(jobID, operationResult, time);
        }

        IQuarorioResult IDbGUI.GetJobProtocol(Guid jobID, JobProtocolFilter filter, out string jobProtocolXML)
        {
            // Passes ReportExceptionAsQuarorioResult as Run's first argument, to go with the
            // IQuarorioResult return type, where the bool reads pass false.
            return TransactionRepeater.Run<IQuarorioResult, string>(TransactionRepeater.ReportExceptionAsQuarorioResult, out jobProtocolXML, (out string xml) =>
            {
                using (var selector = Factory.BeginReadOnlyAccess())
                    return JobProtocoler.GetJobProtocol(selector, jobID, filter, out xml);
            });
        }

        IQuarorioResult IDbGUI.GetJobProtocolEntriesForJob(Guid jobID, out IList<Guid> entryCollection)
        {
            return TransactionRepeater.Run<IQuarorioResult, IList<Guid>>(TransactionRepeater.ReportExceptionAsQuarorioResult, out entryCollection, (out IList<Guid> entries) =>
            {
                using (var selector = Factory.BeginReadOnlyAccess())
                    return JobProtocoler.GetJobProtocolEntriesForJob(selector, jobID, out entries);
            });
        }
        bool IDbGUI.DeactivateSpotColorDetails(List<Guid> spotColorDetails)
        {
            // Each deactivation member only picks the ExtraDAL statement builder for its id list.
            // Deactivate runs the statement and owns the transaction.
            return Deactivate(adapt => ExtraDAL.DeactivateSpotColorDetailsForIDList(adapt, spotColorDetails));
        }

        bool IDbGUI.DeactivateStandardDetails(List<Guid> standardDetails)
        {
            return Deactivate(adapt => ExtraDAL.DeactivateStandardDetailsForIDList(adapt, standardDetails));
        }

        bool IDbGUI.DeactivateCalibrations(List<Guid> calibrations)
        {
            return Deactivate(adapt => ExtraDAL.DeactivateCaliContainerForIDList(adapt, calibrations));
        }

        bool IDbGUI.DeactivatePapers(List<Guid> papers)
        {
            return Deactivate(adapt => ExtraDAL.DeactivatePaperTypeForIDList(adapt, papers));
        }

        /// <summary>
        /// Runs one deactivation statement in its own transaction; an empty id list changes nothing.
        /// </summary>
        private bool Deactivate(Func<CPTypes.Interfaces.Db.IDbAdaption, (string, IEnumerable<System.Data.Common.DbParameter>)> statement)
        {
            return TransactionRepeater.Run(false, () =>
            {
                using (IDbCommitableModify accessor = Factory.BeginTransaction())
                {
                    // The statement is built against this transaction's adaption. A negative count
                    // from Update is treated as failure: it returns false before Commit, so the
                    // transaction is disposed uncommitted. Any count of zero or more counts as
                    // success.
                    if (accessor.Update(statement(accessor.Adaption)) < 0)
                        return false;
                    accessor.Commit();
                    return true;
                }
            });
        }

        Guid IDbGUI.GetWorkflowIdFromImageFrameForJob(Guid jobID)
        {
            return TransactionRepeater.Run(Guid.Empty, () =>
            {
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    var ds = selector.Select(ExtraDAL.GetWorkflowIdFromImageFrameForJob(selector.Adaption, jobID));
                    // Guid.Empty is the no-workflow answer. It is returned when the query yields
                    // no data set, no table or no row.
                    if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                        return Guid.Empty;
                    // Only the first row is read, so when the query returns several rows, the
                    // first one wins.
                    return selector.Adaption.FieldCast.Item1.Cast<Guid>(ds.Tables[0].Rows[0]["WorkflowID"]);
                }
            });
        }

        bool IDbGUI.GetFramesForNesting(out IEnumerable<Guid> frameIds)
        {
            return TransactionRepeater.Run<bool, IEnumerable<Guid>>(false, out frameIds, (out IEnumerable<Guid> ids) =>
            {
                // ids is set before the accessor is opened, so the false path still hands back an
                // empty list rather than null. An empty table is a success with an empty list.
                ids = new List<Guid>();
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    var ds = selector.Select(ExtraDAL.GetFramesForNesting(selector.Adaption));
                    if (ds == null || ds.Tables.Count == 0)
                        return false;
                    var cast = selector.Adaption.FieldCast.Item1;
                    // Each row's ID column is cast to Guid, and ToList materialises the list while
                    // the accessor is still open.
                    ids = ds.Tables[0].Rows.Cast<System.Data.DataRow>().Select(row => cast.Cast<Guid>(row["ID"])).ToList();
                    return true;
                }
            });
        }
        bool IDbGUI.GetWorkflowPrinterIDFromFrames(IEnumerable<Guid> frameIDs, out IEnumerable<WorkflowPrinterForFrame> frameInfos)
        {
            return TransactionRepeater.Run<bool, IEnumerable<WorkflowPrinterForFrame>>(false, out frameInfos, (out IEnumerable<WorkflowPrinterForFrame> infos) =>
            {
                var list = new List<WorkflowPrinterForFrame>();
                // infos points at the list before it is filled, so every row added later shows up
                // through the out value.
                infos = list;
                // A null or empty id set returns true with an empty list and opens no accessor, so
                // no query is ever built for zero frames.
                if (frameIDs == null || !frameIDs.Any())
                    return true;
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    var ds = selector.Select(ExtraDAL.GetWorkflowPrinterIDFromFrames(selector.Adaption, frameIDs));
                    if (ds == null || ds.Tables.Count == 0)
                        return false;
                    var cast = selector.Adaption.FieldCast.Item1;
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        // ShowInOverview is stored as an integer, and any nonzero value becomes
                        // true. For example, both 1 and 2 read as shown.
                        list.Add(new WorkflowPrinterForFrame
                        {
                            FrameID = cast.Cast<Guid>(row["ID"]),
                            WorkflowID = cast.Cast<Guid>(row["WorkflowID"]),
                            PrinterID = cast.Cast<Guid>(row["Printer"]),
                            JobID = cast.Cast<Guid>(row["JobID"]),
                            ShowInOverview = cast.Cast<int>(row["ShowInOverview"]) != 0
                        });
                    }
                    return true;
                }
            });
        }

        bool IDbGUI.GetHotfolderFileCounts(Guid hotfolderID, out int overallCount, out int recognizedCount, out int notRecognisedCount)
        {
            // The outs are zeroed first so they are assigned on every path. They stay zero when
            // the read fails.
            overallCount = recognizedCount = notRecognisedCount = 0;
            // counts is captured by the lambda and read only after Run has returned true. The
            // success flag therefore guards the dereference below.
            HotfolderFileCount counts = null;
            bool success = TransactionRepeater.Run(false, () =>
            {
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    var ds = selector.Select(ExtraDAL.GetHotfolderFileCounts(selector.Adaption, hotfolderID));
                    if (ds == null || ds.Tables.Count == 0)
                        return false;
                    // A hotfolder with no rows still gets a counts object whose three totals are
                    // zero, and the call returns true.
                    counts = new HotfolderFileCount { HotfolderID = hotfolderID };
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                        AddFileCount(counts, selector.Adaption.FieldCast.Item1, row);
                    return true;
                }
            });
            if (success)
            {
                overallCount = counts.OverallFileCount;
                recognizedCount = counts.RecognizedFileCount;
                notRecognisedCount = counts.NotRecognisedFileCount;
            }
            return success;
        }

        bool IDbGUI.GetAllHotfolderFileCounts(out IEnumerable<HotfolderFileCount> allCounts)
        {
            return TransactionRepeater.Run<bool, IEnumerable<HotfolderFileCount>>(false, out allCounts, (out IEnumerable<HotfolderFileCount> result) =>
            {
                var perHotfolder = new Dictionary<Guid, HotfolderFileCount>();
                // result is bound to the dictionary's Values view before any row is read. That
                // view reflects entries added later, so the out value ends up listing every
                // hotfolder seen.
                result = perHotfolder.Values;
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    var ds = selector.Select(ExtraDAL.GetAllHotfolderFileCounts(selector.Adaption));
                    if (ds == null || ds.Tables.Count == 0)
                        return false;
                    var cast = selector.Adaption.FieldCast.Item1;
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        // Files of jobs opened by hand have no hotfolder: their group counts for none.
                        if (row["HotfolderID"] is DBNull)
                            continue;
                        Guid hotfolderID = cast.Cast<Guid>(row["HotfolderID"]);
                        // Rows are grouped by hotfolder. The first row for a hotfolder creates its
                        // entry, and later rows add to that entry through AddFileCount.
                        if (!perHotfolder.TryGetValue(hotfolderID, out HotfolderFileCount counts))
                            perHotfolder.Add(hotfolderID, counts = new HotfolderFileCount { HotfolderID = hotfolderID });
                        AddFileCount(counts, cast, row);
                    }
                    return true;
                }
            });
        }

        /// <summary>
        /// Adds one row of the file count queries: Counter files of RecognitionStatus
        /// 'R' (recognized), 'U' (not recognised) or 'N' (new, not yet examined).
        /// </summary>
        private static void AddFileCount(HotfolderFileCount counts, CPTypes.DB.IDbField2Model cast, System.Data.DataRow row)
        {
            // Example: rows (R, 5), (U, 2) and (N, 3) give OverallFileCount 10,
            // RecognizedFileCount 5 and NotRecognisedFileCount 2. 'N' rows, and rows with any
            // other status, raise only the overall total. Totals accumulate across calls for the
            // same object.
            int counter = cast.Cast<int>(row["Counter"]);
            string status = cast.Cast<string>(row["RecognitionStatus"]);
            counts.OverallFileCount += counter;
            if (status == "R")
                counts.RecognizedFileCount += counter;
            else if (status == "U")
                counts.NotRecognisedFileCount += counter;
        }
        bool IDbGUI.GetPrinterForJob(Guid jobID, out Guid printerID)
        {
            // Each lookup below names a table, the wanted column and the key column.
            // ReadColumnValue returns the matching row's value cast to the out type.
            return ReadColumnValue("Job", "Printer", "ID", jobID, out printerID);
        }

        bool IDbGUI.GetLayoutXmlFromJobTable(Guid jobID, out string layoutXml)
        {
            return ReadColumnValue("Job", "LayoutXML", "ID", jobID, out layoutXml);
        }

        bool IDbGUI.GetMediaSizeUsedByJob(Guid jobID, out double jobMediaSize)
        {
            // The value is read as double? so that a missing row, or a value cast to null, ends up
            // as 0.0. read still tells the caller whether a row was found.
            bool read = ReadColumnValue("Job", "UsedMediaSize", "ID", jobID, out double? mediaSize);
            jobMediaSize = mediaSize ?? 0.0;
            return read;
        }

        bool IDbGUI.GetHotfolderForWorkflow(Guid workflowID, out Guid hotfolderID)
        {
            return ReadColumnValue("Workflow", "Hotfolder", "ID", workflowID, out hotfolderID);
        }

        bool IDbGUI.GetHotfolderIDFromFile(Guid fileID, out Guid hotfolderID)
        {
            return ReadColumnValue("File", "HotfolderID", "ID", fileID, out hotfolderID);
        }

        bool IDbGUI.GetFilePathName(Guid fileID, out string fileName)
        {
            return ReadColumnValue("File", "URL", "ID", fileID, out fileName);
        }

        bool IDbGUI.GetJobsForPrinter(Guid printerID, out Guid[] jobIDs)
        {
            bool read = ReadIDs("Job", "Printer", printerID, out List<Guid> ids);
            // ToArray turns the ID list from ReadIDs into the array type this interface member
            // returns.
            jobIDs = ids.ToArray();
            return read;
        }

        bool IDbGUI.GetAllJobsByContextID(Guid contextId, out List<Guid> jobIDs)
        {
            return ReadIDs("Job", "ContextID", contextId, out jobIDs);
        }

        /// <summary>
        /// Reads one column of the row whose key column holds the id; false (and the default
        /// value) when there is no such row.
        /// </summary>
        private bool ReadColumnValue<T>(string tableName, string column, string keyColumn, Guid id, out T value)
        {
            return TransactionRepeater.Run<bool, T>(false, out value, (out T readValue) =>
            {
                readValue = default(T);
                // The query selects only the one column from tableName, limited to rows whose
                // keyColumn equals id.
                var table = new QUARORIOTable(tableName);
                table.AddStringColumn(column);
                table.AddGuidCondition(keyColumn, id);
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    var ds = selector.Select(table);
                    if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                        return false;
                    // Only the first row is used. If several rows match the key, the others are
                    // ignored.
                    readValue = selector.Adaption.FieldCast.Item1.Cast<T>(ds.Tables[0].Rows[0][column]);
                    return true;
                }
            });
        }

        /// <summary>
        /// The IDs of all rows whose column holds the value; an empty list when there are none.
        /// </summary>
        private bool ReadIDs(string tableName, string column, Guid value, out List<Guid> ids)
        {
            return TransactionRepeater.Run<bool, List<Guid>>(false, out ids, (out List<Guid> readIDs) =>
            {
                readIDs = new List<Guid>();
                var table = new QUARORIOTable(tableName);
                // Only the ID column is selected, filtered on column equal to value. A table
                // without rows gives an empty list and true.
                table.AddGuidColumn("ID");
                table.AddGuidCondition(column, value);
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    var ds = selector.Select(table);
                    if (ds == null || ds.Tables.Count == 0)
                        return false;
                    var cast = selector.Adaption.FieldCast.Item1;
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                        readIDs.Add(cast.Cast<Guid>(row["ID"]));
                    return true;
                }
            });
        }
        /// <summary>
        /// The job state machine decides whether the job may go back into the queue.
        /// </summary>
        bool IDbGUI.PrintJob(Guid jobID)
        {
            // Waiting is set with false for the hold flag, where HoldJob and HoldJobForConfig pass
            // true. All four state changes pass an empty string as the last argument.
            return SetJobStateWithPutOnHold(jobID, (int)CPTypes.PrintStatus.Waiting, false, string.Empty);
        }

        bool IDbGUI.CancelJob(Guid jobID)
        {
            // Cancelling also passes false for the hold flag.
            return SetJobStateWithPutOnHold(jobID, (int)CPTypes.PrintStatus.Canceled, false, string.Empty);
        }

        bool IDbGUI.HoldJob(Guid jobID)
        {
            return SetJobStateWithPutOnHold(jobID, (int)CPTypes.PrintStatus.Held, true, string.Empty);
        }

        bool IDbGUI.HoldJobForConfig(Guid jobID)
        {
            // Works like HoldJob, but requests the HeldWaitngForConfig state.
            return SetJobStateWithPutOnHold(jobID, (int)CPTypes.PrintStatus.HeldWaitngForConfig, true, string.Empty);
        }
        bool IDbGUI.GetHotfolderWorkflowFileCounts(Guid hotfolderID, out IEnumerable<WorkflowPrinterFileCount> fileCounts)
        {
            // The per-hotfolder query is bound to hotfolderID. The same id is passed on for result
            // tables that carry no Hotfolder column.
            return ReadWorkflowFileCounts(adapt => ExtraDAL.GetHotfolderWorkflowFileCounts(adapt, hotfolderID), hotfolderID, out fileCounts);
        }

        bool IDbGUI.GetAllHotfolderWorkflowFileCounts(out IEnumerable<WorkflowPrinterFileCount> fileCounts)
        {
            // The all-hotfolders query is passed as a method group. The Guid given here is used
            // only if the query's table lacks a Hotfolder column.
            return ReadWorkflowFileCounts(ExtraDAL.GetAllHotfolderWorkflowFileCounts, Guid.Empty, out fileCounts);
        }

        /// <summary>
        /// One count per hotfolder, workflow and printer; the hotfolder comes from the Hotfolder
        /// column where the query has one, else it is the one asked for.
        /// </summary>
        private bool ReadWorkflowFileCounts(Func<CPTypes.Interfaces.Db.IDbAdaption, (string, IEnumerable<System.Data.Common.DbParameter>)> query, Guid hotfolderID, out IEnumerable<WorkflowPrinterFileCount> fileCounts)
        {
            return TransactionRepeater.Run<bool, IEnumerable<WorkflowPrinterFileCount>>(false, out fileCounts, (out IEnumerable<WorkflowPrinterFileCount> counts) =>
            {
                var list = new List<WorkflowPrinterFileCount>();
                counts = list;
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    var ds = selector.Select(query(selector.Adaption));
                    if (ds == null || ds.Tables.Count == 0)
                        return false;
                    var cast = selector.Adaption.FieldCast.Item1;
                    // Checked once per table, not per row. If the column exists, every row takes
                    // its own hotfolder; otherwise every row takes hotfolderID.
                    bool withHotfolder = ds.Tables[0].Columns.Contains("Hotfolder");
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        list.Add(new WorkflowPrinterFileCount
                        {
                            HotfolderID = withHotfolder ? cast.Cast<Guid>(row["Hotfolder"]) : hotfolderID,
                            WorkflowID = cast.Cast<Guid>(row["WorkflowID"]),
                            PrinterID = cast.Cast<Guid>(row["Printer"]),
                            FileCount = cast.Cast<int>(row["FileCount"])
                        });
                    }
                    return true;
                }
            });
        }

        /// <summary>
        /// Whether another imported job keeps its resources in the same folder.
        /// </summary>
        bool IDbGUI.IsImportedJobResourceFolderUsedByOther(Guid jobId, string folder, out bool resourcesUsedByOtherJob)
        {
            return TransactionRepeater.Run<bool, bool>(false, out resourcesUsedByOtherJob, (out bool usedByOther) =>
            {
                usedByOther = false;
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    // All imported jobs are loaded and compared here in memory, instead of being
                    // filtered by folder in the query. Unlike the other ExtraDAL calls,
                    // GetImportedJobs takes no adaption.
                    var ds = selector.Select(ExtraDAL.GetImportedJobs());
                    if (ds == null || ds.Tables.Count == 0)
                        return false;
                    var cast = selector.Adaption.FieldCast.Item1;
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        // The job itself is skipped by its ID. Paths match after Trim and under
                        // OrdinalIgnoreCase, so " Jobs\A" and "jobs\a " count as the same folder.
                        // A null ImportPath also matches a null folder, because string.Equals
                        // treats two nulls as equal.
                        if (cast.Cast<Guid>(row["ID"]) != jobId
                            && string.Equals(cast.Cast<string>(row["ImportPath"])?.Trim(), folder?.Trim(), StringComparison.OrdinalIgnoreCase))
                        {
                            usedByOther = true;
                            break;
                        }
                    }
                    // True means only that the check ran, whether or not a match was found; the
                    // answer is in usedByOther. The loop stops at the first match.
                    return true;
                }
            });
        }
    }
}
