/*
 * Runs the database side of post-action processing: job cleanup, building the list of files to
 * clean up, per-file timestamps, backup entries, error status, settings updates, and recording
 * moved files. StartPAUpdate works in stages. It reads the jobs that are due under the stored
 * cleanup settings and deletes them together with their imported frames, contexts and directories.
 * It then collects cleanup candidates and drops orphaned File rows. Next it adjusts the candidate
 * list for files referenced by job tickets, and finally serialises the list to XML. Moved-file
 * pairs are collected in memory by MovedFileFromTo under a shared lock and are written to the
 * database only when StopPAUpdate flushes them. Most interface methods wrap a private worker in
 * TransactionRepeater.Run, commit only when the worker returns true, and log and rethrow any
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;

using BasicTools;
using BasicTools.JobTicketing;
using BasicTools.Logging;

using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.States;
using QUARORIO.BasicTypes.Types;

using QUARORIO.CP.SystemImpl;

using QUARORIO.CPTools;

using QUARORIO.CPTypes;
using QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;

using QUARORIO.Db.Entities;
using QUARORIO.Db.FileMovedTo;

using QUARORIO.Db.JobTree;


using QUARORIO.Tools;
using QUARORIO.Tools.XML;

using Task = System.Threading.Tasks.Task;
using Settings = QUARORIO.Db.Properties.Settings;

namespace QUARORIO.Db
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IDbPostAction))]
    [Guid("9EE96944-F052-431e-9FB0-FE606815A2B9")]
    [ComVisible(true)]
    public partial class DbLocalPostAction : DbLocal, IDbPostAction, IDbPostActionMoveFiles
    {
        /// <summary>
        /// Applied as RetryMax only on the accessors opened by StartPAUpdate and ReadJobsForDelete;
        /// the single-record interface methods keep the accessor's own default.
        /// </summary>
        const int _maxDatabaseRetryCount = 3;
        /// <summary>
        /// Used as CommandTimeOut only on the StartPAUpdate path. The per-file methods below do not
        /// set it, so they run with whatever timeout the accessor provides.
        /// </summary>
        const int _allowedNonUIWaitingTime = 30; // be care full the UI from Colorproof Moniter waiting for 60 seconds.

        /// <summary>
        /// One tracer per instance; every trace line written by this class goes through it, so its
        /// level filtering applies to all of them.
        /// </summary>
        readonly DbLocalTracer _trace = new DbLocalTracer();

        /// <summary>
        /// Gives the trace output a fixed name through both the Log attribute and ToString.
        /// </summary>
        [Log("DbLocalPostAction")]
        class DbLocalTracer : TraceBase<DbLocalTracer>
        {
            public override string ToString()
            {
                return "DbLocalPostAction";
            }
        }

        /// <summary>
        /// Hands a freshly built connect string to DbLocal; no other state is prepared here, and
        /// the moved-files dictionary starts empty.
        /// </summary>
        public DbLocalPostAction()
            : base(new QUARORIO.CPTypes.DB.QUARORIOConnectString())
        {

        }


        /// <summary>
        /// Runs three stages in order, and a false result at any stage returns at once. In that
        /// case fileXML keeps the caller's value, because it is assigned only after every stage has
        /// succeeded.
        /// </summary>
        bool IDbPostAction.StartPAUpdate(ref string fileXML)
        {
            try
            {
                _trace.Trace(TraceLevels.Verbose, "StartPAUpdate");
                List<JobForDelete> jobsForDelete;

                // The first stage is read-only. It returns every job that has a last-printed date,
                // with DeleteJob set only on the jobs that the cleanup mode selects.
                bool succeeded = TransactionRepeater.Run(false, out jobsForDelete, ReadJobsForDelete);

                if (!succeeded)
                    return succeeded;

                // Narrows the list to the flagged jobs. When none are flagged, no delete
                // transaction is opened at all.
                jobsForDelete = jobsForDelete.FindAll(j => j.DeleteJob);

                if (jobsForDelete.Count > 0)
                {
                    // All deletions share a single transaction. A job whose deletion fails only
                    // turns the result to false; the commit still runs, so the jobs that were
                    // deleted stay deleted.
                    succeeded = TransactionRepeater.Run(false, () =>
                    {
                        using (IDbCommitableModify accessor = base.Factory.BeginTransaction())
                        {
                            accessor.RetryMax = _maxDatabaseRetryCount;
                            accessor.CommandTimeOut = _allowedNonUIWaitingTime; // prevent CPMonitor UI froom stuck when other client has locked table

                            // Loaded once for the whole loop. DeleteImportedResources removes each
                            // deleted job from this dictionary, so a shared import directory is
                            // removed only when no remaining entry still points to it.
                            Dictionary<Guid, string> importedJobs = GetImportedJobs(accessor);

                            bool succeeded2 = true;
                            foreach (JobForDelete jFD in jobsForDelete)
                            {
                                IQuarorioResult result = DeleteJob(accessor, jFD.Id, importedJobs);
                                if (!result.Succeeded)
                                {
                                    succeeded2 = false;
                                }
                            }

                            accessor.Commit();
                            return succeeded2;
                        }
                    });
                }

                // If any job deletion reported failure, file cleanup is skipped for this run.
                if (!succeeded)
                    return succeeded;

                List<HFPostActionFile> fileForCleanup = null;
                List<string> allFiles = null;

                // The second transaction reads all File URLs before the cleanup candidates, then
                // removes orphaned File rows, and commits only if both the candidate read and the
                // zombie pass succeed.
                succeeded = TransactionRepeater.Run(false, () =>
                {
                    using (IDbCommitableModify accessor2 = base.Factory.BeginTransaction())
                    {
                        accessor2.RetryMax = _maxDatabaseRetryCount;
                        accessor2.CommandTimeOut = _allowedNonUIWaitingTime; // prevent CPMonitor UI froom stuck when other client has locked table

                        allFiles = DbFileAccess.GetURLs(accessor2);

                        fileForCleanup = GetDbFilesForCleanup(accessor2);

                        // Null means the candidate select itself failed. An empty result comes
                        // back as an empty list and does not stop the process.
                        if (fileForCleanup == null)
                            return false;

                        if (!DeleteFileDbZombies(accessor2))
                            return false;

                        accessor2.Commit();
                        return true;
                    }
                });

                if (!succeeded)
                    return succeeded;

                // Runs outside the transaction above. It opens its own transactions for any backup
                // rows it writes, and it trims the candidates against files that are still
                // referenced.
                fileForCleanup = ModifyJobTicketSubFiles(fileForCleanup, allFiles);

                // Also removes ReadyForDeliver entries from the list before it is written out.
                fileXML = GetFilesForCleanupXml(fileForCleanup);

                return succeeded;
            }
            catch (Exception exc)
            {
                // Logs the exception and rethrows it, so the COM caller sees the failure rather
                // than a false result.
                LogException(exc);
                throw;
            }
        }

        /// <summary>
        /// Matches the out-delegate shape that TransactionRepeater.Run expects. CheckJobCleanup
        /// always assigns the list, even when it returns false.
        /// </summary>
        private bool ReadJobsForDelete(out List<JobForDelete> jobsForDeleteLocal)
        {
            using (IDbCustomizeableReadonly accessor = Factory.BeginReadOnlyAccess())
            {
                accessor.RetryMax = _maxDatabaseRetryCount;
                accessor.CommandTimeOut = _allowedNonUIWaitingTime;

                if (!CheckJobCleanup(accessor, out jobsForDeleteLocal))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// One job with its last-printed time. DeleteJob starts false and is set by the count or
        /// time constraint.
        /// </summary>
        class JobForDelete
        {
            public Guid Id;
            public DateTime DateTime;
            public bool DeleteJob;

            public JobForDelete(Guid id, DateTime dt)
            {
                this.Id = id;
                this.DateTime = dt;
                this.DeleteJob = false;
            }
        }

        /// <summary>
        /// One row from the query for files without a frame. Date holds Created plus three days,
        /// which is the point after which an orphaned row may be removed.
        /// </summary>
        class ZombieFile
        {
            public string Url;
            public Guid Workflow;
            public Guid Hotfolder;
            public DateTime Date;
        }

        // Deletes a File with given FileID in File Table in the Database
        bool IDbPostAction.RemovePAFile(Guid fileID)
        {
            try
            {
                return TransactionRepeater.Run(false, () =>
                {
                    using (IDbCommitableModify accessor = Factory.BeginTransaction())
                    {
                        if (!RemovePAFile(accessor, fileID))
                            return false;

                        accessor.Commit();
                        return true;
                    }
                });
            }
            catch (Exception exc)
            {
                LogException(exc);
                throw;
            }
        }

        /// <summary>
        /// Deletes by primary key. The result is true only if the database reports at least one
        /// affected row.
        /// </summary>
        private bool RemovePAFile(IDbModify accessor, Guid fileID)
        {
            _trace.Trace(TraceLevels.Verbose, "RemovePAFile " + fileID.ToString());

            QUARORIOTable tbl = new QUARORIOTable("File");
            tbl.AddGuidCondition("ID", fileID, Comparasion.equal, true);

            return (accessor.Delete(tbl) > 0);
        }

        /// <summary>
        /// Writes all pending moves inside one transaction and commits only if the worker returns
        /// true, which the worker always does.
        /// </summary>
        bool IDbPostAction.StopPAUpdate()
        {
            //Run query to process all moves stored in memory
            try
            {
                return TransactionRepeater.Run(false, () =>
                {
                    using (IDbCommitableModify accessor = Factory.BeginTransaction())
                    {
                        if (!StopPAUpdate(accessor))
                            return false;

                        accessor.Commit();
                        return true;
                    }
                });
            }
            catch (Exception exc)
            {
                LogException(exc);
                throw;
            }
        }

        /// <summary>
        /// Maps an old file URL to its new name. A later move of the same URL replaces the earlier
        /// target, so only the last move per URL is written.
        /// </summary>
        Dictionary<String, String> _movedFilesOld2NewName = new Dictionary<String, String>();

        /// <summary>
        /// Guards _movedFilesOld2NewName between MovedFileFromTo, which fills it, and StopPAUpdate,
        /// which drains it.
        /// </summary>
        readonly object _lockMovingRelated = new object();

        /// <summary>
        /// Writes each pending pair through FileMoved2Writer and then empties the dictionary, all
        /// while holding the lock. A move reported during the flush therefore waits and lands in
        /// the next batch. The method always returns true.
        /// </summary>
        public bool StopPAUpdate(IDbModify accessor)
        {
            _trace.Trace(TraceLevels.Verbose, "StopPAUpdate");

            lock (_lockMovingRelated)
            {
                foreach (KeyValuePair<String, String> pair in _movedFilesOld2NewName)
                {
                    _trace.Trace(TraceLevels.Verbose, "Write moved file " + pair.Key + " -> " + pair.Value);
                    FileMoved2Writer.Write(accessor, pair.Key, pair.Value);                
                }
                _movedFilesOld2NewName.Clear();
            }
            return true;
        }

        /// <summary>
        /// The ref timestamp is passed into the delegate overload, so the value read inside the
        /// retry loop reaches the caller.
        /// </summary>
        bool IDbPostAction.ReadPATimestampFromFile(Guid fileID, ref long timestamp)
        {
            try
            {
                return TransactionRepeater.Run(false, ref timestamp, (ref long localTimestamp) =>
                {
                    using (IDbCustomizeableReadonly accessor = Factory.BeginReadOnlyAccess())
                    {
                        return ReadPATimestampFromFile(accessor, fileID, ref localTimestamp);
                    }
                });
            }
            catch (Exception exc)
            {
                LogException(exc);
                throw;
            }

        }

        /// <summary>
        /// Returns false unless exactly one File row matches. When PostActionTime is null the
        /// method still returns true but leaves timestamp as the caller passed it in.
        /// </summary>
        private bool ReadPATimestampFromFile(IDbReadonly selector, Guid fileID, ref long timestamp)
        {
            QUARORIOTable tbl = new QUARORIOTable("File");
            tbl.AddDateTimeColumn("PostActionTime");
            tbl.AddGuidCondition("ID", fileID, Comparasion.equal, true);

            DataSet ds = selector.Select(tbl);

            if ((ds == null) || (ds.Tables[0].Rows.Count != 1))
            {
                _trace.Trace(TraceLevels.Error, "ReadPATimestampFromFile file not found " + fileID.ToString());
                return false;
            }

            IDbField2Model cast = selector.Adaption.FieldCast.Item1;

            DataRow row = ds.Tables[0].Rows[0];
            DateTime? pat = cast.Cast<DateTime?>(row["PostActionTime"]);

            if (pat.HasValue)
            {
                // The value is in DateTime ticks, which are 100-nanosecond units, so one second
                // after a given time adds 10,000,000.
                timestamp = pat.Value.Ticks;
                _trace.Trace(TraceLevels.Verbose, "ReadPATimestampFromFile " + fileID.ToString() + ": " + timestamp.ToString());
            }
            else
            {
                _trace.Trace(TraceLevels.Verbose, "ReadPATimestampFromFile " + fileID.ToString());
            }

            return true;
        }

        bool IDbPostAction.SetPATimestampToFile(Guid fileID)
        {
            try
            {
                return TransactionRepeater.Run(false, () =>
                {
                    using (IDbCommitableModify accessor = Factory.BeginTransaction())
                    {
                        if (!SetPATimestampToFile(accessor, fileID))
                            return false;

                        accessor.Commit();
                        return true;
                    }
                });
            }
            catch (Exception exc)
            {
                LogException(exc);
                throw;
            }
        }

        /// <summary>
        /// Stamps PostActionTime with the local DateTime.Now. The result is false when no row with
        /// that ID exists.
        /// </summary>
        private bool SetPATimestampToFile(IDbModify accessor, Guid fileID)
        {
            _trace.Trace(TraceLevels.Verbose, "SetPATimestampToFile " + fileID.ToString());

            QUARORIOTable tbl = new QUARORIOTable("File");

            tbl.AddGuidCondition("ID", fileID, Comparasion.equal, true);
            tbl.AddDateTimeColumn("PostActionTime", DateTime.Now);

            return (accessor.Update(tbl) > 0);
        }

        bool IDbPostAction.SetPABackupFile(Guid fileID, string fileXML)
        {
            try
            {
                return TransactionRepeater.Run(false, () =>
                {
                    using (IDbCommitableModify accessor = Factory.BeginTransaction())
                    {
                        if (!SetPABackupFile(accessor, fileID, fileXML))
                            return false;

                        accessor.Commit();
                        return true;
                    }
                });
            }
            catch (Exception exc)
            {
                LogException(exc);
                throw;
            }
        }

        /// <summary>
        /// Parses one File node from fileXML and inserts a new File row that carries the backup
        /// settings. The source row is not changed here.
        /// </summary>
        private bool SetPABackupFile(IDbModify accessor, Guid fileID, string fileXML)
        {
            _trace.Trace(TraceLevels.Verbose, "SetPABackupFile " + fileID.ToString() + " " + fileXML);

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(fileXML);

                XmlElement docRoot = doc.DocumentElement;

                XmlNode xmlFile = XmlTool.GetXmlNode(docRoot, "File");
                XmlNode filePathName = XmlTool.GetXmlNode(xmlFile, "FilePathName");
                string filePN = string.Empty;
                // FilePathName is preferred, and URL is read when it is absent. If neither node
                // exists, InnerText throws and the outer catch handles it.
                if (filePathName == null)
                {
                    filePathName = XmlTool.GetXmlNode(xmlFile, "URL");
                    filePN = filePathName.InnerText;
                }
                else
                {
                    filePN = filePathName.InnerText;
                }

                filePathName = XmlTool.GetXmlNode(xmlFile, "ID");
                Guid fileid = new Guid(filePathName.InnerText);

                filePathName = XmlTool.GetXmlNode(xmlFile, "Status"); // external colorproof has as int
                                                                      // tomcat as string
                FileStatus fStatus = FileStatus.Approval; // anything

                // Accepts a number first and falls back to an enum name, so both "3" and a
                // FileStatus member name parse.
                try
                {
                    fStatus = (FileStatus)Convert.ToInt32(filePathName.InnerText);
                }
                catch (Exception)
                {
                    fStatus = (FileStatus)Enum.Parse(typeof(FileStatus), filePathName.InnerText);
                }

                XmlNode cleanUpBackupParametersXml = XmlTool.GetXmlNode(xmlFile, "CleanupBackupParams");
                // Without CleanupBackupParams nothing is inserted, and the false result keeps the
                // caller from committing.
                if (cleanUpBackupParametersXml == null)
                    return false;

                filePathName = XmlTool.GetXmlNode(cleanUpBackupParametersXml, "DoBackup");
                bool doBackup = false;
                // Accepts "1"/"0" or "True"/"False". For example, Convert.ToInt32("True") throws,
                // and the fallback Convert.ToBoolean("True") then yields true.
                try
                {
                    doBackup = Convert.ToBoolean(Convert.ToInt32(filePathName.InnerText));
                }
                catch (Exception)
                {
                    doBackup = Convert.ToBoolean(filePathName.InnerText);
                }

                filePathName = XmlTool.GetXmlNode(cleanUpBackupParametersXml, "DeleteFile");
                bool deleteFile = false;
                try
                {
                    deleteFile = Convert.ToBoolean(Convert.ToInt32(filePathName.InnerText));
                }
                catch (Exception)
                {
                    deleteFile = Convert.ToBoolean(filePathName.InnerText);
                }

                filePathName = XmlTool.GetXmlNode(cleanUpBackupParametersXml, "DeleteFileTime");
                // Must be an integer. Any other text throws, the outer catch logs it, and the
                // method returns true without inserting a row.
                int deleteFileTime = Convert.ToInt32(filePathName.InnerText);

                filePathName = XmlTool.GetXmlNode(cleanUpBackupParametersXml, "DeleteFileTimeUnit");
                // An unknown unit text leaves the fallback TimeUnit.Second in place.
                var unitValue = QUARORIOEnumConverter.GetEnumValueFromUnmanaged(typeof(TimeUnit), filePathName.InnerText);
                TimeUnit deleteFileUnit = TimeUnit.Second;
                if (unitValue != null)
                    deleteFileUnit = (TimeUnit)unitValue;

                // get Settings of FilePathName
                String xml = string.Empty;
                // Reads the stored PostAction of the file with the parsed ID. Its boolean result
                // is ignored, so xml stays empty whenever that row is missing or has no settings.
                ReadPA_XMLFromFile(accessor, fileid, ref xml);

                string pathAndFilename = String.Empty;
                if (!String.IsNullOrEmpty(xml))
                {
                    // Stored settings are kept, with only the four values parsed above written
                    // over them.
                    pathAndFilename = UpdateXML(xml, doBackup, deleteFile, deleteFileTime, deleteFileUnit);
                }
                else
                {
                    // Without stored settings the raw parameter XML is used, with the TimeUnit_
                    // prefix stripped from element text. For example,
                    // <DeleteFileTimeUnit>TimeUnit_X</DeleteFileTimeUnit> becomes
                    // <DeleteFileTimeUnit>X</DeleteFileTimeUnit>.
                    pathAndFilename = cleanUpBackupParametersXml.OuterXml.Replace(">TimeUnit_", ">");
                }

                // Backup file moved successfully.  Need to update DB to new file location, and delete entry for original file.
                DateTime now = DateTime.Now;
                // The new row gets a fresh ID, the source URL and status PostActionSuccess.
                // Created, LastModified and PostActionTime all take the same local now.
                QUARORIOTable tbl = new QUARORIOTable("File");
                tbl.AddStringColumn("ID", Guid.NewGuid());
                tbl.AddStringColumn("URL", filePN);
                tbl.AddDateTimeColumn("Created", now);
                tbl.AddDateTimeColumn("LastModified", now);
                tbl.AddNumericColumn("Status", (int)FileStatus.PostActionSuccess);
                tbl.AddStringColumn("PostAction", pathAndFilename);
                tbl.AddDateTimeColumn("PostActionTime", now);

                _trace.Trace(TraceLevels.Verbose, "Add Backup for " + filePN + " ");
                // An insert that affects no rows returns false, so the surrounding transaction is
                // not committed.
                if (accessor.Insert(tbl) <= 0)
                    return false;
            }
            catch (Exception exc) when (!(exc is IRetryableException)) // the DB Is down...
            {
                Logging.Log(exc);
            }
            return true;

        }

        bool IDbPostAction.SetPAError(Guid fileID, string errorXML)
        {
            try
            {
                return TransactionRepeater.Run(false, () =>
                {
                    using (IDbCommitableModify accessor = Factory.BeginTransaction())
                    {
                        if (!SetPAError(accessor, fileID, errorXML))
                            return false;

                        accessor.Commit();
                        return true;
                    }
                });
            }
            catch (Exception exc)
            {
                LogException(exc);
                throw;
            }
        }

        /// <summary>
        /// Only the Status column changes, to PostActionFailure. errorXML goes to the error trace
        /// and is not stored.
        /// </summary>
        private bool SetPAError(IDbModify accessor, Guid fileID, string errorXML)
        {
            _trace.Trace(TraceLevels.Error, "PostActionError for File " + fileID.ToString() + " " + errorXML);

            QUARORIOTable tbl = new QUARORIOTable("File");
            tbl.AddGuidCondition("ID", fileID, Comparasion.equal, true);
            tbl.AddNumericColumn("Status", (int)FileStatus.PostActionFailure);
            if (accessor.Update(tbl) <= 0)
                return false;

            return true;
        }

        bool IDbPostAction.UpdatePASettings(Guid fileID, string postActionXML)
        {
            try
            {
                return TransactionRepeater.Run(false, () =>
                {
                    using (IDbCommitableModify accessor = Factory.BeginTransaction())
                    {

                        if (!UpdatePASettings(accessor, fileID, postActionXML))
                            return false;

                        accessor.Commit();
                        return true;
                    }
                });
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw;
            }
        }

        /// <summary>
        /// Normalises the cleanup parameters before storing them. The flag nodes go from "0"/"1" to
        /// "False"/"True" with their attributes removed, and the two unit nodes become TimeUnit
        /// names with Second as the fallback.
        /// </summary>
        public bool UpdatePASettings(IDbModify accessor, Guid fileID, string postActionXML)
        {
            _trace.Trace(TraceLevels.Verbose, "UpdatePASettings " + fileID.ToString() + " " + postActionXML);

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(postActionXML);
                XmlElement docRoot = doc.DocumentElement;
                XmlNode xn = XmlTool.GetXmlNode(docRoot, "Status");
                // Status must be numeric text; it is written to the row unchanged as an integer.
                int intStatus = Convert.ToInt32(xn.InnerText);

                XmlNode cleanUpBackupParametersXml = XmlTool.GetXmlNode(docRoot, "CleanupBackupParams");
                var node = XmlTool.GetXmlNode(cleanUpBackupParametersXml, "DeleteFile");

                // Only numeric input works here. Text that is already "True" makes Convert.ToInt32
                // throw, the catch below takes over, and no update is made.
                node.InnerText = (Convert.ToBoolean(Convert.ToInt32(node.InnerText))).ToString();
                node.Attributes.RemoveAll();

                node = XmlTool.GetXmlNode(cleanUpBackupParametersXml, "DeleteFileTimeUnit");
                var unitValue = QUARORIOEnumConverter.GetEnumValueFromUnmanaged(typeof(TimeUnit), node.InnerText);
                TimeUnit deleteFileUnit = TimeUnit.Second;
                if (unitValue != null)
                    deleteFileUnit = (TimeUnit) unitValue;
                node.InnerText = deleteFileUnit.ToString();

                node = XmlTool.GetXmlNode(cleanUpBackupParametersXml, "DoBackup");
                node.InnerText = (Convert.ToBoolean(Convert.ToInt32(node.InnerText))).ToString();
                node.Attributes.RemoveAll();

                node = XmlTool.GetXmlNode(cleanUpBackupParametersXml, "Overwrite");
                node.InnerText = (Convert.ToBoolean(Convert.ToInt32(node.InnerText))).ToString();
                node.Attributes.RemoveAll();

                node = XmlTool.GetXmlNode(cleanUpBackupParametersXml, "DeleteFromBackupFolder");
                node.InnerText = (Convert.ToBoolean(Convert.ToInt32(node.InnerText))).ToString();
                node.Attributes.RemoveAll();

                node = XmlTool.GetXmlNode(cleanUpBackupParametersXml, "BackupDeleteFileTimeUnit");

                unitValue = QUARORIO.Tools.QUARORIOEnumConverter.GetEnumValueFromUnmanaged(typeof(TimeUnit), node.InnerText);
                deleteFileUnit = TimeUnit.Second;
                if (unitValue != null)
                    deleteFileUnit = (TimeUnit)unitValue;
                node.InnerText = deleteFileUnit.ToString();

                // The whole normalised CleanupBackupParams element, including nodes left untouched
                // such as DeleteFileTime, becomes the new PostAction value.
                string pathAndFilename = cleanUpBackupParametersXml.OuterXml;

                _trace.Trace(TraceLevels.Verbose, "Do UpdatePASettings " + fileID.ToString() + " " + pathAndFilename);

                QUARORIOTable tbl = new QUARORIOTable("File");
                tbl.AddGuidCondition("ID", fileID, Comparasion.equal, true);
                tbl.AddStringColumn("PostAction", pathAndFilename);
                tbl.AddNumericColumn("Status", intStatus);

                // Zero updated rows gives false, and the wrapper then skips the commit.
                if (accessor.Update(tbl) <= 0)
                    return false;
            }
            catch (Exception ex)
            {
                // Every exception is swallowed here, including ones raised by the update, so the
                // method returns true and the wrapper commits.
                Logging.Log(ex);
                // lets be optimistic for now
            }

            return true;
        }

        /// <summary>
        /// Flags jobs for deletion according to the stored cleanup mode. It returns false only when
        /// the job select fails, the settings cannot be loaded, or a DbException occurs.
        /// </summary>
        private bool CheckJobCleanup(IDbReadonly accessor, out List<JobForDelete> jobsForDelete)
        {
            jobsForDelete = new List<JobForDelete>();

            try
            {
                // Only jobs in the Printed or ACCApproved states are considered for cleanup.
                PrintStatus[] noACC = new PrintStatus[2];
                noACC[0] = PrintStatus.Printed;
                noACC[1] = PrintStatus.ACCApproved;

                var getJobsInState = ExtraDAL.GetJobsInStates(accessor.Adaption, noACC);

                DataSet ds = accessor.Select(getJobsInState);

                // A null DataSet means the select failed. An empty table is a normal outcome and
                // leaves the list empty.
                if (ds == null)
                {
                    return false;
                }
                else if (ds.Tables[0].Rows.Count == 0)
                {
                    return true;
                }
                else
                {

                    IDbField2Model cast = accessor.Adaption.FieldCast.Item1;
                    List<Guid> jobIDs = new List<Guid>();

                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        Guid jobID = cast.Cast<Guid>(row["Job"]);
                        // Rows without a job ID are not counted, so they also do not count toward
                        // the job limit.
                        if (jobID != Guid.Empty)
                            jobIDs.Add(jobID);
                    }

                    if (jobIDs.Count == 0)
                    {
                        return true;
                    }

                    // Starts from system defaults, which LoadDBCleanupSettings then overrides with
                    // any stored values.
                    ICPSystemDefaults defaults = new CPSystemDefaults((IDbCommon)this, UtilityFactory.GetPathTranslator(accessor));

                    if (!LoadDBCleanupSettings(accessor, ref defaults))
                        return false;

                    // In count mode nothing is due while the job count is within the limit. For
                    // example, with a limit of 10 and 8 jobs the method returns here with an empty
                    // list.
                    if ((defaults.JobCleanupMode == QUARORIO.CPTypes.JobCleanupMode.JobCount) &&
                        (jobIDs.Count <= defaults.CleanupCountValue))
                        return true;

                    // Jobs without a LastPrinted value are left out of this list, so neither
                    // constraint can ever flag them.
                    jobsForDelete = GetLastPrintedDateForallJobs(accessor, jobIDs);


                    switch (defaults.JobCleanupMode)
                    {
                        case QUARORIO.CPTypes.JobCleanupMode.Time:
                            DeleteJobsWithTimeConstraint(jobsForDelete, defaults);
                            break;
                        case QUARORIO.CPTypes.JobCleanupMode.JobCount:
                            int jobsInProgressCount = jobIDs.Count;
                            // Counts all job IDs, not only the jobs that have a date. With 15 jobs
                            // and a limit of 10, the 5 oldest dated jobs are flagged.
                            int toBeDeletedJobsCount = jobsInProgressCount - defaults.CleanupCountValue;
                            // delete oldest jobs
                            DeleteJobsWithCountConstraint(jobsForDelete, toBeDeletedJobsCount);

                            break;
                    }
                }

            }
            catch (DbException excep)
            {
                // Only DbException is turned into false. Other exceptions, such as a bad number in
                // the settings, propagate to the caller.
                Logging.Log(excep);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each of the four settings is read on its own. A missing or empty value keeps the current
        /// default, and the method always returns true.
        /// </summary>
        private bool LoadDBCleanupSettings(IDbReadonly selector, ref ICPSystemDefaults defaults)
        {
            string tmp;
            if (DbUtil.ReadInfo(selector, _pathTranslator, "DefaultCleanupSettings", "JobCleanupMode", out tmp))
            {
                if (!string.IsNullOrEmpty(tmp))
                {
                    JobCleanupMode val;
                    // Enum.TryParse accepts a member name or a number. Unparseable text keeps the
                    // default mode.
                    if (Enum.TryParse(tmp, out val))
                    {
                        defaults.JobCleanupMode = val;
                    }
                }
            }
            if (DbUtil.ReadInfo(selector, _pathTranslator, "DefaultCleanupSettings", "CleanupCountValue", out tmp))
            {
                if (!string.IsNullOrEmpty(tmp))
                    defaults.CleanupCountValue = Convert.ToInt32(tmp);
            }
            if (DbUtil.ReadInfo(selector, _pathTranslator, "DefaultCleanupSettings", "CleanupTimeValue", out tmp))
            {
                if (!string.IsNullOrEmpty(tmp))
                    defaults.CleanupTimeValue = Convert.ToInt32(tmp);
            }
            if (DbUtil.ReadInfo(selector, _pathTranslator, "DefaultCleanupSettings", "CleanupTimeUnit", out tmp))
            {
                if (!string.IsNullOrEmpty(tmp))
                {
                    // An unknown unit name returns null and leaves the default unit in place.
                    var unitValue = QUARORIOEnumConverter.GetEnumValue(typeof(DayTimeUnit), tmp);
                    if (unitValue != null)
                        defaults.CleanupTimeUnit = (DayTimeUnit)unitValue;
                }
            }

            return true;
        }

        /// <summary>
        /// Flags the toDeleteCount jobs with the earliest dates by repeatedly scanning a copy for
        /// the minimum. For dates on days 3, 1 and 2 and a count of 2, day 1 is flagged first and
        /// day 2 second.
        /// </summary>
        private void DeleteJobsWithCountConstraint(List<JobForDelete> jobs, int toDeleteCount)
        {
            // Works on a copy so that removing picked jobs does not change the caller's list. The
            // objects are shared, so the flags still reach the caller.
            List<JobForDelete> sortedJobs = new List<JobForDelete>(jobs);

            for (int i = 0; i < toDeleteCount; i++)
            {
                JobForDelete oldestJob = null;
                foreach (JobForDelete computedJob in sortedJobs)
                {
                    if (oldestJob == null)
                    {
                        oldestJob = computedJob;
                    }
                    else if (oldestJob.DateTime > computedJob.DateTime) // Job is older
                    {
                        oldestJob = computedJob;
                    }
                }

                // Job should be deleted
                if (oldestJob != null)
                {
                    _trace.Trace(TraceLevels.Verbose, "DeleteOldestJob " + oldestJob.Id.ToString());
                    oldestJob.DeleteJob = true;
                    sortedJobs.Remove(oldestJob);
                }
            }
        }

        private void DeleteJobsWithTimeConstraint(List<JobForDelete> jobs, ICPSystemDefaults def)
        {
            foreach (JobForDelete job in jobs)
            {
                // Age is measured from the last print to the current local time.
                TimeSpan diff = DateTime.Now - job.DateTime;

                // A unit not listed in the switch leaves the difference at 0, so only a limit of 0
                // or less would flag a job.
                double difference = 0;

                switch (def.CleanupTimeUnit)
                {
                    case DayTimeUnit.Seconds:
                        difference = diff.TotalSeconds;
                        break;
                    case DayTimeUnit.Minutes:
                        difference = diff.TotalMinutes;
                        break;
                    case DayTimeUnit.Hours:
                        difference = diff.TotalHours;
                        break;
                    case DayTimeUnit.Days:
                        difference = diff.TotalDays;
                        break;
                }

                // The age is truncated to whole units before the comparison. With a limit of 7
                // days, a job printed 7.9 days ago gives 7 and is flagged, while one printed 6.9
                // days ago gives 6 and is not.
                if (def.CleanupTimeValue <= (int)difference)
                {
                    _trace.Trace(TraceLevels.Verbose, "DeleteJobsWithTimeConstraint " + job.Id.ToString() + " " + job.DateTime.ToString());
                    job.DeleteJob = true;
                }
            }
        }

        /// <summary>
        /// Cleans imported frames first, while the frame rows still exist to be read, then deletes
        /// the job, then removes an unshared import directory. Only the job deletion affects the
        /// returned result.
        /// </summary>
        private IQuarorioResult DeleteJob(IDbModify accessor, Guid jobID, Dictionary<Guid, string> importedJobs)
        {
            DbJob job = new DbJob(Factory, this.JobProtocoler, _jobTreeAccessor, this.UnitHlp, _pathTranslator);

            CleanumImportedFrames(accessor, jobID);

            IQuarorioResult result = job.DeleteJobComplete(accessor, jobID);

            DeleteImportedResources(jobID, importedJobs);

            return result;
        }

        private void CleanumImportedFrames(IDbModify accessor, Guid jobID)
        {
            // Reads each frame's XML to find its context and import directory.
            List<Guid> frameIDs = FrameDbUtil.GetFramesForJob(accessor, jobID);

            foreach (Guid frameID in frameIDs)
            {
                string xml;
                FrameDbUtil.ReadFrame(accessor, this.UnitHlp, frameID, out xml);

                if (!string.IsNullOrEmpty(xml))
                {
                    FastXMLReader xmlReader = new FastXMLReader(xml);

                    string cntxtstring = xmlReader.GetFirstNodeValue("FrameTreeRoot|Frame|ContextID");
                    Guid contextID;
                    // Text that is not a valid GUID leaves contextID as Guid.Empty, and that frame
                    // is skipped.
                    Guid.TryParse(cntxtstring, out contextID);

                    string importPath = xmlReader.GetFirstNodeValue("FrameTreeRoot|Frame|ImportPath");

                    if (contextID != Guid.Empty)
                    {
                        CleanupImportedContext(accessor, jobID, contextID);

                        // The import directory is removed only for frames that have a context.
                        // Failures are logged and do not stop the job deletion.
                        if (Directory.Exists(importPath))
                        {
                            try
                            {
                                Directory.Delete(importPath, true);
                            }
                            catch (Exception exc)
                            {
                                Logging.LogException(exc);
                            }
                        }
                    }
                }
            }
        }

        private void CleanupImportedContext(IDbModify accessor, Guid jobID, Guid contextID)
        {
            // An empty job or context ID does nothing.
            if (jobID == Guid.Empty) return;

            // Builds a new parameter array for every statement, so no parameter object is shared
            // between commands.
            DbParameter[] MakeParameter() => new[] { accessor.Adaption.CreateParameter("contextID", contextID) };

            if (contextID == Guid.Empty) return;

            // garbage collection for strips

            List<Guid> stripIDs = StripDbUtil.GetStripIdsByContextId(accessor, contextID);

            // Strip chart data is removed through ChartDataXML before the Strip rows are deleted.
            if (stripIDs != null && stripIDs.Count > 0)
            {
                ChartDataXML cdXML = new ChartDataXML();
                cdXML.DeleteStrips(stripIDs, _pathTranslator);
            }

            accessor.Delete(("DELETE FROM Strip WHERE ContextID = @contextID", MakeParameter()));
            accessor.Delete(("DELETE FROM LabelTemplate WHERE ContextID = @contextID", MakeParameter()));

            // Detail tables are cleared before their parents. The subqueries find detail IDs
            // through the Standard rows, so deleting Standard first would leave the details
            // unmatched.
            accessor.Delete(("DELETE FROM StandardDetailsCaliContainers WHERE StandardDetail IN (SELECT StandardDetails.ID FROM StandardDetails, Standard WHERE StandardDetails.Standard = Standard.ID AND  Standard.ContextID = @contextID)", MakeParameter()));
            accessor.Delete(("DELETE FROM StandardDetails WHERE ID IN (SELECT StandardDetails.ID FROM StandardDetails, Standard WHERE StandardDetails.Standard = Standard.ID AND  Standard.ContextID = @contextID)", MakeParameter()));
            accessor.Delete(("DELETE FROM Standard WHERE ContextID = @contextID", MakeParameter()));

            // Spot colours follow the same order as standards: containers, then details, then the
            // SpotColor rows themselves.
            accessor.Delete(("DELETE FROM SpotColorDetailsCaliContainer WHERE SpotColorDetail IN (SELECT SpotColorDetails.ID FROM SpotColorDetails, SpotColor WHERE SpotColorDetails.SpotColor = SpotColor.ID AND  SpotColor.ContextID = @contextID)", MakeParameter()));
            accessor.Delete(("DELETE FROM SpotColorDetails WHERE ID IN (SELECT SpotColorDetails.ID FROM SpotColorDetails, SpotColor WHERE SpotColorDetails.SpotColor = SpotColor.ID AND  SpotColor.ContextID = @contextID)", MakeParameter()));
            accessor.Delete(("DELETE FROM SpotColor WHERE ContextID = @contextID", MakeParameter()));
        }

        /// <summary>
        /// get the last print date for each job
        /// </summary>
        /// <param name="selector"></param>
        /// <param name="jobIDs"></param>
        /// <returns></returns>
        private List<JobForDelete> GetLastPrintedDateForallJobs(IDbReadonly selector, List<Guid> jobIDs)
        {
            // Makes one select on Job with a condition per requested ID, and returns an empty list
            // if the select fails or matches nothing.
            List<JobForDelete> jobsForDelete = new List<JobForDelete>();
            QUARORIOTable tbl;

            tbl = new QUARORIOTable("Job");

            foreach (Guid jobID in jobIDs)
            {
                tbl.AddGuidCondition("ID", jobID, Comparasion.equal, false);
            }

            tbl.AddStringColumn("ID");
            tbl.AddDateTimeColumn("LastPrinted");

            DataSet ds = selector.Select(tbl);

            if (ds == null)
            {
                return jobsForDelete;
            }

            IDbField2Model cast = selector.Adaption.FieldCast.Item1;


            if (ds.Tables[0].Rows.Count == 0)
            {
                return jobsForDelete;
            }

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                Guid jobID = cast.Cast<Guid>(row["ID"]);
                // Rows with an empty ID or a null LastPrinted are dropped, so the constraints
                // never flag those jobs.
                if (jobID != Guid.Empty)
                {
                    DateTime? lastPrinted = cast.Cast<DateTime?>(row["LastPrinted"]);
                    if (lastPrinted != null)
                    {
                        jobsForDelete.Add(new JobForDelete(jobID, lastPrinted.Value));
                    }
                }
            }
            return jobsForDelete;
        }

        /// <summary>
        /// Picks one of two candidate queries based on a setting. It returns null when the select
        /// fails and an empty list when nothing matches.
        /// </summary>
        List<HFPostActionFile> GetDbFilesForCleanup(IDbReadonly selector)
        {
            var select = Settings.Default.WorkflowUseHotfolderPostactionForCanCombineState
                ? ExtraDAL.GetErrorFinishedCanCombineInBackupFilesForCleanup(selector.Adaption)
                : ExtraDAL.GetFilesForCleanup(selector.Adaption);

            DataSet ds = selector.Select(select);

            if (ds == null)
            {
                return null;
            }

            if (ds.Tables[0].Rows.Count == 0)
                return new List<HFPostActionFile>();

            IDbField2Model cast = selector.Adaption.FieldCast.Item1;
            List<HFPostActionFile> filesForCleanup = new List<HFPostActionFile>();

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // PostActionTime is carried as a ticks string, or null when the column is null;
                // WriteFileCleanupXml omits it when empty.
                HFPostActionFile file = new HFPostActionFile
                {
                    id = cast.Cast<Guid>(row["ID"]),
                    FilePathName = cast.Cast<string>(row["URL"]),
                    stat = (FileStatus)cast.Cast<int>(row["Status"]),
                    PostAction = cast.Cast<string>(row["PostAction"]),
                    PostActionTime = cast.Cast<DateTime?>(row["PostActionTime"])?.Ticks.ToString()
                };
                filesForCleanup.Add(file);
            }
            return filesForCleanup;
        }


        /// <summary>
        /// Keeps any file still referenced by the job ticket of a file that stays. Candidates whose
        /// settings point to a different DestinationFolder pass their settings on to the files they
        /// reference.
        /// </summary>
        private List<HFPostActionFile> ModifyJobTicketSubFiles(List<HFPostActionFile> filesForCleanup, List<string> allFiles)
        {
            // remove already deleted files
            allFiles.RemoveAll(fa => filesForCleanup.Exists(fc => fc.FilePathName == fa));

            var allFileReferences = allFiles
                .ConvertAll(f => JobTicketTool.GetProofFileReferences(f, null))
                .SelectMany(x => x).ToList();

            // remove not delete references
            foreach (var item in allFileReferences)
            {
                _trace.Trace(TraceLevels.Verbose, "Remove file for cleanup " + item);
                // Exact string match. A candidate referenced by any remaining file is removed, so
                // a sub file shared with a kept job survives.
                filesForCleanup.RemoveAll(f => f.FilePathName == item);
            }

            // Iterates a copy because referenced files may be appended to filesForCleanup inside
            // the loop.
            var filesForCleanupCopy = new List<HFPostActionFile>(filesForCleanup);

            foreach (HFPostActionFile file in filesForCleanupCopy)
            {
                List<string> fileNamesToDelete = new List<string>();

                var fileReferences = JobTicketTool.GetProofFileReferences(file.FilePathName, fileNamesToDelete);

                // Files whose job ticket references nothing need no propagation.
                if (fileReferences.Count == 0)
                    continue;

                XmlDocument doc = new XmlDocument();

                doc.LoadXml(file.PostAction);

                XmlElement docRoot = doc.DocumentElement;

                XmlNode destiFolder = XmlTool.GetXmlNode(docRoot, "DestinationFolder");

                if (destiFolder == null)
                    continue;

                var doubleExtensionFolder = destiFolder.InnerText;

                var sourceFolder = Path.GetDirectoryName(file.FilePathName);

                // When the destination is the file's own folder, the referenced files are left as
                // they are.
                if (sourceFolder.Equals(doubleExtensionFolder))
                    continue;
                #region Modify related files for deletion
                foreach (var fileref in fileReferences)
                {
                    // Case-insensitive lookup, unlike the exact match used earlier, so a reference
                    // that differs only in case still finds its candidate.
                    var refFile = filesForCleanup.Find(f => f.FilePathName.ToLower() == fileref.ToLower());// sometimes filename in wrapper and job ticket file are not equal
                    if (refFile == null)
                    {
                        _trace.Trace(TraceLevels.Verbose, "Add unknown sub file " + fileref);
                        // A reference not yet in the list is added with a fresh ID that exists in
                        // no File row.
                        refFile = new HFPostActionFile { id = Guid.NewGuid(), FilePathName = fileref };
                        filesForCleanup.Add(refFile);
                    }
                    else
                    {
                        _trace.Trace(TraceLevels.Verbose, "Modify sub file " + fileref);
                    }
                    refFile.stat = file.stat;
                    refFile.PostAction = file.PostAction;
                    refFile.PostActionTime = file.PostActionTime;
                    refFile.stat = file.stat;

                    // Exact comparison against the name reported by GetProofFileReferences in
                    // fileNamesToDelete.
                    if (fileNamesToDelete.Contains(refFile.FilePathName))
                    {
                        string dbXml;

                        // Builds the same FilesForDelete/File shape that SetPABackupFile parses.
                        // Its CleanupBackupParams come from the raw PostAction copied from the
                        // parent file.
                        using (XmlTextWriterString writer = new XmlTextWriterString())
                        {
                            writer.WriteStartElement("FilesForDelete");
                            WriteFileCleanupXml(writer, refFile);
                            writer.WriteEndElement();
                            writer.Close();

                            dbXml = writer.GetXml();
                        }

                        try
                        {
                            TransactionRepeater.Run(false, () =>
                            {
                                using (IDbCommitableModify accessor = Factory.BeginTransaction())
                                {
                                    // For a newly added sub file, the fresh ID has no stored
                                    // PostAction, so SetPABackupFile takes its raw-parameter
                                    // branch.
                                    if (!SetPABackupFile(accessor, refFile.id, dbXml))
                                        return false;

                                    accessor.Commit();
                                    return true;
                                }
                            });
                        }
                        catch (Exception exc)
                        {
                            // A failure here is rethrown and aborts StartPAUpdate before fileXML
                            // is assigned.
                            LogException(exc);
                            throw;
                        }
                    }
                }
                #endregion
            }

            return filesForCleanup;
        }

        /// <summary>
        /// One File node as the cleanup reads it back: ID, FilePathName, Status (the FileStatus
        /// number), the file's post action settings (with its CleanupBackupParams) and the time of
        /// the post action in ticks.
        /// </summary>
        private static void WriteFileCleanupXml(XmlTextWriterString writer, HFPostActionFile file)
        {
            // PostAction is written raw, so it must be a well-formed XML fragment or the resulting
            // document breaks.
            writer.WriteStartElement("File");
            writer.WriteElementString("ID", file.id.ToString());
            writer.WriteElementString("FilePathName", file.FilePathName ?? string.Empty);
            writer.WriteElementString("Status", ((int)file.stat).ToString());
            if (!string.IsNullOrEmpty(file.PostAction))
            {
                writer.WriteRaw(file.PostAction);
            }
            if (!string.IsNullOrEmpty(file.PostActionTime))
            {
                writer.WriteElementString("PostActionTime", file.PostActionTime);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Also removes entries from the caller's list. The root element is always written, so an
        /// empty list yields an empty FilesForDelete element.
        /// </summary>
        private string GetFilesForCleanupXml(List<HFPostActionFile> files)
        {
            // Exclude files that has proofDownloaded = false
            files.RemoveAll(f => f.stat == FileStatus.ReadyForDeliver);

            using (XmlTextWriterString writer = new XmlTextWriterString())
            {
                writer.WriteStartElement("FilesForDelete");

                files.ForEach(f => WriteFileCleanupXml(writer, f));

                writer.WriteEndElement();
                writer.Close();

                return writer.GetXml();
            }
        }

        /// <summary>
        /// Returns false unless exactly one row matches. A null PostAction leaves xml unchanged and
        /// still returns true.
        /// </summary>
        private bool ReadPA_XMLFromFile(IDbReadonly selector, Guid fileID, ref string xml)
        {
            QUARORIOTable tbl = new QUARORIOTable("File");
            tbl.AddStringColumn("PostAction");
            tbl.AddGuidCondition("ID", fileID, Comparasion.equal, true);

            DataSet ds = selector.Select(tbl);

            if (ds == null)
                return false;

            if (ds.Tables[0].Rows.Count != 1)
                return false;

            IDbField2Model cast = selector.Adaption.FieldCast.Item1;

            DataRow row = ds.Tables[0].Rows[0];
            string postAction = cast.Cast<string>(row["PostAction"]);

            if (postAction != null)
                xml = postAction;

            return true;
        }

        /// <summary>
        /// Overwrites four nodes that must already exist under the root. Booleans become
        /// "True"/"False" and the unit becomes its enum name, and the whole document is returned as
        /// a string.
        /// </summary>
        private string UpdateXML(string xml, bool doBackup, bool deleteFile, int deleteFileTime, TimeUnit deleteFileTimeUnit)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            XmlNode docRoot = doc.DocumentElement;

            XmlNode node = XmlTool.GetXmlNode(docRoot, "DoBackup");
            node.InnerText = doBackup.ToString();

            node = XmlTool.GetXmlNode(docRoot, "DeleteFile");
            node.InnerText = deleteFile.ToString();

            node = XmlTool.GetXmlNode(docRoot, "DeleteFileTime");
            node.InnerText = deleteFileTime.ToString();

            node = XmlTool.GetXmlNode(docRoot, "DeleteFileTimeUnit");
            node.InnerText = deleteFileTimeUnit.ToString();

            return doc.InnerXml;
        }

        /// <summary>
        /// Loads File rows that have no frame and removes the ones whose file is missing on disk.
        /// It also removes rows with neither workflow nor hotfolder once three days have passed
        /// since Created. It returns false only when the select fails.
        /// </summary>
        private bool DeleteFileDbZombies(IDbModify accessor)
        {
            (string select, IEnumerable<DbParameter> parameter) getOldFiles = ExtraDAL.GetFilesWithoutFrame();

            List<ZombieFile> zombies = new List<ZombieFile>();

            bool success = accessor.Select(getOldFiles, reader =>
            {
                int ucol = reader.GetOrdinal("URL");
                int wcol = reader.GetOrdinal("Workflow");
                int hcol = reader.GetOrdinal("HotfolderID");
                int ccol = reader.GetOrdinal("Created");

                while (reader.Read())
                {
                    ZombieFile zombie = new ZombieFile
                    {
                        Url = reader.GetString(ucol)
                    };
                    try
                    {
                        // A NULL column makes GetGuid throw, and the catch maps that case to
                        // Guid.Empty.
                        zombie.Workflow = reader.GetGuid(wcol);
                    }
                    catch (Exception)
                    {
                        // if database returns NULL for workflowid.
                        zombie.Workflow = Guid.Empty;
                    }
                    try
                    {
                        zombie.Hotfolder = reader.GetGuid(hcol);
                    }
                    catch (Exception)
                    {
                        // if database returns NULL for hotfolder.
                        zombie.Hotfolder = Guid.Empty;
                    }
                    try
                    {
                        // Created may arrive as a DateTime column or as text. Text is parsed with
                        // the fixed invariant format first and then with the installed UI culture.
                        if (reader.GetFieldType(ccol) == typeof(DateTime))
                        {
                            zombie.Date = reader.GetDateTime(ccol);
                        }
                        else
                        {
                            try
                            {
                                zombie.Date = DateTime.ParseExact(reader.GetString(ccol), "yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None);
                            }
                            catch (Exception)
                            {
                                Logging.LogMessage($"DB Problem: DateTimeFormat: {reader.GetString(ccol)} Region: {System.Globalization.CultureInfo.InstalledUICulture}");
                                zombie.Date = DateTime.Parse(reader.GetString(ccol), System.Globalization.CultureInfo.InstalledUICulture);
                            }
                        }
                        // Adds the grace period. A row created on day 1 at noon becomes eligible
                        // on day 4 at noon.
                        zombie.Date = zombie.Date.AddDays(3L);
                    }
                    catch (Exception exc)
                    {
                        // An unreadable date makes the row eligible right away if it has no
                        // workflow and no hotfolder.
                        zombie.Date = DateTime.Now;
                        Logging.LogException(exc);
                    }
                    zombies.Add(zombie);
                }
                return true;
            });

            if (!success)
            {
                // error in SQL
                return false;
            }

            // Filter zombies that needs to be deleted from db.

            IEnumerable<ZombieFile> toBeDeleted = zombies.Where(z => !System.IO.File.Exists(z.Url) || (z.Hotfolder == Guid.Empty && z.Workflow == Guid.Empty && z.Date <= DateTime.Now));

            foreach (ZombieFile zombie in toBeDeleted)
            {
                _trace.Trace(TraceLevels.Verbose, "Delete Database entry for file" + zombie.Url);
                // Removal goes by URL, not by row ID.
                FileDbUtil.TryRemoveFile(accessor, zombie.Url);
            }

            return true;
        }

        /// <summary>
        /// Maps job ID to ImportPath and returns null if the select fails. Dictionary.Add throws if
        /// the query returns the same ID twice.
        /// </summary>
        private Dictionary<Guid, string> GetImportedJobs(IDbReadonly selector)
        {
            var select = ExtraDAL.GetImportedJobs();
            DataSet ds = selector.Select(select);

            if (ds == null)
                return null;

            DataTable table = ds.Tables[0];
            Dictionary<Guid, string> jobs = new Dictionary<Guid, string>();
            IDbField2Model cast = selector.Adaption.FieldCast.Item1;

            foreach (DataRow row in table.Rows)
            {
                jobs.Add(cast.Cast<Guid>(row["ID"]), cast.Cast<string>(row["ImportPath"]));
            }

            return jobs;
        }

        /// <summary>
        /// Deletes a job's import directory only when no other entry still uses it. If jobs A and B
        /// share path P, deleting A keeps P, and deleting B later removes it.
        /// </summary>
        private void DeleteImportedResources(Guid jobID, Dictionary<Guid, string> importedJobs)
        {
            if (importedJobs.TryGetValue(jobID, out var importPath))
            {
                // Removed before the scan so that the job does not count as its own other user.
                importedJobs.Remove(jobID);

                // Check if another job exists with this directory
                bool exists = false;

                // Paths are compared as exact strings, so the same folder written two ways counts
                // as two different folders.
                foreach (var path in importedJobs.Values)
                    if (path == importPath)
                    {
                        exists = true;
                        break;
                    }

                if (!exists)
                {
                    // Delete directory
                    try
                    {
                        // A directory that is already gone ends the method quietly.
                        if (!Directory.Exists(importPath))
                            return;

                        DirectoryInfo imported = new DirectoryInfo(importPath);

                        imported.Delete(true);
                    }
                    catch (IOException)
                    {
                        // do nothing -> file in us
                        // will be deleted by cppostaction
                    }
                    catch (System.Security.SecurityException)
                    {
                        // do nothing -> file in us
                        // will be deleted by cppostaction
                    }
                    catch (ArgumentException)
                    {
                        // do nothing -> file in us
                        // will be deleted by cppostaction
                    }
                }
            }
        }

        /// <summary>
        /// Only records the move in memory. Nothing reaches the database until StopPAUpdate runs.
        /// </summary>
        void IDbPostActionMoveFiles.MovedFileFromTo(Guid OldFileID, string NewFileName)
        {

            try
            {
                TransactionRepeater.Run(TransactionRepeater.EscalateException, () =>
                {
                    using (IDbCustomizeableReadonly accessor = Factory.BeginReadOnlyAccess())
                    {
                        MovedFileFromTo(accessor, OldFileID, NewFileName);
                    }
                });
            }
            catch (Exception exc)
            {
                LogException(exc);
                throw;
            }
        }

        /// <summary>
        /// Resolves the old file ID to its URL and stores the new name under that URL. An unknown
        /// ID is traced as an error and ignored.
        /// </summary>
        private void MovedFileFromTo(IDbReadonly selector, Guid OldFileID, String NewFileName)
        {
            // The lock is held during the database read, so a concurrent StopPAUpdate flush and
            // this lookup never interleave.
            lock (_lockMovingRelated)
            {
                String OldFileName = Entities.DbFileAccess.GetURL(selector, OldFileID);

                if (String.IsNullOrEmpty(OldFileName))
                {
                    _trace.Trace(TraceLevels.Error, "MovedFileFromTo " + OldFileID.ToString() + ": Unable to get filename: " + NewFileName);
                    return;
                }

                if (!_movedFilesOld2NewName.ContainsKey(OldFileName))
                {
                    _trace.Trace(TraceLevels.Verbose, "Add files moved " + OldFileID.ToString() + " " + OldFileName + " -> " + NewFileName);
                    _movedFilesOld2NewName.Add(OldFileName, NewFileName);
                }
                else
                {
                    _trace.Trace(TraceLevels.Verbose, "Replace files moved " + OldFileID.ToString() + " " + OldFileName + " -> " + NewFileName);
                    _movedFilesOld2NewName[OldFileName] = NewFileName;
                }

            }
        }
    }
}
