/*
 * Implements the engine accessor for SQL Server Compact database files, which setup scripts use to
 * build connection strings, run SQL, read database versions, create databases and switch change
 * tracking on or off. Each operation opens its own SqlCeConnection and closes it in a finally
 * block, so no connection outlives a call and Open, Close and GetConnectionState have nothing to
 * do. Script-based calls choose the file from the AppDataDir and GMGDBName script variables, and
 * look up the password by the script's account name in a map that InitConnection fills.
 * InitConnection must therefore run first for a password-protected file, because an unknown
 * account connects with no password. The class also supplies NHibernate and Entity Framework
 * connection settings, and the file ends with a small event args type that carries one message.
 */
using DBBraraNex5_0_0.DbAdaption;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.EntityClient;
using System.Data.SqlServerCe;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System;
using Application = System.Windows.Forms.Application;
using DBConverter.Classes;
using DbSetup.ScriptEngine.RepairSriptWriters;
using DBValueCompare;
using DbSetup.Properties;

namespace DbSetup.ScriptEngine
{
    /// <summary>
    /// EngineAccessor for SqlCompact
    /// </summary>
    internal class SqlCompactDbEngineAccessor : EngineAccessorBase, IHibernateConfiguration, IEFConfiguration
    {
        private readonly DbProviderFactory _providerFactory;
        private readonly IDbAdaption _dbAdaption;
        private readonly Func<string, IDbMaintenance> _maintenanceFactory;

        /// <summary>
        /// Maps an account name to its password; InitConnection writes it and
        /// GetConnectionFromAccount reads it. Keys are compared with the dictionary's default
        /// case-sensitive comparer, and a missing key yields a null password, so no Password clause
        /// is written.
        /// </summary>
        private readonly Dictionary<string, string> _accountName2Password = new Dictionary<string, string>();

        /// <summary>
        /// Gets the SqlCe-specific provider factory, adaption and maintenance factory from
        /// DBProvider once, so every instance is bound to this engine.
        /// </summary>
        public SqlCompactDbEngineAccessor()
        {
            _providerFactory = DBProvider.GetProviderFactory(DbProviderOption.SQLCe);
            _dbAdaption = DBProvider.GetAdaption(DbProviderOption.SQLCe, true);
            _maintenanceFactory = DBProvider.GetMaintenanceFactory(DbProviderOption.SQLCe);
        }

        #region Overrides
        /// <summary>
        /// Both extensions are given without a leading dot; CreateSqlCompactDatabaseInternal passes
        /// DBFileExtension to PathHelper.ChangeExtension.
        /// </summary>
        public override string BackupFileExtension => "dbb";
        public override string DBFileExtension => "sdf";

        /// <summary>
        /// The account name is ignored here; the password argument is used directly rather than
        /// taken from the account map, and the string carries the Max Database Size clause.
        /// </summary>
        public override string GetConnectionString(string appDataDirectory, string dbName, string accountName, string password)
        {
            return CreateConnectionString(appDataDirectory, dbName, password, true);
        }

        public override string GetDataSource(string appDataDirectory, string dbName)
        {
            return CreateConnectionString(appDataDirectory, dbName, null, false);
        }

        /// <summary>
        /// Connections are opened and closed inside each call, so a script is always told the state
        /// is Open.
        /// </summary>
        public override ConnectionState GetConnectionState(Script script)
        {
            return ConnectionState.Open; // I know now connection is needed with saved connection string;
        }

        public override void Open(Script script)
        {
        }

        public override void Close(Script script)
        {
        }

        /// <summary>
        /// Reports no connection for every argument combination.
        /// </summary>
        public override bool HaveConnection(Script theScript, SetupStatus status, string dbName, int tryCount)
        {
            return false;
        }

        public override IDbAdaption Adaption => _dbAdaption;

        /// <summary>
        /// The connection comes from the script's variables and is closed in the finally block even
        /// when a batch throws. The result starts at -1. On the single-command path it is replaced
        /// by the row count. On the batch path each batch's count is added to it, so two batches
        /// affecting 3 and 2 rows return -1 + 3 + 2 = 4.
        /// </summary>
        public override int ExecuteNonQuery(Script script, string sqlCommand, IEnumerable<DbParameter> parameters = null)
        {
            SqlCeConnection connection = null;
            int result = -1;

            try
            {
                connection = GetConnectionFromAccount(script);
                connection.Open();

                // Any command containing the letters GO anywhere, in any case, takes the batch path,
                // but only a line that is exactly GO, after trimming and ignoring case, or the end
                // of the text ends a batch.
                if (sqlCommand.IndexOf("GO", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    StringBuilder command = new StringBuilder(10000);

                    using (StringReader reader = new StringReader(sqlCommand))
                    {
                        string line;
                        // The loop goes on after ReadLine returns null while text is still
                        // buffered; the next line then turns the null into "GO", which flushes the
                        // last batch. For "UPDATE A\nGO\nUPDATE B", the second batch runs at end
                        // of input.
                        while ((line = reader.ReadLine()) != null || command.ToString().Trim().Length > 0)
                        {
                            line = line?.Trim() ?? "GO";
                            if (line.Equals("GO", StringComparison.OrdinalIgnoreCase))
                            {
                                string normalCommand = command.ToString();

                                try
                                {
                                    // A batch starting with enablechangetracking or
                                    // disablechangetracking (any case) is not sent as SQL. The
                                    // rest of the batch, trimmed, is taken as the table name. For
                                    // example, "EnableChangeTracking Job" plus a newline gives
                                    // table "Job", handled through SqlCeChangeTracking.
                                    if (normalCommand.ToLower().StartsWith("enablechangetracking"))
                                    {
                                        string tableName = normalCommand.Remove(0, "enablechangetracking".Length).Trim();
                                        EnableChangeTracking(connection, script, tableName);
                                    }
                                    else if (normalCommand.ToLower().StartsWith("disablechangetracking"))
                                    {
                                        string tableName = normalCommand.Remove(0, "disablechangetracking".Length).Trim();
                                        DisableChangeTracking(connection, script, tableName);
                                    }
                                    else
                                    {
                                        using (SqlCeCommand cmd = new SqlCeCommand(normalCommand, connection))
                                        {
                                            if (parameters != null)
                                            {
                                                foreach (DbParameter parameter in parameters)
                                                {
                                                    // The same parameter objects are attached to the
                                                    // command of every batch, not only the first one.
                                                    cmd.Parameters.Add(parameter);
                                                }
                                            }

                                            result += cmd.ExecuteNonQuery();
                                        }
                                    }

                                    // The buffer is cleared only after a batch succeeds. On
                                    // failure the exception propagates, and batches that already
                                    // ran are not rolled back here, because no transaction is
                                    // used.
                                    command.Remove(0, command.Length);
                                }
                                catch (Exception e)
                                {
                                    throw e;
                                }
                            }
                            else
                            {
                                // Lines are stored trimmed and re-joined with newlines, so
                                // indentation is lost but line structure is kept.
                                command.Append(line);
                                command.Append(Environment.NewLine);
                            }
                        }
                    }
                }
                else
                {
                    using (SqlCeCommand cmd = new SqlCeCommand(sqlCommand, connection))
                    {
                        if (parameters != null)
                        {
                            foreach (DbParameter parameter in parameters)
                            {
                                cmd.Parameters.Add(parameter);
                            }
                        }

                        // The single-command path replaces the -1 start value with the driver's
                        // count.
                        result = cmd.ExecuteNonQuery();
                    }
                }

            }
            finally
            {
                connection?.Close();
            }

            return result;
        }

        /// <summary>
        /// Opens a connection for the script's current database, fills a new DataSet with every
        /// result set the command returns, and closes the connection in finally. Exceptions
        /// propagate to the caller.
        /// </summary>
        public override DataSet ExecuteWithResults(Script theScript, string sqlCommand, IEnumerable<DbParameter> parameters = null)
        {
            SqlCeConnection connection = null;
            var result = new DataSet();
            try
            {
                connection = GetConnectionFromAccount(theScript);
                connection.Open();
                using (var cmd = new SqlCeCommand(sqlCommand, connection))
                {
                    if (parameters != null)
                    {
                        foreach (DbParameter parameter in parameters)
                        {
                            cmd.Parameters.Add(parameter);
                        }
                    }

                    using (var da = new SqlCeDataAdapter(cmd))
                    {
                        da.Fill(result);
                    }
                }
            }
            finally
            {
                connection?.Close();
            }

            return result;
        }

        /// <summary>
        /// The data path is the application's startup directory for every account name.
        /// </summary>
        public override string GetDatabaseDataPath(string accountName)
        {
            return Application.StartupPath;
        }

        /// <summary>
        /// Delegates to the connection-based overload. Any failure, including a missing or locked
        /// file, marks both version variables as global and stores empty strings in them. It still
        /// returns true, so a bad file is read as having no version rather than as an error.
        /// </summary>
        public override bool DetermineDbVersion(Script theScript, SetupStatus status)
        {
            SqlCeConnection connection = null;
            try
            {
                connection = GetConnectionFromAccount(theScript);
                connection.Open();
                return DetermineDbVersion(connection, theScript, status);
            }
            catch (Exception)
            {
                theScript.VariableManager.SetOnlyGlobalVariable("GMGVAR(DBVERSION)");
                theScript.VariableManager.SetOnlyGlobalVariable("GMGVAR(DBVERSIONBEFOREUPDATE)");
                theScript.SetupSettings.VariableManager.StoreVariableValue("GMGVAR(DBVERSION)", string.Empty);
                theScript.SetupSettings.VariableManager.StoreVariableValue("GMGVAR(DBVERSIONBEFOREUPDATE)", string.Empty);
                return true;
            }
            finally
            {
                connection?.Close();
            }
        }

        /// <summary>
        /// Targets the given database name instead of the GMGDBName variable. Any failure while
        /// connecting or reading yields an empty string.
        /// </summary>
        public override string SelectDatabaseVersion(Script theScript, string database)
        {
            SqlCeConnection connection = null;
            try
            {
                theScript.VariableManager.SetOnlyGlobalVariable("GMGVAR(DBVERSION)");
                connection = GetConnectionFromAccount(theScript, database);
                connection.Open();
                return SelectDatabaseVersion(connection);
            }
            catch
            {
                return string.Empty;
            }
            finally
            {
                connection?.Close();
            }
        }

        public override ISqlScriptWriter GetRepairSqlScriptWriter(string filePath)
        {
            return new SqlCompactScriptWriter(filePath);
        }

        /// <summary>
        /// Lists every .sdf file in AppDataDir. For each file it appends the path, the version and
        /// a set of counts to the status text. A count shows "0" when its query returns no table or
        /// no row.
        /// </summary>
        public override bool ShowDatabases(Script theScript, SetupStatus status)
        {
            string printersToJobs = "SELECT p.Name, pt.Name as PrinterType, COUNT(p.Name) as JobCount " +
                                    "FROM [Printer] as p, [PrinterType] as pt, [Job] as j where p.Type = pt.ID AND p.ID = j.Printer GROUP BY p.Name, pt.Name";

            string standardDetailsCount = "SELECT COUNT(*) as Anz FROM [StandardDetails] where Creator = '00000000-0000-0000-0000-000000000000'";
            string spotColorDetailsCount = "SELECT COUNT(*) as Anz FROM [SpotColorDetails]  where Creator = '00000000-0000-0000-0000-000000000000'";
            string printerContainerCount = "SELECT COUNT(*) as Anz FROM [PrinterCaliContainer] where Creator = '00000000-0000-0000-0000-000000000000'";
            // Counts frames whose ImageDefXml yields a non-empty leading substring, which excludes
            // NULL and empty values. The two job queries below split the jobs that have such
            // frames by whether WorkflowID is NULL (manual) or set (hotfolder), and count each job
            // once.
            string imageFrameDetailsCount = "SELECT Count([ID]) as Anz FROM [Frame] where LEN(Substring(ImageDefXml,0,4)) > 0";
            string manualCreatedJobsCount = "Select COUNT(*) as Anz from Job WHERE ID in ( SELECT JobID FROM [Frame] WHERE WorkflowID is NULL AND LEN(Substring(ImageDefXml,0,4)) > 0 GROUP BY JobID)";
            string jobCount = "SELECT COUNT(*) as Anz FROM [Job]";
            string workflowCount = "SELECT COUNT(*) as Anz FROM [Workflow]";
            string fileCount = "SELECT COUNT(*) as Anz FROM [File]";
            string hotFolderCount = "SELECT COUNT(*) as Anz FROM [Hotfolder]";
            string hotfolderJobsCount = "Select COUNT(*) as Anz from [Job] WHERE ID IN ( SELECT JobID FROM [Frame] WHERE WorkflowID is not NULL AND LEN(Substring(ImageDefXml,0,4)) > 0 GROUP BY JobID)";

            status.ExtendLastInfo(Environment.NewLine);
            status.ExtendLastInfo(Environment.NewLine);

            var databases = new List<string>();
            databases.AddRange(Directory.GetFiles(theScript.VariableManager.GetVariableValue("GMGVAR(AppDataDir)"), "*.sdf"));
            foreach (string dataBase in databases)
            {
                // GMGDBName is overwritten with each database name. After the loop it still holds
                // the last file found.
                theScript.VariableManager.StoreVariableValue("GMGVAR(GMGDBName)", Path.GetFileNameWithoutExtension(dataBase));
              
                status.ExtendLastInfo(dataBase);
                status.ExtendLastInfo(Environment.NewLine);
                // Writes the version for the current file into the status and variables; its
                // return value is ignored. The count queries below do not catch exceptions, so a
                // file that cannot be opened ends the whole listing with an exception.
                DetermineDbVersion(theScript, status);

                var result = ExecuteWithResults(theScript, fileCount);
                string noOfFiles = 0.ToString();
                if (result != null && result.Tables.Count > 0 && result.Tables[0].Rows.Count > 0)
                {
                    noOfFiles = result.Tables[0].Rows[0]["Anz"].ToString();
                }

                status.ExtendLastInfo(Environment.NewLine);
                status.ExtendLastInfo(noOfFiles + " Files");

                var jobResult = ExecuteWithResults(theScript, jobCount);
                string noOfJobs = 0.ToString();

                var frameResult = ExecuteWithResults(theScript, imageFrameDetailsCount);
                string noOfImageFrames = 0.ToString();

                var manualJobResult = ExecuteWithResults(theScript, manualCreatedJobsCount);
                string noOfManualJobs = 0.ToString();

                if (manualJobResult != null && manualJobResult.Tables.Count > 0 && manualJobResult.Tables[0].Rows.Count > 0)
                {
                    noOfManualJobs = manualJobResult.Tables[0].Rows[0]["Anz"].ToString();
                }
                if (jobResult != null && jobResult.Tables.Count > 0 && jobResult.Tables[0].Rows.Count > 0)
                {
                    noOfJobs = jobResult.Tables[0].Rows[0]["Anz"].ToString();
                }

                if (frameResult != null && frameResult.Tables.Count > 0 && frameResult.Tables[0].Rows.Count > 0)
                {
                    noOfImageFrames = frameResult.Tables[0].Rows[0]["Anz"].ToString();
                }

                status.ExtendLastInfo(Environment.NewLine);
                status.ExtendLastInfo(noOfImageFrames + " ImageFrames in " + noOfJobs + " Jobs, " + noOfManualJobs + " Manual Jobs");

                // One status line per printer. The inner join with Job means a printer with no
                // jobs is not listed.
                var printersResult = ExecuteWithResults(theScript, printersToJobs);
                if (printersResult != null && printersResult.Tables.Count > 0 && printersResult.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow reader in printersResult.Tables[0].Rows)
                    {
                        status.ExtendLastInfo(Environment.NewLine);
                        status.ExtendLastInfo("Printer \"" + reader["Name"] + "\" is a " + reader["PrinterType"] + " with " +
                                              reader["JobCount"] + " Jobs");
                    }
                }

                DataSet standardResult = ExecuteWithResults(theScript, standardDetailsCount);
                if (standardResult != null && standardResult.Tables.Count > 0 && standardResult.Tables[0].Rows.Count > 0)
                {
                    status.ExtendLastInfo(Environment.NewLine);
                    status.ExtendLastInfo("Custom StandardDetails: " + standardResult.Tables[0].Rows[0]["Anz"]);
                }

                DataSet spotColorResult = ExecuteWithResults(theScript, spotColorDetailsCount);
                if (spotColorResult != null && spotColorResult.Tables.Count > 0 && spotColorResult.Tables[0].Rows.Count > 0)
                {
                    status.ExtendLastInfo(Environment.NewLine);
                    status.ExtendLastInfo("Custom SpotColorDetails: " + spotColorResult.Tables[0].Rows[0]["Anz"]);
                }

                DataSet printerContainerResult = ExecuteWithResults(theScript, printerContainerCount);
                if (printerContainerResult != null && printerContainerResult.Tables.Count > 0 && printerContainerResult.Tables[0].Rows.Count > 0)
                {
                    status.ExtendLastInfo(Environment.NewLine);
                    status.ExtendLastInfo("Custom CalibrationSetDetails: " + printerContainerResult.Tables[0].Rows[0]["Anz"]);
                }

                DataSet workflowResult = ExecuteWithResults(theScript, workflowCount);
                string noOfWorkflows = 0.ToString();
                DataSet hotFolderResult = ExecuteWithResults(theScript, hotFolderCount);
                string noOfHotfolder = 0.ToString();
                DataSet hotFolderJobResult = ExecuteWithResults(theScript, hotfolderJobsCount);
                string noOfHotfolderJobs = 0.ToString();

                if (workflowResult != null && workflowResult.Tables.Count > 0 && workflowResult.Tables[0].Rows.Count > 0)
                {
                    noOfWorkflows = workflowResult.Tables[0].Rows[0]["Anz"].ToString();
                }

                if (hotFolderResult != null && hotFolderResult.Tables.Count > 0 && hotFolderResult.Tables[0].Rows.Count > 0)
                {
                    noOfHotfolder = hotFolderResult.Tables[0].Rows[0]["Anz"].ToString();
                }

                if (hotFolderJobResult != null && hotFolderJobResult.Tables.Count > 0 && hotFolderJobResult.Tables[0].Rows.Count > 0)
                {
                    noOfHotfolderJobs = hotFolderJobResult.Tables[0].Rows[0]["Anz"].ToString();
                }

                status.ExtendLastInfo(Environment.NewLine);
                status.ExtendLastInfo(noOfWorkflows + " Workflows in " + noOfHotfolder + " Hotfolders with " + noOfHotfolderJobs + " Jobs");

                status.ExtendLastInfo(Environment.NewLine);
                status.ExtendLastInfo(Environment.NewLine);
            }

            // Returns true whenever the loop finishes, including when there are no .sdf files.
            return true;
        }

        /// <summary>
        /// Builds the connection with the stored password and the size clause, moves any existing
        /// file aside and creates an empty one, then runs three embedded scripts through
        /// DBRepository. The success flags from ExecuteSql are not checked; only an exception makes
        /// the method return false.
        /// </summary>
        public override bool CreateDatabase(string appDataDirectory, string dbName, string accountName)
        {
            SqlCeConnection connection = GetConnectionFromAccount(appDataDirectory, dbName, accountName);
            if (connection == null) 
                return false;

            // This runs outside the try, so errors while moving the old file or creating the new
            // one propagate instead of returning false.
            CreateSqlCompactDatabaseInternal(connection, appDataDirectory, dbName);

            try
            {
                using (var db = new DBRepository(connection))
                {
                    bool success;
                    db.ExecuteSql(Resources.SqlCompact_ColorProof_5_6_0_2_script1, out success);
                    db.ExecuteSql(Resources.SqlCompact_ColorProof_5_6_0_2_script2, out success);
                    db.ExecuteSql(Resources.SqlCompact_ColorProof_5_6_0_2_script3, out success);
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                try
                {
                    // Errors while closing are swallowed so they cannot replace the result already
                    // decided above.
                    if (connection.State != ConnectionState.Closed)
                        connection.Close();
                }
                catch
                {
                    // ignored
                }
            }

            return true;
        }

        /// <summary>
        /// Public entry point that opens its own connection for the script's current database, then
        /// uses the connection-based overload below.
        /// </summary>
        public override void DisableChangeTracking(Script script, string tableName)
        {
            SqlCeConnection connection = null;

            try
            {
                connection = GetConnectionFromAccount(script);
                connection.Open();
                
                DisableChangeTracking(connection, script, tableName);
            }
            finally
            {
                connection?.Close();
            }
        }

        /// <summary>
        /// Runs on a connection the caller supplies and neither opens nor closes it. The connection
        /// must be a SqlCeConnection, because the as cast gives the command a null connection
        /// otherwise.
        /// </summary>
        protected override DataSet ExecuteWithResults(object connection, string select, IEnumerable<DbParameter> parameters = null)
        {
            var result = new DataSet();
            using (var cmd = new SqlCeCommand(select, connection as SqlCeConnection))
            {
                if (parameters != null)
                {
                    foreach (DbParameter parameter in parameters)
                    {
                        cmd.Parameters.Add(parameter);
                    }
                }

                using (var da = new SqlCeDataAdapter(cmd))
                {
                    da.Fill(result);
                }
            }

            return result;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Gets a connection string for SqlCompact
        /// </summary>
        /// <param name="appDataDirectory"></param>
        /// <param name="dbName"></param>
        /// <param name="accountName"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public string GetHibernateConnectionString(string appDataDirectory, string dbName, string accountName, string password)
        {
            // Unlike GetConnectionString, there is no Max Database Size clause; the account name
            // is ignored and the password is used as given.
            return CreateConnectionString(appDataDirectory, dbName, password, false);
        }

        public string GetHibernateDialectString()
        {
            // Fully qualified NHibernate type names for the SQL Server Compact 4.0 dialect and
            // driver.
            return "NHibernate.Dialect.MsSqlCe40Dialect";
        }

        public string GetHibernateDriverString()
        {
            return "NHibernate.Driver.SqlServerCeDriver";
        }

        /// <summary>
        /// Takes only the ConnectionString of a new SqlCeConnection built with the account's stored
        /// password and the size clause; the connection is never opened. It then wraps it with the
        /// model's csdl, ssdl and msl resources embedded in the assembly.
        /// </summary>
        public string GetSqlCeConnectionStringForEntityFramework(string appDataDirectory, string dbName, string accountName)
        {
            var sqlCeConnection = GetConnectionFromAccount(appDataDirectory, dbName, accountName);
            var efConnectionString = new EntityConnectionStringBuilder
            {
                Metadata = "res://*/EFModel.ColorProofSqlCEEF6.csdl|res://*/EFModel.ColorProofSqlCEEF6.ssdl|res://*/EFModel.ColorProofSqlCEEF6.msl",
                Provider = "System.Data.SqlServerCe.4.0",
                ProviderConnectionString = sqlCeConnection.ConnectionString
            }.ConnectionString;

            return efConnectionString;
        }

        /// <summary>
        /// Adding a null entry and then using the indexer means a repeated call overwrites the
        /// stored password. A null username throws from the dictionary.
        /// </summary>
        public void InitConnection(string username, string password)
        {
            if (!_accountName2Password.ContainsKey(username))
            {
                _accountName2Password.Add(username, null);
            }
            _accountName2Password[username] = password;
        }

        /// <summary>
        /// Resolves the directory through InstallDirManager and uses a fixed password literal
        /// instead of the account map, with no size clause. Any exception is swallowed and an empty
        /// string is returned.
        /// </summary>
        public string GetDatabaseVersion(string appDataDirectory, string dbName)
        {
            string result = string.Empty;
            SqlCeConnection connection = null;
            try
            {
                string appDataDir = InstallDirManager.GetAppDataDir(appDataDirectory);
                connection = new SqlCeConnection(CreateConnectionString(appDataDir, dbName, "<sql-compact-password>"));
                result = SelectDatabaseVersion(connection);
            }
            catch
            {
                
            }
            finally
            {
                connection?.Close();
            }

            return result;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Moves an existing database file aside before creating a new one. With dbName "Data", the
        /// file Data.sdf becomes Data_backupBeforeSqlServerCreation.sdf in the same directory. An
        /// older backup of that name is deleted first, so only one backup is kept.
        /// </summary>
        private void CreateSqlCompactDatabaseInternal(SqlCeConnection sqlCeConnection, string appDataDirectory, string dbName)
        {
            // first backup the old DB-File if there is any
            string fileName = Path.Combine(appDataDirectory, dbName);
            fileName = PathHelper.ChangeExtension(fileName, DBFileExtension);
            if (File.Exists(fileName))
            {
                // The suffix is added to the name without extension, and then the original
                // extension is put back on.
                string backupFile = Path.ChangeExtension(Path.GetFileNameWithoutExtension(fileName) + "_backupBeforeSqlServerCreation", Path.GetExtension(fileName));
                backupFile = Path.Combine(Path.GetDirectoryName(fileName), backupFile);
                if (File.Exists(backupFile))
                {
                    File.Delete(backupFile);
                }
                File.Move(fileName, backupFile);
            }

            // and create the SqlCompact database
            SqlCeEngine sqlEngine = new SqlCeEngine(sqlCeConnection.ConnectionString);
            // The engine creates the file named by the connection's Data Source, with that
            // string's password and size settings. Moving the old file first leaves that path
            // free.
            sqlEngine.CreateDatabase();
        }

        /// <summary>
        /// Builds "Data Source=&lt;path&gt;;" from CreateDatabaseFilePath. When useMaxDbSize is
        /// true it appends "Max Database Size=4091;". A non-empty password is appended quoted, with
        /// single quotes doubled, so It's becomes Password='It''s';.
        /// </summary>
        private string CreateConnectionString(string appDataDirectory, string dbName, string password, bool useMaxDbSize = false)
        {
            string result = CreateDatabaseFilePath(appDataDirectory, dbName);
            result = "Data Source=" + result + ";";
            if (-1 == result.IndexOf("Max Database Size", StringComparison.InvariantCultureIgnoreCase) & useMaxDbSize)
            {
                result += "Max Database Size=4091;";
            }
            if (-1 == result.IndexOf("password", StringComparison.InvariantCultureIgnoreCase) && false == string.IsNullOrEmpty(password))
            {
                result += "Password='" + password.Replace("'", "''") + "';";
            }
            return result;
        }

        /// <summary>
        /// Script-based calls rely on the default true, so their connections always carry the size
        /// clause. An account that is missing from the map connects without a password.
        /// </summary>
        private SqlCeConnection GetConnectionFromAccount(string appDataDirectory, string dbName, string accountName, bool useMaxDatabaseSize = true)
        {
            _accountName2Password.TryGetValue(accountName, out var password);
            SqlCeConnection connection = new SqlCeConnection(CreateConnectionString(appDataDirectory, dbName, password, useMaxDatabaseSize));
            return connection;
        }

        /// <summary>
        /// Reads AppDataDir and GMGDBName from the script variables, so both must be set before any
        /// script-based operation, and changing GMGDBName redirects later calls.
        /// </summary>
        private SqlCeConnection GetConnectionFromAccount(Script script)
        {
            return GetConnectionFromAccount(script.VariableManager.GetVariableValue("GMGVAR(AppDataDir)"),
                script.VariableManager.GetVariableValue("GMGVAR(GMGDBName)"), script.AccountName);
        }

        private SqlCeConnection GetConnectionFromAccount(Script script, string dbName)
        {
            return GetConnectionFromAccount(script.VariableManager.GetVariableValue("GMGVAR(AppDataDir)"),
                dbName, script.AccountName);
        }

        /// <summary>
        /// Ensures tracking keyed by primary key for insert, update and delete. An untracked table
        /// is enabled. A table tracked with any other option set is disabled and then re-enabled
        /// with the full set. A table that already has the full set is left unchanged.
        /// </summary>
        private void EnableChangeTracking(SqlCeConnection connection, Script script, string tableName)
        {
            using (SqlCeChangeTracking tracking = new SqlCeChangeTracking(connection))
            {
                if (!tracking.GetTrackingOptions(tableName, out TrackingOptions options))
                {
                    tracking.EnableTracking(tableName, TrackingKeyType.PrimaryKey, TrackingOptions.Insert | TrackingOptions.Update | TrackingOptions.Delete);
                }
                else
                {
                    if (options != (TrackingOptions.Insert | TrackingOptions.Update | TrackingOptions.Delete))
                    {
                        tracking.DisableTracking(tableName);
                        tracking.EnableTracking(tableName, TrackingKeyType.PrimaryKey, TrackingOptions.Insert | TrackingOptions.Update | TrackingOptions.Delete);
                    }
                }
            }
        }

        /// <summary>
        /// Disables tracking only when the table is tracked with options other than None; an
        /// untracked table is left as it is.
        /// </summary>
        private void DisableChangeTracking(SqlCeConnection connection, Script script, string tableName)
        {
            using (SqlCeChangeTracking tracking = new SqlCeChangeTracking(connection))
            {
                if (tracking.GetTrackingOptions(tableName, out TrackingOptions options))
                {
                    if (options != TrackingOptions.None)
                    {
                        tracking.DisableTracking(tableName);
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Event arguments that carry one message string, set once in the constructor and exposed
    /// read-only.
    /// </summary>
    public class SqlInfoMessageEventWrapperArgs : EventArgs
    {
        private readonly string _message;

        public SqlInfoMessageEventWrapperArgs(string message)
        {
            _message = message;
        }

        public string Message => _message;
    }
}
