/*
 * Tracks hotfolder files in the File table. It reads them by id or by hotfolder, inserts new ones
 * and moves their status between values such as added and changed. Each public method passes a
 * fallback value (false or null) to TransactionRepeater.Run and opens a read-only access or a
 * transaction from Factory. Most then call a private helper that builds a QUARORIOTable and runs
 * it, and they commit only when that helper reports success. RegisterModifiedFile can also remove
 * the related frame, image, job and job protocol rows in the same transaction before it marks the
 * file changed.
 */
using BasicTools.Logging;
using QUARORIO.CPTypes.DB;
using QUARORIO.BasicTypes.States;
using QUARORIO.JobProtocol;
using QUARORIO.Db.JobTree;
using QUARORIO.Db.Utilities;
using QUARORIO.Interfaces.QuarorioResult;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using BasicTypes;


#pragma warning disable 1591                          

namespace QUARORIO.Db.Entities
{
    [ComVisible(false)]
    [Log("DbFile")]
    public class DbFile : DbEntity<File>, IDbFile
    {
        /// <summary>
        /// Defaults for the accessor's RetryMax and CommandTimeOut (seconds). Only Get(Guid),
        /// RegisterNewFile and RegisterModifiedFile apply them; the other public methods leave the
        /// accessor's own settings in place.
        /// </summary>
        readonly int _maxDatabaseRetryCount = 3;
        readonly int _allowedNonUIWaitingTime = 30; // in seconds

        public DbFile(DbAccessFactory factory)
            : base(factory)
        {
        }

        //only use this constructor if you want to a accessing the database in non defined circumstances
        public DbFile(DbAccessFactory factory, int maxDatabaseRetryCount, int allowedNonUIWaitingTime)
            : base(factory)
        {
            // These overrides replace the field initialisers, so they change only the three
            // methods that copy the values onto their accessor.
            _maxDatabaseRetryCount = maxDatabaseRetryCount;
            _allowedNonUIWaitingTime = allowedNonUIWaitingTime;
        }

        #region private

        // searches in the db for the file with the given ID
        // PRECONDITION: has to be called in a transaction
        bool Get(IDbReadonly selector, Guid[] fileID, out List<DbHotfolderFile> files)
        {
            // The out list is assigned before any early return, so every false result still hands
            // the caller an empty list rather than null.
            files = new List<DbHotfolderFile>();
            if(fileID.Length == 0)
                return false;

            QUARORIOTable fileTable = new QUARORIOTable("File");
            fileTable.AddStringColumn("ID");
            fileTable.AddStringColumn("HotfolderID");
            fileTable.AddNumericColumn("Status");

            // Each id adds its own ID condition with a final argument of false, which the trailing
            // note marks as OR. Two ids a and b therefore select rows where ID is a or ID is b, in
            // a single query.
            foreach(Guid fid in fileID)
                fileTable.AddGuidCondition("ID", fid, Comparasion.equal, false); // OR

            DataSet data = selector.Select(fileTable);
            if(data == null)
                return false;

            // Only a single result table is accepted. Zero rows also returns false, so false
            // covers both "query failed" and "no such file".
            if(data.Tables.Count != 1)
                return false;

            if(data.Tables[0].Rows.Count == 0)
                return false;

            IDbField2Model fieldCast = selector.Adaption.FieldCast.Item1;

            foreach(DataRow row in data.Tables[0].Rows)
            {
                // A null HotfolderID column becomes Guid.Empty instead of failing the cast; ID and
                // Status are cast without a null fallback.
                DbHotfolderFile localFile = new DbHotfolderFile()
                {
                    HotfolderID = fieldCast.Cast<Guid?>(row["HotfolderID"]).GetValueOrDefault(Guid.Empty),
                    Id = fieldCast.Cast<Guid>(row["ID"]),
                    Status = (FileStatus)fieldCast.Cast<int>(row["Status"])
                };

                files.Add(localFile);
            }

            return true;
        }

        //PRECONDITION: has to be called in a transaction
        bool Update(IDbModify accessor, Guid id, DateTime dtModified, FileStatus newStatus)
        {
            QUARORIOTable table = new QUARORIOTable("File");
            table.AddGuidCondition("ID", id, Comparasion.equal, true);
            table.AddDateTimeColumn("LastModified", dtModified);
            table.AddNumericColumn("Status", (int)newStatus);

            // An update that touches no row, for example an unknown id, is treated the same as an
            // error. The trace text names RegisterHFFileIntern whatever the caller is.
            if(accessor.Update(table) <= 0)
            {
                Trace(TraceLevels.Verbose, "RegisterHFFileIntern: Update file failed.");
                return false;
            }

            return true;
        }

        //PRECONDITION: has to be called in a transaction
        bool Set(IDbModify accessor, Guid id, string strUrl, DateTime dtCreated, DateTime dtModified, Guid hotfolderID, string postAction, FileStatus status)
        {
            QUARORIOTable table = new QUARORIOTable("File");

            table.AddStringColumn("ID", id);
            table.AddStringColumn("URL", strUrl);
            table.AddDateTimeColumn("Created", dtCreated);
            table.AddDateTimeColumn("LastModified", dtModified);
            table.AddNumericColumn("Status", (int)status);
            table.AddStringColumn("HotfolderID", hotfolderID);

            // A null or empty postAction leaves the PostAction column out of the insert entirely.
            if(postAction != null && postAction != string.Empty)
                table.AddStringColumn("PostAction", postAction);

            // An insert count of zero or less is reported as failure, and the calling transaction
            // is then not committed.
            if(accessor.Insert(table) <= 0)
            {
                Trace(TraceLevels.Verbose, "RegisterHFFileIntern: Insert file failed.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns every file row of one hotfolder. It returns an empty list, never null, when the
        /// select gives null. HotfolderID is taken from the argument, not read from the row.
        /// </summary>
        List<HFRegisterFile> Get(IDbReadonly accessor, Guid hotfolderID)
        {
            QUARORIOTable table = new QUARORIOTable("File");
            table.AddStringColumn("URL");
            table.AddDateTimeColumn("Created");
            table.AddDateTimeColumn("LastModified");
            table.AddNumericColumn("Status");
            table.AddStringColumn("ID");
            table.AddGuidCondition("HotfolderID", hotfolderID, Comparasion.equal, true);

            // The DataSet is disposed once the list is built and returned; the rows are copied
            // into HFRegisterFile objects first.
            using(DataSet data = accessor.Select(table))
            {
                List<HFRegisterFile> pairList = new List<HFRegisterFile>();
                if(data == null)
                    return pairList;

                IDbField2Model fieldCast = accessor.Adaption.FieldCast.Item1;

                foreach(DataRow row in data.Tables[0].Rows)
                {
                    HFRegisterFile p = new HFRegisterFile()
                    {
                        URL = fieldCast.Cast<string>(row["URL"]),
                        id = fieldCast.Cast<Guid>(row["ID"]),
                        Created = fieldCast.Cast<DateTime>(row["Created"]),
                        LastModified = fieldCast.Cast<DateTime>(row["LastModified"]),
                        stat = (FileStatus)fieldCast.Cast<int>(row["Status"]),
                        HotfolderID = hotfolderID
                    };

                    pairList.Add(p);
                }

                return pairList;
            }
        }

        /// <summary>
        /// Removes file related DB entities - delete frame, image, job, jobprotocol (if all frames in job are invalid)
        /// Also updates file status of all file around it (same job, same frame, etc.)
        /// </summary>
        /// <param name="accessor"></param>
        /// <param name="fileName"></param>
        void RemoveAndUpdateRelatedDBEntities(IDbModify accessor, string fileName, IJobProtocol JobProtocoler)
        {
            // The list starts with fileName itself, so the file being re-registered is also reset
            // to changed at the end. The Contains check keeps a file shared by several frames from
            // being listed twice.
            var fileList = new List<string> { fileName };   // to keep track of the file names we already checked
            var existingJobs = new List<Guid>();            // store the jobs, because you don't want to call DB-delete function each frame

            // Each returned id is used both as a frame id and as the key for file images. It feeds
            // the file-name lookup and the job lookup, and it is then removed from both tables.
            var fileImages = FileDbUtil.GetRelatedFrameIDs(accessor, fileName);

            foreach (Guid fileImage in fileImages)
            {
                var files = FileDbUtil.GetFileNamesForFrame(accessor, fileImage);    // files of frame
                foreach (string localFileName in files)
                {   // only if not already in the list
                    if (!fileList.Contains(localFileName))
                    {
                        fileList.Add(localFileName);
                    }
                }

                Guid jobID = FrameDbUtil.GetJobForFrame(accessor, fileImage);
                // Guid.Empty means the frame has no job, so nothing is queued for the job cleanup
                // pass.
                if (jobID != Guid.Empty)
                {
                    existingJobs.Add(jobID);
                }

                // remove FileImage & Frame
                IQuarorioResult r1 = FileDbUtil.RemoveFileImages(accessor, fileImage);
                // A failed removal is only logged. The loop carries on and the method still
                // returns normally, so the caller's Update and Commit proceed.
                LogIf(r1, string.Format("{0}: Failed to remove [{1}] for: {2}", "DbLocalHotFolder->RemoveAndUpdateRelatedDBEntities(..)", "FileImage", fileName));

                // The frame is deleted after its file images within the same accessor.
                IQuarorioResult r2 = FrameDbUtil.DeleteFrame(accessor, fileImage, false);
                LogIf(r2, string.Format("{0}: Failed to delete frame for: {1}", "DbLocalHotFolder->RemoveAndUpdateRelatedDBEntities(..)", fileName));
            }

            // remove job and job protocol
            foreach (Guid jobID in existingJobs)
            {
                // A count of zero means the frame removed above was the job's last image
                // frame, so the job and its job log go too. A job with frames from other files is
                // left in place.
                if (FrameDbUtil.GetImageFramesForJob(accessor, jobID).Count == 0)
                {
                    // The job and its protocol are removed through the caller's accessor, so they
                    // share the caller's transaction. The protocol goes through the injected
                    // IJobProtocol rather than a static utility.
                    IQuarorioResult r3 = JobDbUtil.DeleteJob(accessor, jobID);
                    LogIf(r3, string.Format("{0}: Failed to remove [{1}] for: {2}", "DbLocalHotFolder->RemoveAndUpdateRelatedDBEntities(..)", "Job", fileName));

                    IQuarorioResult r4 = JobProtocoler.DeleteJobProtocol(accessor, jobID);
                    LogIf(r4, string.Format("{0}: Failed to remove [{1}] for: {2}", "DbLocalHotFolder->RemoveAndUpdateRelatedDBEntities(..)", "JobProtocol", fileName));
                }
            }

            // set file to 'changed' for all files which are related through job or frame
            foreach (string localFileName in fileList)
            {
                // Every collected file, including fileName, is set to changed, and each failure is
                // logged separately without stopping the loop.
                IQuarorioResult r5 = FileDbUtil.SetFileStateForName(accessor, localFileName, FileStatus.changed);
                LogIf(r5, string.Format("{0}: Failed to re-set file state to changed for: {1}", "DbLocalHotFolder->RemoveAndUpdateRelatedDBEntities(..)", localFileName));
            }
        }

        /// <summary>
        /// Add to trace.
        /// </summary>
        /// <param name="result">The quarorio result.</param>
        /// <param name="addons">The additional information.</param>
        void LogIf(IQuarorioResult result, string addons)
        {
            // Successful results produce no output. A failure writes the context message first and
            // then traces the result object itself.
            if (result.Succeeded)
                return;

            Log(TraceLevels.Verbose, addons);
            Trace(result);
        }
        #endregion

        /// <summary>
        /// The out list comes from the private id lookup, which sets it on every path. No ids or no
        /// matches therefore give an empty array.
        /// </summary>
        public DbHotfolderFile[] Get(Guid[] ids)
        {
            TransactionRepeater.Run<bool, List<DbHotfolderFile>>((TransactionRepeater.ExceptionBehaviour<bool>)false, out List<DbHotfolderFile> localFiles,
                (out List<DbHotfolderFile> files) =>
                {
                    // Read-only access is enough here because the helper only selects. It is
                    // disposed before the repeater returns.
                    using (var read = Factory.BeginReadOnlyAccess())
                    {
                        return Get(read, ids, out files);
                    }
                });
            return localFiles.ToArray();
        }

        public void RescanRecognizedFiles(Guid hotfolderID)
        {
            if (!TransactionRepeater.Run<bool>((TransactionRepeater.ExceptionBehaviour<bool>)false, () =>
            {
                using (IDbCommitableModify transaction = Factory.BeginTransaction())
                {
                    // If no row is updated, the transaction is disposed without Commit. The
                    // failure is only logged; the method returns nothing to report it.
                    if (transaction.Update(ExtraDAL.RescanRecognizedFiles(transaction.Adaption, hotfolderID)) <= 0)
                        return false;

                    transaction.Commit();
                    return true;
                }
            }))
            {
                global::BasicTools.Logging.Logging.Log("RescanRecognizedFiles failed: ");
            }
        }

        public List<HFRegisterFile> Get(Guid hotfolderPath)
        {
            // The fallback value is null, so callers must handle null as well as an empty list
            // when the hotfolder has no files.
            return TransactionRepeater.Run<List<HFRegisterFile>>((TransactionRepeater.ExceptionBehaviour<List<HFRegisterFile>>)(List<HFRegisterFile>)null, () =>
            {
                using (IDbCustomizeableReadonly trans = Factory.BeginReadOnlyAccess())
                {
                    trans.RetryMax = _maxDatabaseRetryCount;
                    trans.CommandTimeOut = _allowedNonUIWaitingTime;

                    return Get(trans, hotfolderPath);
                }
            });
        }

        public bool RegisterNewFile(HFRegisterFile hFRegisterFile, string postActionStr)
        {
            return TransactionRepeater.Run<bool>((TransactionRepeater.ExceptionBehaviour<bool>)false, () =>
            {
                using (IDbCommitableModify trans = Factory.BeginTransaction())
                {
                    trans.RetryMax = _maxDatabaseRetryCount;
                    trans.CommandTimeOut = _allowedNonUIWaitingTime;

                    // The insert takes id, URL, timestamps, hotfolder and status straight from the
                    // registration. A false result skips Commit, so the disposed transaction keeps
                    // nothing.
                    if (!Set(trans, hFRegisterFile.id, hFRegisterFile.URL, hFRegisterFile.Created, hFRegisterFile.LastModified,
                                 hFRegisterFile.HotfolderID, postActionStr, hFRegisterFile.stat))
                        return false;

                    trans.Commit();
                    return true;
                }
            });
        }

        public bool RegisterModifiedFile(HFRegisterFile hFRegisterFile, DateTime dtModified, bool useModified, string fileName, IJobProtocol JobProtocoler)
        {
            return TransactionRepeater.Run<bool>((TransactionRepeater.ExceptionBehaviour<bool>)false, () =>
                {
                    using (IDbCommitableModify trans = Factory.BeginTransaction())
                    {
                        trans.RetryMax = _maxDatabaseRetryCount;
                        trans.CommandTimeOut = _allowedNonUIWaitingTime;

                        // The check relies on FileStatus numeric order. A status below deleted, or
                        // any status when useModified is true, triggers the related-entity cleanup
                        // and a reset to changed. Otherwise only LastModified is updated and the
                        // existing status is written back. For example, a file with stat deleted
                        // and useModified false keeps deleted and gets the new timestamp.
                        if ((int)hFRegisterFile.stat < (int)FileStatus.deleted || useModified)
                        {
                            // The cleanup runs first in the same transaction. Its individual
                            // failures are only logged, so they do not prevent the status update
                            // below.
                            RemoveAndUpdateRelatedDBEntities(trans, fileName, JobProtocoler);

                            if (!Update(trans, hFRegisterFile.id, dtModified, FileStatus.changed))
                                return false;
                        }
                        else
                        {
                            if (!Update(trans, hFRegisterFile.id, dtModified, hFRegisterFile.stat))
                                return false;
                        }

                        // Commit happens only after the Update succeeded. An early return false
                        // disposes the transaction uncommitted, including the cleanup steps above.
                        trans.Commit();
                        return true;
                    }
                });
        }

        public bool RegisterChangedFile(HFRegisterFile hFRegisterFile)
        {
            return TransactionRepeater.Run<bool>((TransactionRepeater.ExceptionBehaviour<bool>)false, () =>
                {
                    using (IDbCommitableModify accessor = Factory.BeginTransaction())
                    {
                        // Sets the status back to added and writes the registration's own
                        // LastModified as the modification time. RetryMax and CommandTimeOut are
                        // not set here.
                        if (!Update(accessor, hFRegisterFile.id, hFRegisterFile.LastModified, FileStatus.added))
                            return false;

                        accessor.Commit();
                        return true;
                    }
                });
        }

        public bool UpdateFile(Guid fileID, FileStatus fileStatus, Guid workflowID, string fileParams)
        {
            return TransactionRepeater.Run<bool>((TransactionRepeater.ExceptionBehaviour<bool>)false, () =>
                {
                    using (IDbCommitableModify accessor = Factory.BeginTransaction())
                    {
                        // The private overload does the update. Because it treats zero affected
                        // rows as success, this commit happens even for an unknown fileID.
                        if (!UpdateFile(accessor, fileID, fileStatus, workflowID, fileParams))
                            return false;

                        accessor.Commit();
                        return true;
                    }
                });
        }

        /// <summary>
        /// Updates the file in the database.
        /// </summary>
        bool UpdateFile(IDbModify accessor, Guid fileID, FileStatus fileStatus, Guid workflowID, string fileParams)
        {
            QUARORIOTable table = new QUARORIOTable("File");
            table.AddStringColumn("Params", fileParams);

            // Guid.Empty leaves the Workflow column out of the update, while Params and Status are
            // always included.
            if (workflowID != Guid.Empty)
                table.AddStringColumn("Workflow", workflowID);

            table.AddNumericColumn("Status", (int)fileStatus);
            table.AddGuidCondition("ID", fileID, Comparasion.equal, true);

            // Unlike the other update helpers, only a negative count is a failure; updating no row
            // still returns true.
            return accessor.Update(table) >= 0;
        }

    }
}
