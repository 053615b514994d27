/*
 * Wraps SQL Server access for the setup script engine: it keeps one SMO ServerConnection per
 * account name, registered by InitConnection and fetched by GetServerConnectionFromAccount, which
 * reconnects a closed connection and which every Script-based operation goes through. Operations
 * read their inputs, such as the database name, backup path, user name and password, from the
 * script's variable manager, and some write results back into it. Backup, restore, login setup,
 * login-mode changes and migration export use SMO objects. Exclusive tasks use a separate
 * short-lived "sa" connection whose server process is killed when it is closed. Service restarts
 * stop and start the Windows service, clear the pools and the account map, then poll the server
 * until a version query succeeds; InfoMessage relays server messages raised during
 * ExecuteNonQuery.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using System.ServiceProcess;
using System.Security.Principal;
using DBValueCompare;
using DbSetup.ScriptEngine.RepairSriptWriters;
using NHibernate;
using DBConverter.Interface;
using DBConverterCodeOnly.Enums;
using DbSetup.Scripts;

namespace DbSetup.ScriptEngine
{
    /// <summary>
    /// Database abstraction for MS SQL server
    /// </summary>
    internal class SqlServerDbEngineAccessor : EngineAccessorBase, IDbEngineAccessor, IDbScriptEngineAccessor
    {
        /// <summary>
        /// Pause between readiness probes after a service start; 32 failed probes wait 16 seconds
        /// in sleeps alone, plus whatever time each probe takes.
        /// </summary>
        private const int SleepMilliSecAfterServerRestart = 500;
        /// <summary>
        /// Number of readiness probes in EnsureServiceStartedAndReady; it also drives the tolerance
        /// schedule through 32/(idx+1) &gt;= 2.
        /// </summary>
        private const int MaxTestServerIteration = 32;
        
        /// <summary>
        /// Keyed by the user name given to InitConnection, which is the AccountName each Script
        /// supplies. ClearConnections empties it, after which every lookup throws until
        /// InitConnection is called again.
        /// </summary>
        private readonly Dictionary<string, ServerConnection> _accountName2ServerConnection =
                   new Dictionary<string, ServerConnection>();

        /// <summary>
        /// Opens every registered connection in turn; unlike Disconnect, an exception from one
        /// connection stops the loop and skips the rest.
        /// </summary>
        public void Connect()
        {
            foreach (var s in  _accountName2ServerConnection.Values)
                s.Connect();
        }

        public virtual void Disconnect()
        {
            foreach( var s in _accountName2ServerConnection.Values)
            {
                // Errors are swallowed so every connection gets its disconnect attempt even if an
                // earlier one fails.
                try
                {
                   s.Disconnect();
                }
                catch
                {}
            }
            // Releases pooled physical connections as well, so nothing keeps a session open on the
            // server, for example before the service is stopped.
            SqlConnection.ClearAllPools();
        }

        public string BackupFileExtension
        {
            // Returned without a leading dot.
            get { return "bak"; }
        }

        public System.Data.ConnectionState GetConnectionState(Script script)
        {
            // The lookup first calls Connect when the connection does not report itself open, so
            // the state is read after that reconnect step.
            return GetServerConnectionFromAccount(script.AccountName).SqlConnectionObject.State;
        }

        public void Open(Script script)
        {
            GetServerConnectionFromAccount(script.AccountName).SqlConnectionObject.Open();
        }

        public void Close(Script script)
        {
            GetServerConnectionFromAccount(script.AccountName).SqlConnectionObject.Close();
        }

        /// <summary>
        /// Intentionally empty: the SQL Server path has nothing to switch off here, though the
        /// interface requires the member.
        /// </summary>
        public void DisableChangeTracking(Script script, string tableName)
        {
            // do nothing for ms sql server
        }

        public int ExecuteNonQuery(Script script, string sqlCommand)
        {
            // The info-message handler is attached only for the duration of this command and
            // removed again after it succeeds.
            ServerConnection con = GetServerConnectionFromAccount(script.AccountName);
            
            // attach an SQL info message
            con.InfoMessage += Connection_OnInfoMessage;

            int result;

            // A case-sensitive substring test anywhere in the text; when "use" is absent the
            // command is prefixed with a switch to the configured database, e.g. "DELETE FROM Job"
            // becomes "use [Db1]\nDELETE FROM Job" when GMGVAR(GMGDBName) holds Db1.
            if (!sqlCommand.Contains("use"))
            {
                var dbName = script.VariableManager.GetVariableValue("GMGVAR(GMGDBName)");
                sqlCommand = string.Format("use [{0}]\n", dbName) + sqlCommand;
            }
            result = con.ExecuteNonQuery(sqlCommand);
            
            // clean up
            con.InfoMessage -= Connection_OnInfoMessage;
            
            return result;
        }

        /// <summary>
        /// Wraps the default sql info message event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="sqlInfoMessageEventArgs"></param>
        private void Connection_OnInfoMessage(object sender, SqlInfoMessageEventArgs sqlInfoMessageEventArgs)
        {
            // Only the message text is forwarded; the raw SqlInfoMessageEventArgs stay inside this
            // class.
            OnInfoMessage(sqlInfoMessageEventArgs.Message);
        }

        public DataSet ExecuteWithResults(Script script, string sqlCommand)
        {
            // Unlike ExecuteNonQuery no database switch is added, so the query runs in the
            // connection's current database unless it names its objects fully.
            return GetServerConnectionFromAccount(script.AccountName).ExecuteWithResults(sqlCommand);
        }

        /// <summary>
        /// Returns an empty string when SMO cannot initialize the server, and the application
        /// start-up directory when master is missing or reports no primary file path; otherwise
        /// master's primary file directory.
        /// </summary>
        public string GetDatabaseDataPath(string accountName)
        {
            var sqlServer = new Server(GetServerConnectionFromAccount(accountName));
            if (!sqlServer.Initialize())
                return string.Empty;
            // Ask on which drive master is installed
            var db = sqlServer.Databases["master"];

            if (db == null)
            {
                return Application.StartupPath;
            }

            string target = db.PrimaryFilePath;
            if (string.IsNullOrEmpty(target))
            {
                return Application.StartupPath;
            }

            return target;
        }

        public string SelectDatabaseVersion(Script theScript, string database)
        {
            // Delegates to the base-class helper with the connection registered for the script's
            // account.
            return SelectDatabaseVersion(GetServerConnectionFromAccount(theScript.AccountName), database);
        }

        /// <summary>
        /// Returns false as soon as no active connections to dbName exist; otherwise logs who is
        /// connected, requests a server restart and returns true. tryCount only appears in the
        /// message text.
        /// </summary>
        public bool HaveConnection(Script theScript, SetupStatus status, string dbName, int tryCount)
        {
            // check connections
            var server = new Server(GetServerConnectionFromAccount(theScript.AccountName));
            var connections = server.GetActiveDBConnectionCount(dbName);
            if (connections == 0)
                return false;
            var message =
                string.Format(
                    "Too many connections ({0}) to colorProof database [{1}]. Restarting QUARORIO SQL server [Try: {2}] ...",
                    connections, dbName, tryCount);
            status.ExtendLastInfo(message);


            // The listing is run in the database named by the script variable, which need not be
            // dbName; sysprocesses is addressed by a three-part name, so this only sets the
            // session context.
            var dbName2 = theScript.VariableManager.GetVariableValue("GMGVAR(GMGDBName)");
            var select = string.Format("use [{0}]\n", dbName2) +
                  "SELECT DB_NAME(dbid) AS ConnectedToDB, [hostname], [program_name], [loginame], [login_time], [last_batch], [status] FROM [master].[dbo].[sysprocesses] WHERE LEN([program_name]) > 0";
            var result = ExecuteWithResults(theScript, select);
            var aima = string.Empty;
            // Columns are read by position in the SELECT list: 0 database, 1 host, 2 program, 3
            // login and 6 status; login_time and last_batch (4 and 5) are fetched but not
            // reported.
            foreach (DataRow row in result.Tables[0].Rows)
            {
                aima += "Connection to Database: " + row[0].ToString().Trim();
                aima += ", Hostname: " + row[1].ToString().Trim();
                aima += ", Application: " + row[2].ToString().Trim();
                aima += ", Login: " + row[3].ToString().Trim();
                aima += ", Status: " + row[6].ToString().Trim();
                aima += Environment.NewLine;
            }
            status.AddInfo(aima);

            // The restart is requested through the setup settings object rather than by calling
            // IntermediateRestartServer on this instance directly.
            theScript.SetupSettings.IntermediateRestartServer( theScript, status);
            return true;
        }

        public void IntermediateRestartServer(Script script, SetupStatus status)
        {
            // All account connections are disconnected and pools cleared first, so no session of
            // this process stays open while the service stops.
            Disconnect();
            var svc = new ServiceController("MSSQL$QUARORIO");
            status.ExtendLastInfo("Stoppping SQL Server (QUARORIO) service for restart. ");
            svc.Stop();
            // WaitForStatus without a timeout blocks until the service reports Stopped.
            svc.WaitForStatus(ServiceControllerStatus.Stopped);
            // Empties the account map, so callers must run InitConnection again before any
            // Script-based call on this object.
            ClearConnections();
            EnsureServiceStartedAndReady(script.SetupSettings.VariableManager.GetVariableValue("GMGVAR(GMGDBName)"), status);
        }

        /// <summary>
        /// Ensures a SQL login and a matching database user exist for the configured user name,
        /// then applies the grant script; returns false only when SMO cannot initialize the server.
        /// </summary>
        public bool CreateLogin(Script theScript, SetupStatus status)
        {
            var server = new Server(GetServerConnectionFromAccount(theScript.AccountName));
            if (!server.Initialize())
            {
                status.AddInfo("failed (server '" + theScript.SetupSettings.ServerName + "'does not exist)");
                return false;
            }
            
            // Built-in fallbacks apply when the username or password variables are empty; both are
            // read from the script's variable manager.
            var inDbUserName = "braranex";
            if (!string.IsNullOrEmpty(theScript.VariableManager.GetVariableValue("GMGVAR(username)")))
            {
                inDbUserName = theScript.VariableManager.GetVariableValue("GMGVAR(username)");
            }
            var inDbPassword = "<default-login-password>";
            if (!string.IsNullOrEmpty(theScript.VariableManager.GetVariableValue("GMGVAR(password)")))
            {
                inDbPassword = theScript.VariableManager.GetVariableValue("GMGVAR(password)");
            }
            // Create login AND user
            if (!server.Logins.Contains(inDbUserName))
            {
                // A new login is a SQL-authentication login defaulting to the configured database,
                // with password expiration and policy checks off and us_english as its language.
                var login = new Login(server, inDbUserName)
                                {
                                    DefaultDatabase = theScript.VariableManager.GetVariableValue("GMGVAR(GMGDBName)"),
                                    LoginType = LoginType.SqlLogin,
                                    PasswordExpirationEnabled = false,
                                    PasswordPolicyEnforced = false,
                                    Language = "us_english"
                                };
                login.Create(inDbPassword, LoginCreateOptions.None);
                status.AddInfoLine("Created " + inDbUserName + " login succesfully");
            }
            else
            {
                try
                {
                    // For an existing login, sysadmin membership is removed; a failure here, such
                    // as the login not being a member, is only logged and setup continues.
                    var scriptContent = theScript.VariableManager.PatchVariables2String(
                                                  "EXEC master..sp_dropsrvrolemember @loginame = N'GMGVAR(username)', @rolename = N'sysadmin'");
                    GetServerConnectionFromAccount(theScript.AccountName).ExecuteNonQuery(scriptContent);
                }
                catch (Exception ex)
                {
                    status.AddInfoLine(ex.Message);
                }

            }
            // When the database has no such user one is created for the login; when it exists,
            // ALTER USER WITH LOGIN remaps it to the login, which matters when the user's SID no
            // longer matches, as after restoring the database elsewhere.
            if (!server.Databases[theScript.VariableManager.GetVariableValue("GMGVAR(GMGDBName)")].Users.Contains(inDbUserName))
            {
                status.AddInfo("Creating " + inDbUserName + " user. ");
                // Create user
                var scriptContent = theScript.VariableManager.PatchVariables2String(
                                              "use [GMGVAR(GMGDBName)]\n" +
                                              "CREATE USER [GMGVAR(username)] FOR LOGIN [GMGVAR(username)]\n");
                GetServerConnectionFromAccount(theScript.AccountName).ExecuteNonQuery(scriptContent);
            }
            else
            {
                status.AddInfo("Assigning " + inDbUserName + " user to login. ");
                var scriptContent = theScript.VariableManager.PatchVariables2String(
                                              "use [GMGVAR(GMGDBName)]\n" +
                                              "ALTER USER [GMGVAR(username)] with LOGIN = [GMGVAR(username)]\n");
                GetServerConnectionFromAccount(theScript.AccountName).ExecuteNonQuery(scriptContent);
            }
            // Assign right to tables and stored procs
            var scriptContent2 = theScript.VariableManager.PatchVariables2String(DbSetup.Properties.Resources.CreateUserGrantRightsforTablesandStoredProcs);
            GetServerConnectionFromAccount(theScript.AccountName).ExecuteNonQuery(scriptContent2);
            return true;
        }

       
        /// <summary>
        /// Makes a full database backup to GMGVAR(DBOUTFILE) or to a generated file in the app data
        /// folder, falls back to the temp folder on any failure, and records the final path in
        /// GMGVAR(CURRENTBACKUP).
        /// </summary>
        public bool PerformBackup(Script theScript, SetupStatus status)
        {
            // connect to server
            ServerConnection con = GetServerConnectionFromAccount(theScript.AccountName);
            var server = new Server(con);

            if (!server.Initialize())
            {
                status.ExtendLastInfo("failed (server '" + theScript.SetupSettings.ServerName + "' not exist)");
                return false;
            }


            string databaseName = theScript.VariableManager.GetVariableValue("GMGVAR(GMGDBName)");
            string backupFilePath = theScript.VariableManager.GetVariableValue("GMGVAR(DBOUTFILE)");
            
            try
            {
                // With no output file configured the name is built as
                // <db>_<year>_<MM>_<dd>_<HH>_<mm>_<ss>#<version>.bak; month through second are
                // padded to two digits, so month 3 becomes "03".
                if (string.IsNullOrEmpty(backupFilePath))
                {
                    var versionNumber = SelectDatabaseVersion(GetServerConnectionFromAccount(theScript.AccountName),
                                         theScript.VariableManager.GetVariableValue("GMGVAR(GMGDBName)"));
                    var backupDir = theScript.VariableManager.GetVariableValue("GMGVAR(AppDataDir)");
                    DateTime dt = DateTime.Now;
                    backupFilePath = Path.Combine(backupDir, string.Format("{7}_{0}_{1:00}_{2:00}_{3:00}_{4:00}_{5:00}#{6}.bak", dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, versionNumber, databaseName));
                }
                // An existing file is deleted only when OUTFILEOVERWRITE parses as a boolean true
                // ("true" in any case); any other value leaves the file in place for the backup to
                // write into.
                if (File.Exists(backupFilePath))
                {
                    var overwrite = theScript.VariableManager.GetVariableValue("GMGVAR(OUTFILEOVERWRITE)");
                    bool fileDevice = false;
                    if (bool.TryParse(overwrite, out fileDevice) && fileDevice)
                    {
                        File.Delete(backupFilePath);
                    }
                }

                // Full, non-incremental backup with Initialize set, so BACKUP runs WITH INIT and
                // replaces earlier backup sets in the file instead of appending.
                var backup = new Backup
                {
                    Action = BackupActionType.Database,
                    Database = databaseName,
                    Initialize = true,
                    Incremental = false
                };
                var deviceItem = new BackupDeviceItem(backupFilePath, DeviceType.File);
                backup.Devices.Add(deviceItem);
                backup.SqlBackup(server);
            }
            catch (Exception ex)
            {
                // Any failure above, including building the primary path, leads here; the fallback
                // name has no version part and goes into the user's temp folder. If this backup
                // also throws, the exception propagates after the finally block.
                status.AddInfo(" Failed! Reason: " + ex.Message);
                DateTime dt = DateTime.Now;
                backupFilePath = string.Format("{6}_{0}_{1:00}_{2:00}_{3:00}_{4:00}_{5:00}.bak", dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, databaseName);
                backupFilePath = Path.Combine(Path.GetTempPath(), backupFilePath);
                status.AddInfo(" Fallback save colorProof database to " + backupFilePath + "...");

                var backup = new Backup
                {
                    Action = BackupActionType.Database,
                    Database = databaseName,
                    Initialize = true,
                    Incremental = false
                };
                var deviceItem = new BackupDeviceItem(backupFilePath, DeviceType.File);
                backup.Devices.Add(deviceItem);
                backup.SqlBackup(server);
            }
            finally
            {
                // Runs on success and failure; the next lookup for this account reconnects because
                // GetServerConnectionFromAccount calls Connect on a connection that is not open.
                con.Disconnect();
            }
            status.ExtendLastInfo(backupFilePath + " created. ");
            // Stored in the settings' variable manager, not the script's, and holds whichever
            // path, primary or fallback, was written.
            theScript.SetupSettings.VariableManager.StoreVariableValue("GMGVAR(CURRENTBACKUP)", backupFilePath);
            return true;
        }

       
        public bool DetermineDbVersion(Script theScript, SetupStatus status)
        {
            try
            {
                var con = GetServerConnectionFromAccount(theScript.AccountName);
                return DetermineDbVersion(con, theScript, status);
            }
            catch (Exception)
            {
                // Any exception, including an unknown account, is turned into success so the
                // caller carries on.
                return true;
            }

        }

        /// <summary>
        /// Runs the ReduceDomainUserRights resource script twice, once for the login mapped to
        /// LocalSystem and once for the Builtin Administrators login, each time storing that name
        /// in GMGVAR(DbAdmin) before patching.
        /// </summary>
        public bool ReduceDomainUserRights(Script theScript, SetupStatus status)
        {
            var server = new Server(GetServerConnectionFromAccount(theScript.AccountName));
            if (!server.Initialize())
            {
                // Only logged; processing continues with the uninitialized server object.
                status.AddInfo("failed (server '" + theScript.SetupSettings.ServerName + "'does not exist)");
            }

            // Stores the matching login names into GMGVAR(NTAdmin) and GMGVAR(BULITINAdmin); if no
            // login matches, the variables keep any earlier values.
            DetermineWindowsAccounts(server, theScript, status);
           
            // The same template text is patched twice; only the GMGVAR(DbAdmin) value changes
            // between the runs.
            var drrTemplate = Properties.Resources.ResourceManager.GetString("ReduceDomainUserRights");

            status.ExtendLastInfo("\n");

            //////////////////////////////////////////
            // Local Administrator (NT-Authority\SYSTEM)
            var dbaName = theScript.VariableManager.GetVariableValue("GMGVAR(NTAdmin)");
            if (string.IsNullOrEmpty(dbaName))
                throw new ArgumentNullException("NTAdmin not found");

            theScript.VariableManager.StoreVariableValue("GMGVAR(DbAdmin)",dbaName);
            status.AddInfo("ReduceDomainUserRights for " + dbaName + "... ");
            var scriptContent = theScript.VariableManager.PatchVariables2String(drrTemplate);
            theScript.ExecuteNonQueryWithInfo(scriptContent, status);
            
            //////////////////////////////////////////
            // Buildin Administrator
            dbaName = theScript.VariableManager.GetVariableValue("GMGVAR(BULITINAdmin)");
            if (string.IsNullOrEmpty(dbaName))
                throw new ArgumentNullException("BULITINAdmin not found");

            theScript.VariableManager.StoreVariableValue("GMGVAR(DbAdmin)", dbaName);
            status.AddInfo("ReduceDomainUserRights for " + dbaName + "... ");
            scriptContent = theScript.VariableManager.PatchVariables2String(drrTemplate);
            theScript.ExecuteNonQueryWithInfo(scriptContent, status);
            status.ExtendLastInfo("\n");
            return true;

        }

       /// <summary>
       /// Switches the server to mixed authentication; SQL Server applies a login-mode change only
       /// after the service restarts. On any error a restart-computer post action is registered and
       /// the exception is rethrown.
       /// </summary>
       public bool SetAuthentificationMixedMode(Script theScript, SetupStatus status)
        {
            try
            {
                // connect to server
                Server server = new Server(GetServerConnectionFromAccount(theScript.AccountName));

                if (!server.Initialize())
                {
                    status.ExtendLastInfo("failed (server '" + theScript.SetupSettings.ServerName + "' not exist)");
                    return false;
                }
                // Already mixed: returns true without calling Alter.
                if (server.Settings.LoginMode == ServerLoginMode.Mixed)
                {
                    status.ExtendLastInfo("Mode is already set. Nothing to do.");
                    return true;
                }
                server.Settings.LoginMode = ServerLoginMode.Mixed;
                server.Settings.Alter();
            }
            catch (Exception)
            {
                status.AddAction(SetupStatus.PostAction.RestartComputer);
                throw;
            }
            return true;

        }


       /// <summary>
       /// Deletes the database's backup history in msdb, then drops the database; a null name is
       /// treated as empty.
       /// </summary>
       public bool RemoveDatabase(Script theScript, SetupStatus status)
        {
            var dbName = theScript.VariableManager.GetVariableValue("GMGVAR(GMGDBName)");
            // Cleanup dbName rows in backuphistory
            var script =
               string.Format("EXEC msdb.dbo.sp_delete_database_backuphistory @database_name = N'{0}'", (dbName ?? string.Empty).Replace("'", "''"));
            ExecuteNonQuery(theScript, script);
            script =
                string.Format("use [{0}]\n DROP DATABASE [{1}]",
                   "master", (dbName ?? string.Empty).Replace("]", "]]"));
            ExecuteNonQuery(theScript, script);
            return true;
        }

        /// <summary>
        /// Restores dbFilePath over databaseName, replacing an existing database and moving its
        /// data and log files into databaseDir; returns false only when SMO cannot initialize the
        /// server.
        /// </summary>
        public bool PerformRestore(Script script, SetupStatus status, string databaseDir, string databaseName, string dbFilePath)
        {
            Server server = new Server(GetServerConnectionFromAccount(script.AccountName));

            if (!server.Initialize())
            {
                status.ExtendLastInfo("failed (server '" + script.SetupSettings.ServerName + "' not exist)");
                return false;
            }

            var deviceItem = new BackupDeviceItem(dbFilePath, DeviceType.File);
            Restore restore = new Restore();
            restore.Action = RestoreActionType.Database;
            restore.Database = databaseName;
            restore.Devices.Add(deviceItem);
            restore.Partial = false;
            restore.ReplaceDatabase = true;

            // Plain concatenation, so databaseDir must end with a separator: "C:\Data\" and "Db1"
            // give C:\Data\Db1.mdf and C:\Data\Db1.ldf.
            string fileDirectory = databaseDir + databaseName;

            string logicalDbName = script.VariableManager.GetVariableValue("GMGVAR(LOGICALDBFILENAME)");

            // The logical names must match those stored in the backup: the data file uses
            // GMGVAR(LOGICALDBFILENAME) and the log file that name plus "_Log"; the restore fails
            // when a named logical file is not in the backup.
            RelocateFile rf = new RelocateFile(logicalDbName, fileDirectory + ".mdf");
            restore.RelocateFiles.Add(rf);

            RelocateFile rf2 = new RelocateFile(logicalDbName + "_Log", fileDirectory + ".ldf");
            restore.RelocateFiles.Add(rf2);
            
            restore.SqlRestore(server);
            

            return true;
        }

        /// <summary>
        /// Exports the configured database's schema and data as a script to
        /// MigrationScripts\Script.sqlce under the app data folder over an exclusive "sa"
        /// connection, returning true when the generator's result has more than one entry.
        /// </summary>
        public bool MakeFinalSqlServerDbMigrationSripts(Script script)
        {
            ServerConnection connection = null;
            try
            {
                connection = CreateExclusiveConnection("MakeFinalSqlServerDbMigrationSripts", string.Empty);

                connection.DatabaseName = script.VariableManager.GetVariableValue("GMGVAR(GMGDBName)");

                using (IRepository rep = new DBConverter.Classes.ServerDBRepository(connection.SqlConnectionObject))
                {
                    //and export the entire database to the result folder
                    string resultPath = Path.Combine(script.VariableManager.GetVariableValue("GMGVAR(AppDataDir)"), "MigrationScripts");

                    try
                    {
                        // An existing export folder is removed first; if that throws, one retry
                        // follows after a one-second pause, and a second failure is ignored.
                        if (Directory.Exists(resultPath))
                            Directory.Delete(resultPath, true);
                    }
                    catch
                    {
                        try
                        {
                            if (Directory.Exists(resultPath))
                            {
                                Thread.Sleep(1000);
                                Directory.Delete(resultPath, true);
                            }
                        }
                        catch
                        {}
                    }
                    
                    // CreateDirectory also succeeds when the folder still exists after a failed
                    // delete.
                    Directory.CreateDirectory(resultPath);

                    string fileName = Path.Combine(resultPath, "Script.sqlce");

                    fileName = Path.GetFullPath(fileName);

                    var g = new DBConverter.Classes.Generator(rep, fileName);

                    return g.ScriptDatabaseToFile(Scope.SchemaData).Count > 1;
                }
            }
            finally
            {
                // Runs even when the export throws; it disconnects and kills the exclusive session
                // so it does not keep the database in use.
                CloseExclusiveConnection(connection, string.Empty);
            }
        }

        /// <summary>
        /// Writes a per-database summary to the status for every database whose name matches the
        /// prefix pattern, switching GMGVAR(GMGDBName) to each one in turn; returns true in all
        /// non-throwing cases.
        /// </summary>
        public bool ShowDatabases(Script theScript, SetupStatus status)
        {
            string switchDeletexystuff = @"SELECT name FROM master.sys.databases where name like 'colorProof%'";
            string selectprintertypes = @"SELECT p.Name, pt.Name as PrinterType, COUNT(p.Name) as JobCount FROM [{0}].[dbo].[Printer] as p, [{0}].[dbo].[PrinterType] as pt, [{0}].[dbo].[Job] as j where p.Type = pt.ID AND p.ID = j.Printer GROUP BY p.Name, pt.Name";
            string selectstandarddetails = @"SELECT COUNT(*) as Anz FROM [{0}].[dbo].[StandardDetails] where Creator = '00000000-0000-0000-0000-000000000000'";
            string selectspotcolors = @"SELECT COUNT(*) as Anz FROM [{0}].[dbo].[SpotColorDetails]  where Creator = '00000000-0000-0000-0000-000000000000'";
            string selectcalibrationStuff = @"SELECT COUNT(*) as Anz FROM [{0}].[dbo].[PrinterCaliContainer] where Creator = '00000000-0000-0000-0000-000000000000'";
            // In T-SQL, SUBSTRING from position 0 with length 4 yields at most the first three
            // characters; LEN ignores trailing spaces, so only frames whose ImageDefXml starts
            // with a non-blank character within its first three are counted, e.g. 'abc…' gives LEN
            // 3.
            string selectframes = @"SELECT Count([ID]) as Anz FROM [{0}].[dbo].[Frame] where LEN(Substring(ImageDefXml,0,4)) > 0";
            // Jobs with such frames and no workflow; the query at 530 is the counterpart for
            // frames with a workflow.
            string selectjobsManualCorrection = @"Select COUNT(*) as Anz from [{0}].[dbo].Job WHERE ID in ( SELECT JobID FROM [{0}].[dbo].[Frame] WHERE WorkflowID is NULL AND LEN(Substring(ImageDefXml,0,4)) > 0 GROUP BY JobID)";
            string selectjobs = @"SELECT COUNT(*) as Anz FROM [{0}].[dbo].[Job]";
            string selectworkflows = @"SELECT COUNT(*) as Anz FROM [{0}].[dbo].[Workflow]";
            string selectfiles = @"SELECT COUNT(*) as Anz FROM [{0}].[dbo].[File]";
            string selecthotfolders = @"SELECT COUNT(*) as Anz FROM [{0}].[dbo].[Hotfolder]";
            string selectjobsWF = @"Select COUNT(*) as Anz from [{0}].[dbo].Job WHERE ID in ( SELECT JobID FROM [{0}].[dbo].[Frame] WHERE WorkflowID is not NULL AND LEN(Substring(ImageDefXml,0,4)) > 0 GROUP BY JobID)";

            // All queries use three-part names, so the missing database switch in
            // ExecuteWithResults does not matter here.
            var switchDeleteResult = theScript.DbEngineAccessor.ExecuteWithResults(theScript, switchDeletexystuff);
            // No matching databases: returns without writing any output.
            if (switchDeleteResult.Tables.Count == 0 || switchDeleteResult.Tables[0].Rows.Count == 0)
            {
                return true;
            }

            DetermineDBVersion determineDBVersion = new DetermineDBVersion();
            DetermineInstallDir determineInstallDir = new DetermineInstallDir();

            foreach (DataRow dr in switchDeleteResult.Tables[0].Rows)
            {
                status.ExtendLastInfo(Environment.NewLine);
                status.ExtendLastInfo(Environment.NewLine);

                string dbName = dr["name"].ToString();

                status.ExtendLastInfo(dbName);
                status.ExtendLastInfo(Environment.NewLine);

                // Overwrites the shared variable, so the version and install-dir steps below act
                // on this database and, after the loop, the variable holds the last listed name.
                theScript.VariableManager.StoreVariableValue("GMGVAR(GMGDBName)", dbName);
                
                determineDBVersion.Execute(theScript, status);
                status.ExtendLastInfo(Environment.NewLine);
                determineInstallDir.Execute(theScript, status);

                DataSet ds = theScript.DbEngineAccessor.ExecuteWithResults(theScript, string.Format(selectfiles, dbName));
                // Each count defaults to "0" and is replaced only when its query returns a row.
                string anzfiles = 0.ToString();
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    anzfiles = ds.Tables[0].Rows[0]["Anz"].ToString();
                }

                status.ExtendLastInfo(Environment.NewLine);
                status.ExtendLastInfo(anzfiles + " Files");

                DataSet dsjobs = theScript.DbEngineAccessor.ExecuteWithResults(theScript, string.Format(selectjobs, dbName));
                string anzjobs = 0.ToString();
                DataSet dsframes = theScript.DbEngineAccessor.ExecuteWithResults(theScript, string.Format(selectframes, dbName));
                string anzframes = 0.ToString();
                DataSet dsjobsC = theScript.DbEngineAccessor.ExecuteWithResults(theScript, string.Format(selectjobsManualCorrection, dbName));
                string anzjobsC = 0.ToString();
                if (dsjobsC != null && dsjobsC.Tables.Count > 0 && dsjobsC.Tables[0].Rows.Count > 0)
                {
                    anzjobsC = dsjobsC.Tables[0].Rows[0]["Anz"].ToString();
                }


                if (dsjobs != null && dsjobs.Tables.Count > 0 && dsjobs.Tables[0].Rows.Count > 0)
                {
                    anzjobs = dsjobs.Tables[0].Rows[0]["Anz"].ToString();
                }
                if (dsframes != null && dsframes.Tables.Count > 0 && dsframes.Tables[0].Rows.Count > 0)
                {
                    anzframes = dsframes.Tables[0].Rows[0]["Anz"].ToString();
                }

                status.ExtendLastInfo(Environment.NewLine);
                status.ExtendLastInfo(anzframes + " ImageFrames in " + anzjobs + " Jobs, " + anzjobsC + " Manual Jobs");


                // Printers are joined to Job, so a printer without jobs produces no row and is not
                // listed.
                string printerString = string.Format(selectprintertypes, dbName);
                DataSet dsprinters = theScript.DbEngineAccessor.ExecuteWithResults(theScript, printerString);
                if (dsprinters != null && dsprinters.Tables.Count > 0 && dsprinters.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow drprinter in dsprinters.Tables[0].Rows)
                    {
                        status.ExtendLastInfo(Environment.NewLine);
                        status.ExtendLastInfo("Printer \"" + drprinter["Name"] + "\" is a " + drprinter["PrinterType"] + " with " + drprinter["JobCount"] + " Jobs");
                    }
                }

                // COUNT(*) always yields one row, so these lines are written for every database,
                // possibly with a count of 0.
                DataSet dsstd = theScript.DbEngineAccessor.ExecuteWithResults(theScript, string.Format(selectstandarddetails, dbName));
                if (dsstd != null && dsstd.Tables.Count > 0 && dsstd.Tables[0].Rows.Count > 0)
                {
                    status.ExtendLastInfo(Environment.NewLine);
                    status.ExtendLastInfo("Custom StandardDetails: " + dsstd.Tables[0].Rows[0]["Anz"]);
                }

                DataSet dssp = theScript.DbEngineAccessor.ExecuteWithResults(theScript, string.Format(selectspotcolors, dbName));
                if (dssp != null && dssp.Tables.Count > 0 && dssp.Tables[0].Rows.Count > 0)
                {
                    status.ExtendLastInfo(Environment.NewLine);
                    status.ExtendLastInfo("Custom SpotColorDetails: " + dssp.Tables[0].Rows[0]["Anz"]);
                }

                DataSet dscali = theScript.DbEngineAccessor.ExecuteWithResults(theScript, string.Format(selectcalibrationStuff, dbName));
                if (dscali != null && dscali.Tables.Count > 0 && dscali.Tables[0].Rows.Count > 0)
                {
                    status.ExtendLastInfo(Environment.NewLine);
                    status.ExtendLastInfo("Custom CalibrationSetDetails: " + dscali.Tables[0].Rows[0]["Anz"]);
                }


                string anzworkflows = 0.ToString();
                string anzHF = 0.ToString();     
                string anzJobsWF = 0.ToString();
                DataSet dsWFs = theScript.DbEngineAccessor.ExecuteWithResults(theScript, string.Format(selectworkflows, dbName));
                DataSet dsHFs = theScript.DbEngineAccessor.ExecuteWithResults(theScript, string.Format(selecthotfolders, dbName));
                DataSet dsJobsWF = theScript.DbEngineAccessor.ExecuteWithResults(theScript, string.Format(selectjobsWF, dbName));
               

                if (dsWFs != null && dsWFs.Tables.Count > 0 && dsWFs.Tables[0].Rows.Count > 0)
                {
                    anzworkflows = dsWFs.Tables[0].Rows[0]["Anz"].ToString();
                }

                if (dsHFs != null && dsHFs.Tables.Count > 0 && dsHFs.Tables[0].Rows.Count > 0)
                {
                    anzHF = dsHFs.Tables[0].Rows[0]["Anz"].ToString();
                }

                if (dsJobsWF != null && dsJobsWF.Tables.Count > 0 && dsJobsWF.Tables[0].Rows.Count > 0)
                {
                    anzJobsWF = dsJobsWF.Tables[0].Rows[0]["Anz"].ToString();
                }

                status.ExtendLastInfo(Environment.NewLine);
                status.ExtendLastInfo(anzworkflows + " Workflows in " + anzHF + " Hotfolders with " + anzJobsWF + " Jobs");
            }

            status.ExtendLastInfo(Environment.NewLine);
            status.ExtendLastInfo(Environment.NewLine);

            return true;
        }

        public bool RestoreFinalSqlServerDbMigrationSriptsToSqlCompact(string appDataDirectory, string dbName, string accountName)
        {
            // SQL Compact operations are rejected by this engine; 686 and 691 follow the same
            // rule.
            throw new NotSupportedException("Not supported for SQL Server.");
        }

        public string PrepareFileTableCleanupSelectQuery(string dbName)
        {
            // Selects File rows no FileImage references and that have no hotfolder path.
            return string.Format("USE [{0}]\n ", dbName) +
                   "SELECT [ID], [FilePathName], [URL]"
                   + "FROM [dbo].[File] WHERE (ID NOT IN "
                   + "(SELECT [FileID] FROM [dbo].[FileImage]) AND "
                   + "[HotfolderPath] IS NULL)";
        }

        public string PrepareFileTableDeleteQuery(string dbName, Guid fileId)
        {
            // The Guid is formatted in its default hyphenated form and compared as a quoted
            // literal.
            return string.Format("USE [{0}]\n DELETE FROM [dbo].[File] WHERE ID = '{1}'", dbName, fileId);
        }

        public string GetHibernateConnectionString(string appDataDirectory, string dbName, string accountName,
                                                   string password)
        {
            // Targets the local named instance with SQL authentication; the values are inserted
            // unescaped.
            return string.Format("Data Source=(local)\\QUARORIO;Initial Catalog={0};User ID={1};Password={2}", dbName,
                                 accountName, password);
        }

        public bool CreateSqlCompactDatabase(string appDataDirectory, string dbName, string accountName)
        {
            throw new NotSupportedException("Not supported for SQL Server.");
        }

        public string GetSqlCeConnectionStringForEntityFramework(string appDataDirectory, string dbName, string accountName)
        {
            throw new NotSupportedException("Not supported for SQL Server.");
        }

        public string GetHibernateDialectString()
        {
            // The NHibernate dialect and driver class names (also at 701) match the SQL Server
            // client used throughout this class.
            return "NHibernate.Dialect.MsSql2005Dialect";
        }

        public string GetHibernateDriverString()
        {
            return "NHibernate.Driver.SqlClientDriver";
        }

        public ISqlScriptWriter GetRepairSqlScriptWriter(string filePath)
        {
            // Each call returns a new writer for the given path.
            return new SqlServerScriptWriter(filePath);
        }

        public event SqlInfoMessageEventWrapperHandler InfoMessage;

        private void OnInfoMessage(string message)
        {
            // Without subscribers the message is dropped.
            if (InfoMessage != null)
                InfoMessage(this, new SqlInfoMessageEventWrapperArgs(message));
        }

        #region Private methods

        /// <summary>
        /// Registers or replaces the connection for a user name without opening it; the first
        /// lookup opens it. If the ServerConnection constructor throws, the failure is logged and
        /// any earlier connection for that user stays in place.
        /// </summary>
        public void InitConnection(SetupStatus status, string serverName, string username, string password)
        {
            ServerConnection connection = null;
            try
            {
                connection = new ServerConnection(serverName, username, password);
            }
            catch (Exception)
            {
                status.AddInfo("InitConnection failed: " + serverName + " " + username);
                return;
            }

            if (!_accountName2ServerConnection.ContainsKey(username))
                _accountName2ServerConnection.Add(username, null);
            
            _accountName2ServerConnection[username] = connection;
            _accountName2ServerConnection[username].ApplicationName = "DbSetup";
        }

        public string GetDatabaseVersion(string dbName)
        {
            ServerConnection connection = null;
            try
            {
                // A short-lived "sa" connection is used instead of an account connection; the
                // finally block disconnects it and kills its server process.
                connection = CreateExclusiveConnection("GetDatabaseVersion", string.Empty);
                return SelectDatabaseVersion(connection, dbName);
            }
            finally
            {
                CloseExclusiveConnection(connection, string.Empty);
            }
        }

        /// <summary>
        /// Returns false only when the service is not installed on the local machine; otherwise it
        /// starts the service if stopped, and exceptions from that start propagate to the caller.
        /// </summary>
        public bool IsServiceAvailable(string dbName, SetupStatus status)
        {
            // check if SQL server is running
            var sqlServiceController =
                ServiceController.GetServices("localhost").FirstOrDefault(s => s.ServiceName == "MSSQL$QUARORIO");

            if (sqlServiceController == null)
                return false;

            // if sql server has been stopped but not exited wait until this has been done
            EnsureServiceStartedAndReady(dbName, status);

            return true;
        }

        private void ClearConnections()
        {
            // Clearing the pools before the map releases physical connections the dropped
            // ServerConnection objects may still hold.
            SqlConnection.ClearAllPools();
            _accountName2ServerConnection.Clear();
        }

        private ServerConnection CreateExclusiveConnection(string reason, string password)
        {
            // An empty password falls back to a fixed "sa" password.
            if (string.IsNullOrEmpty(password))
                password = "<sa-password>";

            var connection = new ServerConnection(@"(local)\QUARORIO", "sa", password);
            
            // A non-empty reason gains a leading space, and the prefix already ends in one, so
            // "KillProcess" yields the application name "DbSetup  KillProcess" with two spaces.
            if (!string.IsNullOrEmpty(reason))
                reason = " " + reason;

            // We need some information about our use
            connection.ApplicationName = "DbSetup " + reason;
            return connection;
        }

        /// <summary>
        /// Disconnects the connection and then kills its server process through a second "sa"
        /// connection, since a lingering session blocks the exclusive access a restore needs. A
        /// null connection is ignored, and kill errors are swallowed.
        /// </summary>
        private void CloseExclusiveConnection(ServerConnection connection, string password)
        {
            if (connection == null)
                return;

            connection.Disconnect();
            
            // Kill connection process, because otherwise we got errors during 
            // restoring the database
            // "EXCLUSIVE" access could not be obtained because the database is in use.
            try
            {
                var handleServer = CreateExclusiveConnection("KillProcess", password);
                var server = new Server(handleServer);
                server.KillProcess(connection.ProcessID);
                SqlConnection.ClearAllPools();
            }
            catch {}
        }

        /// <summary>
        /// Logs in as "sa" with the old password, turns off policy checking and sets the fixed "sa"
        /// password; any failure, such as the old password no longer matching, is ignored.
        /// </summary>
        void ResetPassword(string oldPassword)
        {
            ServerConnection connection = null;
            try
            {
                connection = CreateExclusiveConnection("ResetPassword", oldPassword);

                string script = string.Format("ALTER LOGIN [{0}] WITH CHECK_POLICY = OFF\n", "sa");
                script += string.Format("ALTER LOGIN [{0}] WITH PASSWORD = '{1}' OLD_PASSWORD = '{2}'", "sa", "<sa-password>", oldPassword);

                connection.ExecuteNonQuery(script);
            }
            catch{}
            finally
            {
                CloseExclusiveConnection(connection, oldPassword);
            }
        }

        protected override DataSet ExecuteWithResults(object connection, string select, string database)
        {
            // Prefixes a switch to the requested database before running the select on the SMO
            // connection.
            select = string.Format("use [{0}]\n", database) + select;
            return (connection as ServerConnection).ExecuteWithResults(select);
        }

        private ServerConnection GetServerConnectionFromAccount(string theAccountName)
        {
            ServerConnection connection;
            // A known account is reconnected when it does not report itself open, so callers
            // always receive a connected object.
            if (_accountName2ServerConnection.TryGetValue(theAccountName, out connection))
            {
                // Reconnect if needed
                if (!connection.IsOpen)
                    connection.Connect();

                return connection;
            }

            // Builds a list of every registered account, one per line, for the error message.
            string availableAccounts = string.Empty;
            foreach (var pair in _accountName2ServerConnection)
                availableAccounts += pair.Key + "\n";

            throw new Exception(string.Format("Account '{0}' is unknown. Known accounts are: {1}\n", theAccountName, availableAccounts));
        }

        private void EnsureServiceStartedAndReady(string dbName, SetupStatus status)
        {
            var svc = new ServiceController("MSSQL$QUARORIO");
            // Any state other than Stopped or StopPending, such as Running or StartPending, counts
            // as started: the "sa" password is reset and the method returns without starting the
            // service or waiting for readiness.
            if (!svc.Status.Equals(ServiceControllerStatus.Stopped) && !svc.Status.Equals(ServiceControllerStatus.StopPending))
            {
                // Reset password 
                ResetPassword("<previous-sa-password>");
                if (status != null)
                {
                    status.AddInfo("EnsureDbAccessStartedAndReady: SQL Server not stopped");
                }
                else
                    Console.WriteLine("EnsureDbAccessStartedAndReady: SQL Server not stopped.");
                return;
            }
            // A null status is allowed; messages then go to the console.
            if (status == null)
                Console.WriteLine("Starting SQL Server (QUARORIO) service. ");
            else
                status.ExtendLastInfo("Starting SQL Server (QUARORIO) service. ");

            svc.Start();
            try
            {
                Exception ex = null;
                var dbVersion = string.Empty;
                // Waits up to two minutes for Running; a timeout throws and is wrapped by the
                // catch below.
                svc.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0,2,0));
                bool testOkay = false;

                for (int idx = 0; idx < MaxTestServerIteration; idx++)
                {
                    // alter tolarance, but skip if nothing helps
                    var withoutDbAccepted = ((MaxTestServerIteration/(idx + 1)) >= 2);

                    if (!TestSqlServerIsReady(withoutDbAccepted, status, dbName, out ex, out dbVersion))
                    {
                        if (status != null)
                            status.AddInfo(string.Format("TestSQLServerIsReady false {0}", idx));
                        Thread.Sleep(SleepMilliSecAfterServerRestart);
                        continue;
                    }
                    if (status != null)
                        status.AddInfo(string.Format("TestSQLServerIsReady true {0}", idx));
                    testOkay = true; 
                    break;
                }
                if (!testOkay)
                    throw new Exception("Can start 'SQL Server (QUARORIO)' but cannot connect to database.", ex);
            
            }
            catch (Exception ex)
            {
                throw new Exception("Cannot start 'SQL Server (QUARORIO)' service.", ex);
            }
        }

        /// <summary>
        /// Finds the logins mapped to LocalSystem (S-1-5-18) and to Builtin Administrators and
        /// stores their names in GMGVAR(NTAdmin) and GMGVAR(BULITINAdmin).
        /// </summary>
        private void DetermineWindowsAccounts(Server server, Script theScript, SetupStatus status)
        {
            foreach (Login login in server.Logins)
            {
                // Logins without a SID, or with one too short to parse, are skipped.
                if (login.Sid == null || login.Sid.Length < 2)
                {
                    continue;
                }
                // A binary Windows SID starts with revision byte 1, so only logins whose SID looks
                // like a Windows SID are parsed.
                if (login.Sid[0] == 1)
                {
                    try
                    {
                        // The SecurityIdentifier constructor throws on malformed binary data; such
                        // a login is logged and skipped.
                        SecurityIdentifier securityIdentifier = new SecurityIdentifier(login.Sid, 0);
                        if (securityIdentifier.Value == "S-1-5-18")
                        {
                            theScript.VariableManager.StoreVariableValue("GMGVAR(NTAdmin)", login.Name);
                        }
                    }
                    catch (Exception ex)
                    {
                        status.ExtendLastInfo(ex.Message);
                        continue;
                    }
                    try
                    {
                        SecurityIdentifier sid = new SecurityIdentifier(login.Sid, 0);

                        SecurityIdentifier adminSid = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
                        // Compares against the well-known Builtin Administrators SID,
                        // S-1-5-32-544.
                        if (sid == adminSid)
                        {
                            theScript.VariableManager.StoreVariableValue("GMGVAR(BULITINAdmin)", login.Name);
                        }
                    }
                    catch (Exception ex)
                    {
                        status.ExtendLastInfo(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// One readiness probe: resets the "sa" password, then runs the version query over a fresh
        /// "sa" connection. Returns true when it succeeds; on failure it returns
        /// trueOnNotExistingDb only if the server answers and the database is absent, and false
        /// otherwise. The last error is returned through exOut.
        /// </summary>
        private bool TestSqlServerIsReady(bool trueOnNotExistingDb, SetupStatus status, string dbName, out Exception exOut, out string dbVersion)
        {
            ServerConnection connection = null;
            Server server = null;
            exOut = null;
            dbVersion = string.Empty;

            try
            {
                ResetPassword("<previous-sa-password>");
                connection = CreateExclusiveConnection("TestSQLServerIsReady", string.Empty);
                server = new Server(connection);
                dbVersion = SelectDatabaseVersion(connection, dbName);
                return true;
            }
            catch (Exception ex)
            {
                if (status != null)
                    status.AddInfo("TestSQLServerIsReady exception: " + ex.Message);
                exOut = ex;
                
                // No server object means setup failed before any query ran, so the probe counts as
                // failed.
                if (server == null || connection == null)
                    return false;

                // The database exists, so the version query failed for another reason and the
                // server is not yet ready.
                if (server.Databases[dbName] != null)
                    return false;
                                
                if(trueOnNotExistingDb)
                    return true;

                return false;
            }
            finally
            {
                // Runs on every path, so each probe's exclusive session is closed and killed
                // before the next.
                CloseExclusiveConnection(connection, string.Empty);
            }
        }

        #endregion
    }
}
