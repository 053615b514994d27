using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using DBBraraNex5_0_0.DbAdaption;
using DBValueCompare;

namespace DbSetup.ScriptEngine
{
    /// <summary>
    /// Common part of the engine accessors of the file databases (SQLite, SQL Compact): the
    /// database file lies in the application data directory as "name.extension"; backup, restore
    /// and removal work on that file. Every statement opens its own connection, so Connect and
    /// Disconnect hold nothing.
    /// </summary>
    internal abstract class EngineAccessorBase : IDbEngineAccessor
    {
        public abstract string BackupFileExtension { get; }
        public abstract string DBFileExtension { get; }

        /// <summary>
        /// The file engines send no info messages.
        /// </summary>
        public event SqlInfoMessageEventWrapperHandler InfoMessage;

        public virtual void Connect()
        {
            // Each statement opens and closes its own connection to the database file.
        }

        public virtual void Disconnect()
        {
            // See Connect: there is no connection kept between statements.
        }

        /// <summary>
        /// Example: ("C:\Data", "colorProof") gives C:\Data\colorProof.db for SQLite.
        /// </summary>
        protected string CreateDatabaseFilePath(string appDataDirectory, string dbName)
        {
            return Path.Combine(appDataDirectory ?? string.Empty, dbName + "." + DBFileExtension);
        }

        public abstract string GetConnectionString(string appDataDirectory, string dbName, string accountName, string password);
        public abstract string GetDataSource(string appDataDirectory, string dbName);
        public abstract ConnectionState GetConnectionState(Script theScript);
        public abstract void Open(Script theScript);
        public abstract void Close(Script theScript);
        public abstract bool HaveConnection(Script theScript, SetupStatus status, string dbName, int tryCount);
        public abstract IDbAdaption Adaption { get; }
        public abstract int ExecuteNonQuery(Script theScript, string sqlCommand, IEnumerable<DbParameter> parameters = null);
        public abstract DataSet ExecuteWithResults(Script theScript, string sqlCommand, IEnumerable<DbParameter> parameters = null);
        protected abstract DataSet ExecuteWithResults(object connection, string select, IEnumerable<DbParameter> parameters = null);
        public abstract string GetDatabaseDataPath(string accountName);
        public abstract bool DetermineDbVersion(Script theScript, SetupStatus status);
        public abstract string SelectDatabaseVersion(Script theScript, string database);
        public abstract ISqlScriptWriter GetRepairSqlScriptWriter(string filePath);
        public abstract bool ShowDatabases(Script theScript, SetupStatus status);
        public abstract bool CreateDatabase(string appDataDirectory, string dbName, string accountName);
        public abstract void DisableChangeTracking(Script theScript, string tableName);

        /// <summary>
        /// The version the database records about itself: Info of the InfoDetails row with the
        /// key DbVersion (RecogniseNewVersion writes it); empty when there is none.
        /// </summary>
        protected string SelectDatabaseVersion(object connection)
        {
            DataSet ds = ExecuteWithResults(connection, "SELECT Info FROM InfoDetails WHERE DetailsKey = @key",
                new[] { Adaption.CreateParameter("@key", SqlDbType.NVarChar, "DbVersion") });
            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0 || ds.Tables[0].Rows[0][0] is DBNull)
                return string.Empty;
            return Convert.ToString(ds.Tables[0].Rows[0][0]).Trim();
        }

        /// <summary>
        /// Stores the version of the open database in GMGVAR(DBVERSION); GMGVAR(DBVERSIONBEFOREUPDATE)
        /// keeps the first version seen in this run. Both are global variables.
        /// </summary>
        protected bool DetermineDbVersion(object connection, Script theScript, SetupStatus status)
        {
            string version = SelectDatabaseVersion(connection);
            theScript.VariableManager.SetOnlyGlobalVariable(VariableConstants.DBVERSION_VAR);
            theScript.VariableManager.SetOnlyGlobalVariable(VariableConstants.DBVERSIONBEFOREUPDATE_VAR);
            VariableManager variables = theScript.SetupSettings.VariableManager;
            variables.StoreVariableValue(VariableConstants.DBVERSION_VAR, version);
            if (string.IsNullOrEmpty(variables.GetVariableValue(VariableConstants.DBVERSIONBEFOREUPDATE_VAR)))
                variables.StoreVariableValue(VariableConstants.DBVERSIONBEFOREUPDATE_VAR, version);
            status.CurrentVersion = version;
            return true;
        }

        /// <summary>
        /// Copies the database file to GMGVAR(DBOUTFILE) when given (-out), else into
        /// GMGVAR(CURRENTBACKUP) (a folder, created when missing) as "name.backupextension"; a
        /// missing database file is no error, there is nothing to save.
        /// </summary>
        public virtual bool PerformBackup(Script theScript, SetupStatus status)
        {
            string appDataDir = theScript.VariableManager.GetVariableValue(VariableConstants.APPDATA_DIR_VAR);
            string dbName = theScript.VariableManager.GetVariableValue(VariableConstants.DBNAME_VAR);
            string dbFilePath = CreateDatabaseFilePath(appDataDir, dbName);
            if (!File.Exists(dbFilePath))
            {
                status.AddInfo("No database file " + dbFilePath + " to back up. ");
                return true;
            }
            string backupDir = theScript.VariableManager.PatchVariables2String(theScript.VariableManager.GetVariableValue(VariableConstants.CURRENTBACKUP_VAR));
            if (string.IsNullOrEmpty(backupDir))
                backupDir = appDataDir;
            try
            {
                string backupFile = theScript.VariableManager.PatchVariables2String(theScript.VariableManager.GetVariableValue(VariableConstants.DBOUTFILEVARIABLE));
                if (string.IsNullOrEmpty(backupFile))
                    backupFile = Path.Combine(backupDir, dbName + "." + BackupFileExtension);
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(backupFile)));
                File.Copy(dbFilePath, backupFile, true);
                status.AddInfo("Backup written to " + backupFile + ". ");
                return true;
            }
            catch (Exception e)
            {
                status.AddInfo("Backup failed!");
                status.AddInfo(e);
                return false;
            }
        }

        /// <summary>
        /// Replaces the database file in databaseDir by the backup file.
        /// </summary>
        public virtual bool PerformRestore(Script theScript, SetupStatus status, string databaseDir, string databaseName, string backupFile)
        {
            string dbFilePath = CreateDatabaseFilePath(databaseDir, databaseName);
            File.Copy(backupFile, dbFilePath, true);
            return true;
        }

        public virtual bool RemoveDatabase(Script theScript, SetupStatus status)
        {
            string dbFilePath = CreateDatabaseFilePath(theScript.VariableManager.GetVariableValue(VariableConstants.APPDATA_DIR_VAR),
                theScript.VariableManager.GetVariableValue(VariableConstants.DBNAME_VAR));
            if (File.Exists(dbFilePath))
                File.Delete(dbFilePath);
            return true;
        }
    }
}
