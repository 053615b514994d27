/*
 * Reads and writes small records in the InfoTitle and InfoDetails tables, probes the database
 * connection with bounded retries, and can rebuild an oversized database into a fresh copy. All
 * instances share one static connection string, and a provider factory and an SQL adaption are
 * built from it lazily on first use. Every read and write opens its own connection through
 * GetDbConnection and closes it before returning. Instances come only from Create, which decides
 * whether TestDbConnection runs on a background thread. MakeDBCleanCopy drives a DbServiceCopy
 * through backup, empty database, copy, size check, verify and rename, and reports the outcome as
 * DbService XML.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Data.Common;
using System.Data;
using QUARORIO.CP.Tools;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.Interfaces.Db;

namespace QUARORIO.Db
{
    public class DBConnectLoader: IDBConnectLoader
    {
        /// <summary>
        /// Shared by every instance; its UsedDatabase and UseLegacySql values decide which factory
        /// and adaption the two Lazy fields build.
        /// </summary>
        private static readonly QUARORIOConnectString _connString = new QUARORIOConnectString();

        /// <summary>
        /// Built on the first database access and reused afterwards; in Lazy's default mode,
        /// concurrent first calls still run the factory method only once.
        /// </summary>
        private static readonly Lazy<DbProviderFactory> s_factory =
            new Lazy<DbProviderFactory>(() => DBProvider.GetProviderFactory(_connString.UsedDatabase));

        private static readonly Lazy<IDbAdaption> s_adaption =
            new Lazy<IDbAdaption>(() => DBProvider.GetAdaption(_connString.UsedDatabase, _connString.UseLegacySql));

        /// <summary>
        /// Budget for TestDbConnectionThread: calls one to three attempt a read, and the fourth
        /// call stops the chain.
        /// </summary>
        private static readonly int _maxAccessCount = 3;

        /// <summary>
        /// Per instance and never reset. Once three probes have run on an instance, every later
        /// TestDbConnection on it skips the read.
        /// </summary>
        private int _accessCount = 0;
        private bool _disposed = false;
        /// <summary>
        /// Last probe failure, written by the retry path and by the background thread's catch; it
        /// is rethrown once the budget is spent.
        /// </summary>
        private Exception _lastThreadMainException = null;

        //Load Options
        private bool _loadAsync = true;

        /// <summary>
        /// Private so that instances are made only through Create; the parameterless Create keeps
        /// asynchronous probing on.
        /// </summary>
        private DBConnectLoader() { }
        static public DBConnectLoader Create() { return new DBConnectLoader(); }
        /// <summary>
        /// With doAsync false, TestDbConnection probes on the caller's thread, so a probe failure
        /// reaches the caller as an exception.
        /// </summary>
        static public DBConnectLoader Create(bool doAsync)
        {   return new DBConnectLoader()
            {   _loadAsync = doAsync
            };
        }

        public void DisposeForTest()
        {   if (_disposed)
                return;
            _disposed = true;
        }

        /// <summary>
        /// Reads the application version text from the VersionInfo detail row. If ReadDb yields
        /// null because that row is missing or duplicated, the Version constructor throws
        /// ArgumentNullException; text that is not a version string also makes it throw.
        /// </summary>
        public Version ReadCpVersion()
        {   return new Version(ReadDb(
            "SELECT InfoDetails.Info "
            + "FROM InfoTitle INNER JOIN InfoDetails ON InfoTitle.ID = InfoDetails.Title "
            + "WHERE (InfoTitle.TitleKey = 'VersionInfo' AND InfoDetails.DetailsKey = 'ColorProofVersion')", "Info"));
        }

        /// <summary>
        /// Same lookup for the DbVersion key; TestDbConnectionThread uses this call as its probe.
        /// </summary>
        public Version ReadDbVersion()
        {   return new Version(ReadDb(
            "SELECT InfoDetails.Info "
            + "FROM InfoTitle INNER JOIN InfoDetails ON InfoTitle.ID = InfoDetails.Title "
            + "WHERE (InfoTitle.TitleKey = 'VersionInfo' AND InfoDetails.DetailsKey = 'DbVersion')", "Info"));
        }

        /// <summary>
        /// Fills a DataSet with the query result and returns the named column of its only row; zero
        /// rows or several rows give null. A DBNull value in that column makes the string cast
        /// throw. The connection is closed in finally and then disposed by using, whichever way the
        /// method leaves.
        /// </summary>
        private String ReadDb(String cmdString, String column)
        {
            using (DbConnection conn = GetDbConnection())
            {
                if (conn == null)
                    return null;
                try
                {
                    using (DbCommand command = conn.CreateCommand())
                    {
                        command.CommandText = cmdString;
                        using (DbDataAdapter adapter = s_factory.Value.CreateDataAdapter())
                        {
                            adapter.SelectCommand = command;
                            DataSet dataset = new DataSet();
                            adapter.Fill(dataset);
                            if (dataset.Tables[0].Rows.Count != 1)
                                return null;

                            return (String)dataset.Tables[0].Rows[0][column];
                        }
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Always reports true; infoXml becomes null when there is not exactly one SystemMonitor
        /// row. The query filters only on DetailsKey, so a key stored under more than one title
        /// also yields null.
        /// </summary>
        public bool ReadSystemInfo(ref String infoXml)
        {
            infoXml = ReadDb("SELECT Info FROM InfoDetails WHERE InfoDetails.DetailsKey = 'SystemMonitor'", "Info");
            return true;
        }

        /// <summary>
        /// Tries Open up to three times in a row with no pause. Only DbException triggers another
        /// try, and the third one is rethrown; for example, two failed opens followed by a good one
        /// return an open connection. Finally disposes the connection whenever it is not open,
        /// including when some other exception escapes on the first try.
        /// </summary>
        private DbConnection GetDbConnection(ConnectionStringBase connString)
        {
            var conn = s_factory.Value.CreateConnection();
            conn.ConnectionString = (String)connString;
            try
            {
                const Int32 maxAttempts = 3;
                for (var i = 0; i < maxAttempts; i++)
                {
                    try
                    {
                        conn.Open();
                        break;
                    }
                    catch (DbException)
                    {
                        if (i == (maxAttempts - 1))
                            throw;
                    }
                }
            }
            finally
            {
                if (conn.State != ConnectionState.Open)
                    conn.Dispose();
            }

            return conn;
        }

        DbConnection GetDbConnection()
        {
            return GetDbConnection(_connString);
        }

        /// <summary>
        /// In asynchronous mode a background thread runs the probe and this returns true at once,
        /// before the probe finishes. Failures on that thread go to _lastThreadMainException
        /// instead of reaching the caller. In synchronous mode the probe runs here and its
        /// exceptions propagate.
        /// </summary>
        public bool TestDbConnection()
        {
            //To start a thread only in async mode
            if (_loadAsync)
            {
                var threadMain = new Thread(() =>
                {
                    try
                    {
                        TestDbConnectionThread();
                    }
                    catch (Exception ex)
                    {
                        _lastThreadMainException = ex;
                    }
                })
                {
                    Name = "DB Connect Loader Thread",
                    IsBackground = true
                };
                threadMain.Start();
            }
            else
                TestDbConnectionThread();
            return true;
        }

        /// <summary>
        /// Recursive retry: each failure wraps the exception in InvalidOperationException and calls
        /// itself again. With an unreachable database, calls one to three each fail after
        /// GetDbConnection's three opens, nine opens in all, and the fourth call rethrows the
        /// stored exception. A success on any call simply returns.
        /// </summary>
        void TestDbConnectionThread()
        {
            _accessCount++;
            if (_accessCount > _maxAccessCount)
            {
                if (_lastThreadMainException != null)
                    throw _lastThreadMainException;
                return;
            }
            try
            {
                // The read and the Version parse are the probe; a missing row or unparsable text
                // throws and counts as a failed attempt.
                string version = string.Empty;
                version = ReadDbVersion().ToString();
            }
            catch (Exception ex)
            {
                _lastThreadMainException = new InvalidOperationException(ex.Message, ex);
                TestDbConnectionThread();
            }
        }

        static public (bool ok, string dbPath, DbProviderOption provider) CheckDbStatus()
        {
            // Takes the text between 'Data Source=' (any case) and the next semicolon as the path,
            // so 'Data Source=data.db;Pooling=true' gives data.db. Without a match the path is
            // empty and ok is false.
            var path = Regex.Match((String)_connString, "Data Source=([^;]+)", RegexOptions.IgnoreCase).Groups[1].Value;
            return (ok: File.Exists(path), dbPath: path, provider: _connString.UsedDatabase);
        }

        /// <summary>
        /// Returns false for SQLite without touching infoXml, and a negative exchangeBorder becomes
        /// 500. Only a database larger than the border is backed up, emptied into a new database
        /// and copied. The copy replaces the original only if the old size exceeds the new size
        /// times ExchangeSizeFactor. For example, 800 shrinking to 300 with factor 2 gives 800 &gt;
        /// 600, so it verifies and renames; with factor 3, 800 &gt; 900 fails and the spare
        /// databases are removed. Each failed step writes infoXml with ErrorMsg, or a fixed text if
        /// that is empty, and returns false.
        /// </summary>
        public bool MakeDBCleanCopy(ref String infoXml, Form progress, double exchangeBorder)
        {
            if (_connString.UsedDatabase == DbProviderOption.SQLite)
                return false;

            DbServiceCopy dbCopy = new DbServiceCopy((String)_connString);

            double dOrgDBSize = dbCopy.FileSizeMB();
            if (exchangeBorder < 0)
                exchangeBorder = 500;
            if (dOrgDBSize > exchangeBorder)
            {
                if (progress != null)
                {
                    // The steps below run on this thread, so the form is repainted through
                    // explicit Refresh calls between them.
                    progress.Show();
                    Thread.Sleep(50);
                    progress.Refresh();
                    Thread.Sleep(50);
                }

                //backup
                if (!dbCopy.Backup())
                {
                    String errorText = "(Internal Message) DbService: Backup.";
                    if (!String.IsNullOrEmpty(dbCopy.ErrorMsg))
                        errorText = dbCopy.ErrorMsg;

                    // No backup name is reported because the backup itself is the step that
                    // failed.
                    infoXml = WriteXmlInfo(0, dOrgDBSize, String.Empty, false, errorText);

                    return false;
                }
                if (progress != null)
                    progress.Refresh();

                //new empty
                if (!dbCopy.MakeCompleteEmptyDB())
                {
                    String errorText = "(Internal Message) DbService: MakeCompleteEmptyDB.";
                    if (!String.IsNullOrEmpty(dbCopy.ErrorMsg))
                        errorText = dbCopy.ErrorMsg;

                    infoXml = WriteXmlInfo(0, dOrgDBSize, dbCopy.BackupDatabaseName, false, errorText);
                    return false;
                }
                if (progress != null)
                    progress.Refresh();

                //Copy
                if (!dbCopy.CopyToNewDB(progress, _connString.UsedDatabase))
                {
                    String errorText = "(Internal Message) DbService: Copy";
                    if (!String.IsNullOrEmpty(dbCopy.ErrorMsg))
                        errorText = dbCopy.ErrorMsg;

                    infoXml = WriteXmlInfo(0, dOrgDBSize, dbCopy.BackupDatabaseName, false, errorText);
                    return false;
                }
                if (progress != null)
                    progress.Refresh();

                //Check and rename
                double dNewDBSize = dbCopy.NewFileSizeMB();
                if (dOrgDBSize > dNewDBSize * dbCopy.ExchangeSizeFactor)
                {
                    if (!dbCopy.Verify(progress, _connString.UsedDatabase))
                    {
                        String errorText = "(Internal Message) DbService: Verify";
                        if (!String.IsNullOrEmpty(dbCopy.ErrorMsg))
                            errorText = dbCopy.ErrorMsg;

                        infoXml = WriteXmlInfo(0, dOrgDBSize, dbCopy.BackupDatabaseName, dbCopy.IsReplaced, errorText);
                        return false;
                    }
                    if (progress != null)
                        progress.Refresh();

                    if (!dbCopy.RenameDbs())
                    {
                        String errorText = "(Internal Message) DbService: ReplaceDb";
                        if (!String.IsNullOrEmpty(dbCopy.ErrorMsg))
                            errorText = dbCopy.ErrorMsg;

                        infoXml = WriteXmlInfo(dNewDBSize, dOrgDBSize, dbCopy.BackupDatabaseName, dbCopy.IsReplaced, errorText);
                        return false;
                    }
                }
                else //remove not needed backup Databases
                    dbCopy.RemoveDbsWhenNotExchanged();

                if (progress != null)
                    progress.Refresh();
                // On success the new size is reported even when the copy was not exchanged;
                // DBReplaced comes from IsReplaced.
                infoXml = WriteXmlInfo(dNewDBSize, dOrgDBSize, dbCopy.BackupDatabaseName, dbCopy.IsReplaced, String.Empty);
            }
            else
                infoXml = WriteXmlInfo(0, dOrgDBSize, String.Empty, false, String.Empty);

            return true;
        }

        /// <summary>
        /// Serialises one DbService element to a string. The writer must be disposed before
        /// builder.ToString, because disposal flushes buffered output into the builder. Sizes go
        /// through XmlConvert and are culture-independent (512.5 stays '512.5'), while the
        /// timestamp uses DateTime.ToString and follows the current culture.
        /// </summary>
        private String WriteXmlInfo(double newDbSize, double orgDbSize, String backupName, bool replaced, String errorMsg)
        {
            var builder = new System.Text.StringBuilder();
            using (var xmlTextWriter = System.Xml.XmlWriter.Create(builder))
            {
                xmlTextWriter.WriteStartElement("DbService");
                xmlTextWriter.WriteElementString("TimeStampUTC", DateTime.UtcNow.ToString());
                xmlTextWriter.WriteElementString("NewDatabaseSize", System.Xml.XmlConvert.ToString(newDbSize));
                xmlTextWriter.WriteElementString("BackupName", backupName);
                xmlTextWriter.WriteElementString("OrgDatabaseSize", System.Xml.XmlConvert.ToString(orgDbSize));
                xmlTextWriter.WriteElementString("DBReplaced", replaced.ToString());
                xmlTextWriter.WriteElementString("ErrorMessage", errorMsg);
                xmlTextWriter.WriteEndElement();
            }
            return builder.ToString();
        }

        /// <summary>
        /// Both paths update the ServiceDbInfo row first and insert it only when the update reports
        /// no affected row.
        /// </summary>
        public void WriteServiceDbInfo(string resXml)
        {
            if (s_adaption.Value.UseLegacySql)
                WriteServiceDbInfoLegacy(resXml);
            else
                WriteServiceDbInfoModern(resXml);
        }

        /// <summary>
        /// Builds literal SQL. Single quotes in the XML are doubled, so it's becomes it''s, and
        /// null is written as an empty string. The insert uses the same fixed ID and Title GUIDs as
        /// the parameterised path.
        /// </summary>
        private void WriteServiceDbInfoLegacy(string resXml)
        {
            var escapedXml = (resXml ?? string.Empty).Replace("'", "''");
            var sql = "INSERT INTO[InfoDetails] ([ID], [Title], [DetailsKey], [Info]) VALUES ('f685e66d-952f-4523-a7e5-6795ce870d7d', '0bdfdbfd-8ab0-45da-a304-ed3cd5adff1b', 'ServiceDbInfo', '" + escapedXml + "')";
            var sql2 = "UPDATE[InfoDetails] SET[Info] = '" + escapedXml + "' WHERE[DetailsKey] = 'ServiceDbInfo'";

            //Always try to update first
            if (!WriteDb(sql2))
                WriteDb(sql);
        }

        /// <summary>
        /// Passes the XML as an NText parameter instead of embedding it in the SQL text. The insert
        /// gets freshly created parameters instead of reusing those already added to the update
        /// command.
        /// </summary>
        private void WriteServiceDbInfoModern(string resXml)
        {
            var id = new Guid("f685e66d-952f-4523-a7e5-6795ce870d7d");
            var title = new Guid("0bdfdbfd-8ab0-45da-a304-ed3cd5adff1b");
            var key = "ServiceDbInfo";

            const string paraUpdateCmd =
@"
UPDATE [InfoDetails] SET [Info] = @resXml
WHERE [DetailsKey] = @detailsKey";

            const string paraInsertCmd =
@"
INSERT INTO [InfoDetails] ([ID], [Title], [DetailsKey], [Info])
VALUES (@id, @title, @detailsKey, @resXml)";

            // Always try to update first
            var paraForUpdate = new[]
            {
                s_adaption.Value.CreateParameter("detailsKey", SqlDbType.NVarChar, key),
                s_adaption.Value.CreateParameter("resXml", SqlDbType.NText, resXml)
            };

            if (!WriteDb(paraUpdateCmd, paraForUpdate))
            {
                var paraForInsert = new[]
                {
                    s_adaption.Value.CreateParameter("id", id),
                    s_adaption.Value.CreateParameter("title", title),
                    s_adaption.Value.CreateParameter("detailsKey", SqlDbType.NVarChar, key),
                    s_adaption.Value.CreateParameter("resXml", SqlDbType.NText, resXml)
                };
                WriteDb(paraInsertCmd, paraForInsert);
            }
        }

        /// <summary>
        /// Returns true only when at least one row was affected. Any exception is swallowed into
        /// false, including GetDbConnection failing after its three opens. In the
        /// update-then-insert callers, an update that failed with an error therefore also leads to
        /// an insert attempt.
        /// </summary>
        private bool WriteDb(string cmdString, DbParameter[] parameter = null)
        {
            try
            {
                var numRowAffected = 0;
                using (var conn = GetDbConnection())
                {
                    if (conn == null)
                        return false;
                    try
                    {
                        using (var command = conn.CreateCommand())
                        {
                            command.CommandText = cmdString;
                            if (parameter != null)
                                command.Parameters.AddRange(parameter);

                            numRowAffected = command.ExecuteNonQuery();
                        }
                    }
                    finally
                    {
                        conn.Close();
                    }
                    return numRowAffected > 0;
                }
            }
            catch
            {
                return false;
            }
        }
        
    }
}
