/*
 * Stores upload tasks as rows of the RemoteJob table and rebuilds them from those rows.
 * IDbRemoteJob is implemented explicitly, so these operations can only be called through that
 * interface. Each operation runs inside TransactionRepeater.Run, opens a read-only access or a
 * transaction from Factory, and hands it to a private helper. Reads select the column set from
 * GetRemoteJobTableForRead, add an ID condition when needed, and map each row through
 * GetDataFromDataRow. Writes build their columns from the task with GetRemoteJobTableForWrite and
 * commit only when the helper reports at least one affected row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;

using BasicTools.Logging;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.Db.Utilities;

namespace QUARORIO.Db.Entities
{
    /// <summary>
    /// DB table holding the remote upload jobs.
    /// </summary>
    [ComVisible(false)]
    public class DbRemoteJobs : DbEntity<DbRemoteJobs>, IDbRemoteJob
    {
        public DbRemoteJobs(DbAccessFactory factory) : 
            base(factory)
        { }

        /// <summary>
        /// Reads all jobs through a read-only access that is disposed once GetAll has built the
        /// complete list.
        /// </summary>
        List<IUploadTask> IDbRemoteJob.GetAllRemoteJobs()
        {
            return TransactionRepeater.Run<List<IUploadTask>>(null, () =>
            {
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    return GetAll(selector);
                }
            });
        }

        /// <summary>
        /// Looks up one job by its ID; a null result means no row matched.
        /// </summary>
        IUploadTask IDbRemoteJob.GetData(Guid id)
        {
            return TransactionRepeater.Run<IUploadTask>(null, () =>
            {
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    return Get(selector, id);
                }
            });
        }
        
        /// <summary>
        /// Inserts the task as a new row. Commit is reached only after Set reports success; if the
        /// insert fails, false is returned and the transaction is disposed without a commit.
        /// </summary>
        bool IDbRemoteJob.SaveData(QUARORIO.CPTypes.Interfaces.ExportImport.IUploadTask data)
        {
            return TransactionRepeater.Run(false, () =>
            {
                using (var transaction = Factory.BeginTransaction())
                {
                    if (!Set(transaction, data))
                        return false;

                    transaction.Commit();
                    return true;
                }
            });
        }

        /// <summary>
        /// Rewrites the row whose ID equals data.ID. If no such row exists, Update affects zero
        /// rows, so false is returned and nothing is committed.
        /// </summary>
        bool IDbRemoteJob.UpdateRemoteJob(QUARORIO.CPTypes.Interfaces.ExportImport.IUploadTask data)
        {
            return TransactionRepeater.Run(false, () =>
            {
                using (var transaction = Factory.BeginTransaction())
                {
                    if (!UpdateData(transaction, data))
                        return false;

                    transaction.Commit();
                    return true;
                }
            });
        }

        /// <summary>
        /// Removes all listed jobs with a single delete statement. An empty list returns false
        /// before any statement runs.
        /// </summary>
        bool IDbRemoteJob.DeleteRemoteJobs(List<Guid> id)
        {
            return TransactionRepeater.Run(false, () =>
            {
                using (var transaction = Factory.BeginTransaction())
                {
                    if (!DeleteRemoteJobs(transaction, id))
                        return false;

                    transaction.Commit();
                    return true;
                }
            });            
        }
        /// <summary>
        /// Selects the RemoteJob columns with no condition. A null result set or one with zero rows
        /// gives an empty list, so this method never returns null. The cast helper is read from the
        /// selector's adaption once and reused for every row.
        /// </summary>
        private List<IUploadTask> GetAll(IDbReadonly selector)
        {
            var quarorioTable = GetRemoteJobTableForRead();

            using (DataSet rs = selector.Select(quarorioTable))
            {
                List<IUploadTask> remoteSites = new List<IUploadTask>();
                if (rs == null || rs.Tables[0].Rows.Count == 0)
                    return remoteSites;

                var castFromDB = selector.Adaption.FieldCast.Item1;
                for (int i = 0; i < rs.Tables[0].Rows.Count; i++)
                {
                    var user = GetDataFromDataRow(castFromDB, rs.Tables[0].Rows[i]);
                    remoteSites.Add(user);
                }
                return remoteSites;
            }
        }

        /// <summary>
        /// Limits the read column set to the row with a matching ID and maps only the first
        /// returned row. If no row is found, null is returned.
        /// </summary>
        private IUploadTask Get(IDbReadonly selector, Guid id)
        {
            var quarorioTable = GetRemoteJobTableForRead();
            quarorioTable.AddGuidCondition("ID", id, Comparasion.equal, true);

            using (DataSet rs = selector.Select(quarorioTable))
            {
                if (rs == null || rs.Tables[0].Rows.Count == 0)
                    return null;

                var castFromDB = selector.Adaption.FieldCast.Item1;
                return GetDataFromDataRow(castFromDB, rs.Tables[0].Rows[0]);
            }
        }

        /// <summary>
        /// An Insert result of zero or less is logged at error level and reported as false.
        /// </summary>
        private bool Set(IDbModify accessor, IUploadTask data)
        {
            QUARORIOTable quarorioTable = GetRemoteJobTableForWrite(data);                      
            if (accessor.Insert(quarorioTable) <= 0)
            {
                Trace(TraceLevels.Error, "Set: Insert failed.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the same column set as an insert, limited to the row with the task's own ID.
        /// Columns that GetRemoteJobTableForWrite leaves out are not part of the update statement.
        /// </summary>
        private bool UpdateData(IDbModify transaction, IUploadTask data)
        {
            QUARORIOTable quarorioTable = GetRemoteJobTableForWrite(data);
            quarorioTable.AddGuidCondition("ID", data.ID, Comparasion.equal, true);
            if (transaction.Update(quarorioTable) <= 0)
            {
                Trace(TraceLevels.Error, "UpdateData: Update failed.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// An empty ids list returns false before any statement is built, so the calling operation
        /// never commits.
        /// </summary>
        private bool DeleteRemoteJobs(IDbCommitableModify transaction, List<Guid> ids)
        {
            if (ids.Count == 0)
                return false;
            QUARORIOTable quarorioTable = new QUARORIOTable("RemoteJob");
            // Adds one equality condition for each ID and passes false as the last argument, where
            // the single-row lookups pass true.
            foreach (Guid id in ids)
            {
                quarorioTable.AddGuidCondition("ID", id, Comparasion.equal, false);
            }

            // A delete that affects zero rows, for example when none of the IDs exist, is logged
            // and reported as a failure.
            if (transaction.Delete(quarorioTable) <= 0)
            {
                Trace(TraceLevels.Error, "DeleteAllData: Delete failed.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Declares the eleven columns to select, with no values. GetDataFromDataRow reads back
        /// exactly these column names.
        /// </summary>
        private QUARORIOTable GetRemoteJobTableForRead()
        {
            QUARORIOTable quarorioTable = new QUARORIOTable("RemoteJob");

            quarorioTable.AddStringColumn("ID");
            quarorioTable.AddStringColumn("RemoteSiteID");
            quarorioTable.AddStringColumn("FilePath");
            quarorioTable.AddDoubleColumn("FileSize");
            quarorioTable.AddStringColumn("TargetAdress");
            quarorioTable.AddStringColumn("Message");
            quarorioTable.AddNumericColumn("ProgressPercent");            
            quarorioTable.AddDoubleColumn("UploadSpeed");
            quarorioTable.AddStringColumn("UploadStatus");
            quarorioTable.AddDateTimeColumn("CompletedTime");
            quarorioTable.AddStringColumn("IsCancelled");

            return quarorioTable;
        }

        /// <summary>
        /// Builds the column and value set shared by insert and update. Optional columns are added
        /// only when their values pass the checks below.
        /// </summary>
        private QUARORIOTable GetRemoteJobTableForWrite(IUploadTask data)
        {            
            QUARORIOTable quarorioTable = new QUARORIOTable("RemoteJob");
            // A message longer than 50 characters is cut to its first 47 characters plus "...",
            // giving exactly 50; a 60-character message, for example, ends up 50 characters long.
            // The shortened text is written back into data, so the caller's task changes as well.
            if(data.Message.Length > 50)
                data.Message = data.Message.Substring(0, 47) + "...";
            quarorioTable.AddStringColumn("ID", data.ID);
            quarorioTable.AddStringColumn("RemoteSiteID", data.RemoteSiteID);
            quarorioTable.AddStringColumn("FilePath", data.FilePath);
            quarorioTable.AddDoubleColumn("FileSize", data.FileSize);
            quarorioTable.AddStringColumn("TargetAdress", data.TargetAddress);
            quarorioTable.AddStringColumn("Message", data.Message);
            // The status and the cancel flag are stored as text. bool.ToString yields "True" or
            // "False", and Convert.ToBoolean parses that back in GetDataFromDataRow.
            quarorioTable.AddStringColumn("UploadStatus", data.UploadStatus.ToString());
            quarorioTable.AddStringColumn("IsCancelled", data.IsCancelled.ToString());

            // DateTime.MinValue and DateTime.MaxValue are treated as having no completion time, so
            // the column is left out of the statement.
            if(data.CompletedTime != DateTime.MaxValue && data.CompletedTime != DateTime.MinValue)
                quarorioTable.AddDateTimeColumn("CompletedTime", data.CompletedTime);

            //Here check if data is out range from expected value. 
            if (data.ProgressPercent >= 0 && data.ProgressPercent <= 100)
                quarorioTable.AddNumericColumn("ProgressPercent", data.ProgressPercent);

            // A negative speed is left out, just as a percentage outside 0 to 100, such as -1 or
            // 150, is left out above.
            if (data.UploadSpeed >= 0)
                quarorioTable.AddDoubleColumn("UploadSpeed", data.UploadSpeed);

            return quarorioTable;
        }
        /// <summary>
        /// Converts one row into an UploadTask using the database-to-model cast helper. Required
        /// columns are cast directly. CompletedTime, ProgressPercent and UploadSpeed are read as
        /// nullable and assigned only when present, so a row written without them leaves the task's
        /// constructor values in place.
        /// </summary>
        private IUploadTask GetDataFromDataRow(IDbField2Model db2model, DataRow dataRow)
        {
            var id = db2model.Cast<Guid>(dataRow["ID"]);
            var remoteSiteID = db2model.Cast<Guid>(dataRow["RemoteSiteID"]);
            var targetAdress = db2model.Cast<string>(dataRow["TargetAdress"]);
            var filePath = db2model.Cast<string>(dataRow["FilePath"]);
            var fileSize = db2model.Cast<double>(dataRow["FileSize"]);
            var message = db2model.Cast<string>(dataRow["Message"]);
            var uploadStatus = db2model.Cast<QUARORIO.CPTypes.ExportImport.UploadStatus>(dataRow["UploadStatus"]);
            var isCancelled = Convert.ToBoolean(db2model.Cast<string>(dataRow["IsCancelled"]));

            var uploadTask = new QUARORIO.ExportImport.FTP.UploadTask(id, remoteSiteID, 
                filePath, targetAdress, null, null, null);
            uploadTask.FileSize = fileSize;
            uploadTask.Message = message;
            uploadTask.UploadStatus = uploadStatus;
            uploadTask.IsCancelled = isCancelled;

            var completeTime = db2model.Cast<DateTime?>(dataRow["CompletedTime"]);
            if (completeTime != null)
                uploadTask.CompletedTime = (DateTime)completeTime;

            var progressPercent = db2model.Cast<int?>(dataRow["ProgressPercent"]);
            if (progressPercent != null)
                uploadTask.ProgressPercent = (int)progressPercent;

            var uploadSpeed = db2model.Cast<double?>(dataRow["UploadSpeed"]);
            if (uploadSpeed != null)
                uploadTask.UploadSpeed = (double)uploadSpeed;

            return uploadTask;
        }

    }
}
