/*
 * Implements the SQLite flavour of the setup engine accessor, where each database is a single file
 * in the app-data directory whose path comes from CreateDatabaseFilePath. The GetConnection
 * overloads read the app-data directory and database name from script variables, build a
 * connection string and hand back an unopened connection. Every method that runs SQL opens its own
 * connection and closes it when done, so the Open and Close overrides have nothing to do.
 * ExecuteNonQuery splits GO-separated scripts into batches, while queries go through the protected
 * ExecuteWithResults, which fills a DataSet through a data adapter. ShowDatabases walks the
 * database files and reports row counts, and the create, backup, restore and remove methods handle
 * the database file together with its -wal and -shm side files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using DBBraraNex5_0_0.DbAdaption;
using DBValueCompare;
using DbSetup.ScriptEngine.RepairSriptWriters;

namespace DbSetup.ScriptEngine
{
    internal partial class SQLiteDbEngineAccessor : EngineAccessorBase, IHibernateConfiguration
    {
        /// <summary>
        /// A DbException subtype, so handlers that catch DbException also receive it; the four
        /// constructors follow the standard exception pattern, and the protected one serves
        /// serialization.
        /// </summary>
        public class SQLiteCheckpointException : DbException
        {
            public SQLiteCheckpointException() { }
            public SQLiteCheckpointException(string message) : base(message) { }
            public SQLiteCheckpointException(string message, Exception innerException) : base(message, innerException) { }
            protected SQLiteCheckpointException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        }

        /// <summary>
        /// Created once in the constructor for the SQLite provider; GetConnection and the protected
        /// ExecuteWithResults build connections and data adapters from it.
        /// </summary>
        private readonly DbProviderFactory _providerFactory;
        private readonly IDbAdaption _dbAdaption;
        private readonly Func<string, IDbMaintenance> _maintenanceFactory;
        /// <summary>
        /// All three provider services are fetched for the SQLite option up front, so the readonly
        /// fields are set before any other member runs.
        /// </summary>
        internal SQLiteDbEngineAccessor()
        {
            _providerFactory = DBProvider.GetProviderFactory(DbProviderOption.SQLite);
            _dbAdaption = DBProvider.GetAdaption(DbProviderOption.SQLite, false);
            _maintenanceFactory = DBProvider.GetMaintenanceFactory(DbProviderOption.SQLite);
        }

        /// <summary>
        /// Extensions are stored without a leading dot; ShowDatabases prefixes "*." to build its
        /// search pattern, and Path.ChangeExtension adds the dot itself.
        /// </summary>
        public override string BackupFileExtension => VariableConstants.DBBACKUPEXTENSIONSQLITE;
        public override string DBFileExtension => VariableConstants.DBEXTENSIONSQLITE;

        /// <summary>
        /// Account name and password are not read; the result is the GetDataSource text with a busy
        /// timeout appended, e.g. "Data Source=&lt;path&gt;;BusyTimeout=600;", which sets how long
        /// SQLite waits on a locked database before reporting it busy.
        /// </summary>
        public override string GetConnectionString(string appDataDirectory, string dbName, string accountName, string password)
        {
            return $"{GetDataSource(appDataDirectory, dbName)}BusyTimeout=600;";
        }
        /// <summary>
        /// Convenience overload used by GetConnection and the Hibernate connection string; it
        /// passes null credentials, which the four-argument overload does not read.
        /// </summary>
        public string GetConnectionString(string appDataDirectory, string dbName)
        {
            return GetConnectionString(appDataDirectory, dbName, null, null);
        }
        /// <summary>
        /// The trailing semicolon lets GetConnectionString append further keys directly, and the
        /// path comes from CreateDatabaseFilePath, so it matches the path that the file-existence
        /// checks in this class test.
        /// </summary>
        public override string GetDataSource(string appDataDirectory, string dbName)
        {
            var dbFilePath = CreateDatabaseFilePath(appDataDirectory, dbName);

            dbFilePath = $"Data Source={dbFilePath};";

            return dbFilePath;
        }
        /// <summary>
        /// No long-lived connection exists, so this always reports Open; each query method opens
        /// and closes its own connection.
        /// </summary>
        public override ConnectionState GetConnectionState(Script script)
        {
            return ConnectionState.Open;
        }

        public override void Open(Script script)
        {
        }
        public override void Close(Script script)
        {
        }
        /// <summary>
        /// Always false for this engine, whatever the status, name or try count.
        /// </summary>
        public override bool HaveConnection(Script theScript, SetupStatus status, string dbName, int tryCount)
        {
            return false;
        }
        public override IDbAdaption Adaption => _dbAdaption;

        public override int ExecuteNonQuery(Script script, string sqlCommand, IEnumerable<DbParameter> parameters = null)
        {
            // Starts at -1 so the method returns -1 when no command runs, e.g. a script made only
            // of GO lines or change-tracking batches; batch counts are added to it and corrected
            // at the end.
            int results = -1;
            using (var connection = GetConnection(script))
            {
                if (connection == null)
                    throw new InvalidOperationException("Database connection could not be created.");
                try
                {
                    // Opened once here; every batch of the script runs on this same connection,
                    // and the finally block closes it even when a batch throws.
                    connection.Open();

                    //here could be multiple commands seperated by lines contains GO and starting lines with --
                    if (sqlCommand.IndexOf("GO", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // Only an existing "GO" substring, in any case, sends the script down the
                        // batch path; a script without it runs as one command. Identifiers like "GOAL" also
                        // trigger batching, which is harmless when no line is exactly GO.
                        StringBuilder current = new StringBuilder(10000);
                        // Reads the script line by line and collects lines into current until a
                        // line that is exactly GO after trimming closes the batch.
                        using (var reader = new StringReader(sqlCommand))
                        {
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                // Trimming lets an indented GO count as a separator; the trimmed
                                // text is also what gets appended, so leading whitespace inside
                                // SQL lines is dropped.
                                line = line.Trim();
                                if (line.Equals("GO", StringComparison.OrdinalIgnoreCase))
                                {
                                    var commText = current.ToString();
                                    // Blank batches are skipped, as are batches whose text begins
                                    // with enablechangetracking or disablechangetracking in any
                                    // case, matching the empty DisableChangeTracking override.
                                    if (!string.IsNullOrEmpty(commText.Trim()) && !commText.ToLower().StartsWith("enablechangetracking") && !commText.ToLower().StartsWith("disablechangetracking"))
                                    {
                                        using (var command = connection.CreateCommand())
                                        {
                                            command.CommandText = commText;

                                            if (parameters != null)
                                                foreach (var parameter in parameters)
                                                    command.Parameters.Add(parameter);

                                            results += command.ExecuteNonQuery();
                                        }
                                    }
                                    // Cleared whether or not the batch ran, so a skipped batch
                                    // never leaks into the next one.
                                    current.Clear();
                                }
                                else
                                {
                                    // Each line keeps a line break so that a -- comment ends where
                                    // it did in the script and cannot swallow the statement on the
                                    // next line.
                                    current.Append(line);
                                    current.Append(Environment.NewLine);
                                }
                            }
                        }
                        // Text after the last GO, or a whole script where GO appeared only inside
                        // another word, runs here under the same skip rules.
                        var restText = current.ToString();
                        if (!string.IsNullOrEmpty(restText.Trim()) && !restText.ToLower().StartsWith("enablechangetracking") && !restText.ToLower().StartsWith("disablechangetracking"))
                        {
                            using (var command = connection.CreateCommand())
                            {
                                command.CommandText = restText;

                                if (parameters != null)
                                    foreach (var parameter in parameters)
                                        command.Parameters.Add(parameter);

                                results += command.ExecuteNonQuery();
                            }
                        }
                        // Removes the starting -1 once the sum is non-negative; e.g. batches
                        // affecting 3 and 2 rows give -1 + 3 + 2 = 4, then 5.
                        if (results >= 0)
                            results++;
                    }
                    else
                    {
                        using (var command = connection.CreateCommand())
                        {
                            command.CommandText = sqlCommand;

                            if (parameters != null)
                                foreach (var parameter in parameters)
                                    command.Parameters.Add(parameter);

                            // Without GO the whole text goes to SQLite as one command, and its
                            // affected-row count is returned unchanged.
                            results = command.ExecuteNonQuery();
                        }
                    }
                }
                finally
                {
                    connection.Close();
                }
            }

            return results;
        }
        public override DataSet ExecuteWithResults(Script theScript, string sqlCommand, IEnumerable<DbParameter> parameters = null)
        {
            var results = new DataSet();
            using (var connection = GetConnection(theScript))
            {
                if (connection == null)
                    throw new InvalidOperationException("Database connection could not be created.");
                try
                {
                    connection.Open();
                    // The cast to object selects the protected overload, which expects the
                    // connection opened just above.
                    results = ExecuteWithResults((object)connection, sqlCommand, parameters);
                }
                finally
                {
                    connection.Close();
                }
            }
            return results;
        }

        /// <summary>
        /// Ignores the account name and always answers with the application's startup directory
        /// from Windows Forms.
        /// </summary>
        public override string GetDatabaseDataPath(string accountName)
        {
            return Application.StartupPath;
        }

        public override bool DetermineDbVersion(Script theScript, SetupStatus status)
        {
            theScript.VariableManager.SetOnlyGlobalVariable(VariableConstants.DBVERSION_VAR);
            theScript.VariableManager.SetOnlyGlobalVariable(VariableConstants.DBVERSIONBEFOREUPDATE_VAR);

            // A missing file is handled before any connection exists, because opening a SQLite
            // connection to a missing path creates an empty file; both version variables are
            // stored empty and the method reports success.
            if (!File.Exists(
                CreateDatabaseFilePath(
                    theScript.VariableManager.GetVariableValue(VariableConstants.APPDATA_DIR_VAR),
                    theScript.VariableManager.GetVariableValue(VariableConstants.DBNAME_VAR))))
            {
                theScript.SetupSettings.VariableManager.StoreVariableValue(VariableConstants.DBVERSION_VAR, string.Empty);
                theScript.SetupSettings.VariableManager.StoreVariableValue(VariableConstants.DBVERSIONBEFOREUPDATE_VAR, string.Empty);

                return true;
            }

            using (var connection = GetConnection(theScript))
            {
                try
                {
                    connection.Open();

                    // Delegates to the overload that takes the open connection and returns its
                    // result.
                    return DetermineDbVersion((object)connection, theScript, status);
                }
                catch (Exception)
                {
                    // Any failure while opening or reading leaves both version variables empty and
                    // still returns true, the same outcome as a missing file.
                    theScript.SetupSettings.VariableManager.StoreVariableValue(VariableConstants.DBVERSION_VAR, string.Empty);
                    theScript.SetupSettings.VariableManager.StoreVariableValue(VariableConstants.DBVERSIONBEFOREUPDATE_VAR, string.Empty);

                    return true;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        public override string SelectDatabaseVersion(Script theScript, string database)
        {
            // The outer catch also turns a failed connection creation or an error while reading
            // variables into an empty string, so this method does not throw.
            try
            {
                theScript.VariableManager.SetOnlyGlobalVariable(VariableConstants.DBVERSION_VAR);

                // An empty string is returned for a missing file before any connection is made,
                // since opening would create the file.
                if (!File.Exists(
                    CreateDatabaseFilePath(
                        theScript.VariableManager.GetVariableValue(VariableConstants.APPDATA_DIR_VAR),
                        database)))
                    return string.Empty;

                // Uses the database argument rather than the DBNAME variable, so any database in
                // the app-data directory can be queried.
                using (var connection = GetConnection(theScript, database))
                {
                    if (connection == null)
                        throw new InvalidOperationException("Database connection could not be created.");
                    try
                    {
                        connection.Open();

                        return SelectDatabaseVersion((object)connection);
                    }
                    catch (Exception)
                    {
                        return string.Empty;
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public override ISqlScriptWriter GetRepairSqlScriptWriter(string filePath)
        {
            // A new writer is created for the given path on each call.
            return new SQLiteScriptWriter(filePath);
        }

        public override bool ShowDatabases(Script theScript, SetupStatus status)
        {
            // Each query is paired with its parameter set in an anonymous object; queries without
            // parameters pass null, which ExecuteWithResults treats as no parameters.
            var printerentries = new
            {
                PrinterQuery = @"SELECT p.Name, pt.Name as PrinterType, COUNT(p.Name) as JobCount FROM Printer p JOIN PrinterType pt ON p.Type = pt.ID JOIN Job j ON p.ID = j.Printer GROUP BY p.Name, pt.Name",
                PrinterQueryParameters = (IEnumerable<DbParameter>)null
            };

            // The three Creator counts share this shape: one @GUID parameter from the Adaption,
            // built once per call and used for every database file.
            var stardarddetailentries = new
            {
                StandardsQuery = @"SELECT COUNT(*) as Anz FROM StandardDetails WHERE Creator = @GUID",
                StandardsQueryParameters = new DbParameter[]
                {
                    this.Adaption.CreateParameter("GUID", Guid.Empty)
                }
            };

            var spotdetailentries = new
            {
                SpotsQuery = @"SELECT COUNT(*) as Anz FROM SpotColorDetails WHERE Creator = @GUID",
                SpotsQueryParameters = new DbParameter[]
                {
                    this.Adaption.CreateParameter("GUID", Guid.Empty)
                }
            };

            var calibrationentries = new
            {
                CalibrationQuery = @"SELECT COUNT(*) as Anz FROM PrinterCaliContainer WHERE Creator = @GUID",
                CalibrationQueryParameters = new DbParameter[]
                {
                    this.Adaption.CreateParameter("GUID", Guid.Empty)
                }
            };

            // LENGTH(SUBSTR(ImageDefXml,0,4)) > 0 holds only when ImageDefXml is neither NULL nor
            // empty, since LENGTH of NULL is NULL and the comparison then fails.
            var frameentries = new
            {
                ImageFramesQuery = @"SELECT COUNT(ID) as Anz FROM Frame WHERE LENGTH(SUBSTR(ImageDefXml,0,4)) > 0",
                ImageFramesQueryParameters = (IEnumerable<DbParameter>)null
            };

            // ManualJobsQuery and JobsWithFramesQuery split jobs that have such frames by whether
            // the frame's WorkflowID is NULL or set; a job with both kinds counts in both.
            var jobentries = new
            {
                ManualJobsQuery = @"SELECT COUNT(*) as Anz FROM Job WHERE ID in (SELECT JobID FROM Frame WHERE WorkflowID is NULL AND LENGTH(SUBSTR(ImageDefXml,0,4)) > 0 GROUP BY JobID)",
                ManualJobsQueryParameters = (IEnumerable<DbParameter>)null,

                JobsQuery = @"SELECT COUNT(*) as Anz FROM [Job]",
                JobsQueryParameters = (IEnumerable<DbParameter>)null,

                WorkflowsQuery = @"SELECT COUNT(*) as Anz FROM [Workflow]",
                WorkflowsQueryParameters = (IEnumerable<DbParameter>)null,

                FilesQuery = @"SELECT COUNT(*) as Anz FROM [File]",
                FilesQueryParameters = (IEnumerable<DbParameter>)null,

                HotfoldersQuery = @"SELECT COUNT(*) as Anz FROM [Hotfolder]",
                HotfoldersQueryParameters = (IEnumerable<DbParameter>)null,

                JobsWithFramesQuery = @"SELECT COUNT(*) as Anz FROM [Job] WHERE ID IN (SELECT JobID FROM [Frame] WHERE WorkflowID is not NULL AND LENGTH(SUBSTR(ImageDefXml,0,4)) > 0 GROUP BY JobID)",
                JobsWithFramesQueryParameters = (IEnumerable<DbParameter>)null
            };

            // Two line breaks separate the report from the previous status text before the first
            // database.
            status.ExtendLastInfo(Environment.NewLine);
            status.ExtendLastInfo(Environment.NewLine);

            // Lists every file with the engine's extension in the app-data directory except the
            // one named superatm; the name comparison is case-sensitive.
            foreach (var dbFile in Directory.GetFiles(theScript.VariableManager.GetVariableValue(VariableConstants.APPDATA_DIR_VAR), $"*.{this.DBFileExtension}").Where(f => Path.GetFileNameWithoutExtension(f) != "superatm"))
            {
                // DBNAME_VAR is overwritten with each database name and stays set to the last
                // file after the loop. GetConnection then combines it with the app-data directory.
                theScript.VariableManager.StoreVariableValue(VariableConstants.DBNAME_VAR, Path.GetFileNameWithoutExtension(dbFile));
                // The full file path heads each database's block of the report.
                status.ExtendLastInfo(dbFile);
                status.ExtendLastInfo(Environment.NewLine);

                // Its return value is ignored; it is called for what it writes into the version
                // variables for the current file.
                DetermineDbVersion(theScript, status);

                //Files

                var filesCount_result = ExecuteWithResults(theScript, jobentries.FilesQuery, jobentries.FilesQueryParameters);
                // Each count starts as "0" and is overwritten only when the result has a first
                // table with a row, whose Anz column is read.
                string filesCount = 0.ToString();

                if (filesCount_result != null && filesCount_result.Tables.Count > 0 && filesCount_result.Tables[0].Rows.Count > 0)
                {
                    filesCount = filesCount_result.Tables[0].Rows[0]["Anz"].ToString();
                }
                status.ExtendLastInfo(Environment.NewLine);
                status.ExtendLastInfo($"{filesCount} Files");

                //Jobs

                var jobsCount_result = ExecuteWithResults(theScript, jobentries.JobsQuery, jobentries.JobsQueryParameters);
                // Jobs, frames and manual jobs are queried first and read afterwards; all three
                // feed one report line, e.g. "12 ImageFrames in 40 Jobs, 3 Manual Jobs".
                string jobsCount = 0.ToString();

                //ImageFrames

                var framesCount_result = ExecuteWithResults(theScript, frameentries.ImageFramesQuery, frameentries.ImageFramesQueryParameters);
                string framesCount = 0.ToString();

                //Some jobs contain framedefs that becomes migrated into workflows
                var manualJobsCount_result = ExecuteWithResults(theScript, jobentries.ManualJobsQuery, jobentries.ManualJobsQueryParameters);
                string manualJobCount = 0.ToString();

                if (manualJobsCount_result != null && manualJobsCount_result.Tables.Count > 0 && manualJobsCount_result.Tables[0].Rows.Count > 0)
                {
                    manualJobCount = manualJobsCount_result.Tables[0].Rows[0]["Anz"].ToString();
                }

                if (jobsCount_result != null && jobsCount_result.Tables.Count > 0 && jobsCount_result.Tables[0].Rows.Count > 0)
                {
                    jobsCount = jobsCount_result.Tables[0].Rows[0]["Anz"].ToString();
                }

                if (framesCount_result != null && framesCount_result.Tables.Count > 0 && framesCount_result.Tables[0].Rows.Count > 0)
                {
                    framesCount = framesCount_result.Tables[0].Rows[0]["Anz"].ToString();
                }

                status.ExtendLastInfo(Environment.NewLine);
                status.ExtendLastInfo($"{framesCount} ImageFrames in {jobsCount} Jobs, {manualJobCount} Manual Jobs");

                //Printer

                var printerQueryResults = this.ExecuteWithResults(theScript, printerentries.PrinterQuery, printerentries.PrinterQueryParameters);

                // One line per printer with its type and job count; the inner join with Job leaves
                // printers without jobs out, and a printer with 3 jobs reads e.g. Printer "P1" is
                // a T with 3 Jobs.
                if (printerQueryResults != null && printerQueryResults.Tables.Count > 0 && printerQueryResults.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in printerQueryResults.Tables[0].Rows)
                    {
                        status.ExtendLastInfo(Environment.NewLine);
                        status.ExtendLastInfo($"Printer \"{row["Name"]}\" is a {row["PrinterType"]} with {row["JobCount"]} Jobs");
                    }
                }

                //CustomType Entries

                var standardsQueryResults = this.ExecuteWithResults(theScript, stardarddetailentries.StandardsQuery, stardarddetailentries.StandardsQueryParameters);

                // Each custom count line is written only when a row comes back; COUNT(*) always
                // yields one row, so a zero count is still reported.
                if (standardsQueryResults != null && standardsQueryResults.Tables.Count > 0 && standardsQueryResults.Tables[0].Rows.Count > 0)
                {
                    status.ExtendLastInfo(Environment.NewLine);
                    status.ExtendLastInfo($"Custom StandardDetails: {standardsQueryResults.Tables[0].Rows[0]["Anz"]}");
                }

                var spotsQueryResults = this.ExecuteWithResults(theScript, spotdetailentries.SpotsQuery, spotdetailentries.SpotsQueryParameters);

                if (spotsQueryResults != null && spotsQueryResults.Tables.Count > 0 && spotsQueryResults.Tables[0].Rows.Count > 0)
                {
                    status.ExtendLastInfo(Environment.NewLine);
                    status.ExtendLastInfo($"Custom SpotColorDetails: {spotsQueryResults.Tables[0].Rows[0]["Anz"]}");
                }

                var calibrationsQueryResults = this.ExecuteWithResults(theScript, calibrationentries.CalibrationQuery, calibrationentries.CalibrationQueryParameters);

                if (calibrationsQueryResults != null && calibrationsQueryResults.Tables.Count > 0 && calibrationsQueryResults.Tables[0].Rows.Count > 0)
                {
                    status.ExtendLastInfo(Environment.NewLine);
                    status.ExtendLastInfo($"Custom CalibrationSetDetails: {calibrationsQueryResults.Tables[0].Rows[0]["Anz"]}");
                }

                //Workflows
                var workflowCount_result = ExecuteWithResults(theScript, jobentries.WorkflowsQuery, jobentries.WorkflowsQueryParameters);
                // The last line combines workflow, hotfolder and workflow-linked job counts, and
                // two line breaks then close this database's block.
                string workflowCount = 0.ToString();

                var hotfolderCount_result = ExecuteWithResults(theScript, jobentries.HotfoldersQuery, jobentries.HotfoldersQueryParameters);
                string hotfolderCount = 0.ToString();

                var jobWithFrameCount_result = ExecuteWithResults(theScript, jobentries.JobsWithFramesQuery, jobentries.JobsWithFramesQueryParameters);
                string jobWithFrameCount = 0.ToString();

                if (workflowCount_result != null && workflowCount_result.Tables.Count > 0 && workflowCount_result.Tables[0].Rows.Count > 0)
                {
                    workflowCount = workflowCount_result.Tables[0].Rows[0]["Anz"].ToString();
                }

                if (hotfolderCount_result != null && hotfolderCount_result.Tables.Count > 0 && hotfolderCount_result.Tables[0].Rows.Count > 0)
                {
                    hotfolderCount = hotfolderCount_result.Tables[0].Rows[0]["Anz"].ToString();
                }

                if (jobWithFrameCount_result != null && jobWithFrameCount_result.Tables.Count > 0 && jobWithFrameCount_result.Tables[0].Rows.Count > 0)
                {
                    jobWithFrameCount = jobWithFrameCount_result.Tables[0].Rows[0]["Anz"].ToString();
                }

                status.ExtendLastInfo(Environment.NewLine);
                status.ExtendLastInfo($"{workflowCount} Workflows in {hotfolderCount} Hotfolders with {jobWithFrameCount} Jobs");

                status.ExtendLastInfo(Environment.NewLine);
                status.ExtendLastInfo(Environment.NewLine);
            }

            // Returns true once all files are reported; query errors leave as exceptions, because
            // ExecuteWithResults does not catch them.
            return true;
        }
        public override bool CreateDatabase(string appDataDirectory, string dbName, string accountName)
        {
            try
            {
                // An existing database file is not overwritten but moved aside first.
                var dbFilePath = PathHelper.ChangeExtension(Path.Combine(appDataDirectory, dbName), DBFileExtension);
                if (File.Exists(dbFilePath))
                {
                    var dbDir = Path.GetDirectoryName(dbFilePath);
                    var dbFileOnlyName = Path.GetFileNameWithoutExtension(dbFilePath);
                    // Example: C:\Data\x.db becomes C:\Data\x_backupBeforeSQLiteCreation.dbl, with
                    // Path.ChangeExtension adding the dot.
                    var dbBackupFilePath = Path.ChangeExtension(Path.Combine(dbDir, dbFileOnlyName + "_backupBeforeSQLiteCreation"), BackupFileExtension);
                    // An earlier backup with the same name is deleted first because File.Move does
                    // not replace an existing destination file.
                    if (File.Exists(dbBackupFilePath))
                        File.Delete(dbBackupFilePath);
                    File.Move(dbFilePath, dbBackupFilePath);
                }

                // Opening a connection to a path with no file makes SQLite create an empty
                // database there, which is the whole creation step.
                using (DbConnection connection = GetConnection(appDataDirectory, dbName))
                {
                    if (connection == null)
                        return false;

                    connection.Open();
                    connection.Close();
                    return true;
                }
            }
            catch (Exception)
            {
                // Any exception, from moving the old file or from opening, yields false.
                return false;
            }
        }

        public override bool PerformBackup(Script theScript, SetupStatus status)
        {
            try
            {
                // DoCheckpoint must succeed before the base backup runs; if it throws, the error
                // goes to the status and no backup is made.
                DoCheckpoint(theScript, status);
            }
            catch (Exception e)
            {
                status.AddInfo("Backup failed!");
                status.AddInfo(e);
                return false;
            }
            return base.PerformBackup(theScript, status);
        }
        public override bool PerformRestore(Script script, SetupStatus status, string databaseDir, string databaseName, string backupFile)
        {
            var dbFilePath = this.CreateDatabaseFilePath(script.VariableManager.GetVariableValue(VariableConstants.APPDATA_DIR_VAR), databaseName);
            // The backup path is forced to the SQLite backup extension before copying.
            backupFile = PathHelper.ChangeExtension(backupFile, this.BackupFileExtension);

            // The database and its -wal and -shm side files are deleted before the copy, so SQLite
            // cannot pair the restored file with a log left from the old one; Path.ChangeExtension
            // turns x.db into x.db-wal and x.db-shm.
            DeleteFile(dbFilePath);
            DeleteFile(Path.ChangeExtension(dbFilePath, ".db-wal"));
            DeleteFile(Path.ChangeExtension(dbFilePath, ".db-shm"));

            // Overwrite is allowed; a missing backup file or a locked target throws out of this
            // method instead of returning false.
            File.Copy(backupFile, dbFilePath, true);
            return true;
        }

        public override bool RemoveDatabase(Script theScript, SetupStatus status)
        {
            var dbFilePath = this.CreateDatabaseFilePath(theScript.VariableManager.GetVariableValue(VariableConstants.APPDATA_DIR_VAR),
                theScript.VariableManager.GetVariableValue(VariableConstants.DBNAME_VAR));


            // Same three files as in PerformRestore; absent files are skipped, so removing a
            // database twice still returns true.
            DeleteFile(dbFilePath);
            DeleteFile(Path.ChangeExtension(dbFilePath, ".db-wal"));
            DeleteFile(Path.ChangeExtension(dbFilePath, ".db-shm"));
            return true;
        }

        private void DeleteFile(string path)
        {
            // Null or missing paths are ignored; a file that exists but is locked still throws
            // from File.Delete.
            if (path != null && File.Exists(path))
                File.Delete(path);
        }

        /// <summary>
        /// No-op for this engine; ExecuteNonQuery likewise drops batches that start with
        /// enablechangetracking or disablechangetracking.
        /// </summary>
        public override void DisableChangeTracking(Script script, string tableName)
        {
        }

        /// <summary>
        /// Expects an already open DbConnection passed as object, which the callers in this class
        /// open first; Fill puts each result set into its own table, so a single SELECT lands in
        /// Tables[0], the table ShowDatabases reads.
        /// </summary>
        protected override DataSet ExecuteWithResults(object connection, string select, IEnumerable<DbParameter> parameters = null)
        {
            var results = new DataSet();
            using (var adapter = _providerFactory.CreateDataAdapter())
            using (var command = (connection as DbConnection).CreateCommand())
            {
                if (adapter == null)
                    throw new InvalidOperationException("Database adapter could not be created.");

                command.CommandText = select;

                if (parameters != null)
                    foreach (var parameter in parameters)
                        command.Parameters.Add(parameter);

                adapter.SelectCommand = command;
                adapter.Fill(results);
            }
            return results;
        }

        public string GetHibernateConnectionString(string appDataDirectory, string dbName, string accountName, string password)
        {
            // Credentials are dropped, so NHibernate gets the same string as GetConnectionString:
            // data source plus busy timeout.
            return GetConnectionString(appDataDirectory, dbName);
        }

        public string GetHibernateDialectString()
        {
            // Names of the NHibernate SQLite dialect and driver classes, returned as plain strings
            // for the NHibernate configuration.
            return "NHibernate.Dialect.SQLiteDialect";
        }

        public string GetHibernateDriverString()
        {
            return "NHibernate.Driver.SQLite20Driver";
        }

        /// <summary>
        /// Returns a configured but unopened connection; the caller owns it and must open and
        /// dispose it, as every caller here does with using.
        /// </summary>
        private DbConnection GetConnection(string appDataDirectory, string dbName)
        {
            var connectionString = GetConnectionString(appDataDirectory, dbName);

            var connection = _providerFactory.CreateConnection();
            connection.ConnectionString = connectionString;

            return connection;
        }
        /// <summary>
        /// Reads both the directory and the database name from script variables, so ShowDatabases
        /// can retarget it by rewriting DBNAME_VAR.
        /// </summary>
        private DbConnection GetConnection(Script script)
        {
            return GetConnection(script.VariableManager.GetVariableValue(VariableConstants.APPDATA_DIR_VAR), script.VariableManager.GetVariableValue(VariableConstants.DBNAME_VAR));
        }
        /// <summary>
        /// Same directory variable, but with the database name given explicitly.
        /// </summary>
        private DbConnection GetConnection(Script script, string dbName)
        {
            return GetConnection(script.VariableManager.GetVariableValue(VariableConstants.APPDATA_DIR_VAR), dbName);
        }
    }
}
