/*
 * Abstracts a database engine for the setup script engine. It builds connection strings and data
 * sources, opens and closes the connection tied to a Script, and runs SQL either as a non-query or
 * as a DataSet with results. It also covers backup, restore, creation, removal and version lookup,
 * and it exposes engine info messages through the wrapper event. Most members take the running
 * Script, and the setup steps also take a SetupStatus.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using DBBraraNex5_0_0.DbAdaption;
using DBValueCompare;

namespace DbSetup.ScriptEngine
{
    public interface IDbScriptEngineAccessor
    {
        string BackupFileExtension { get; }
        string DBFileExtension { get; }

        event SqlInfoMessageEventWrapperHandler InfoMessage;

        string GetConnectionString(string appDataDirectory, string dbName, string accountName, string password);
        string GetDataSource(string appDataDirectory, string dbName);
        ConnectionState GetConnectionState(Script theScript);
        void Open(Script theScript);
        void Close(Script theScript);
        bool HaveConnection(Script theScript, SetupStatus status, string dbName, int tryCount);

        IDbAdaption Adaption { get; }

        /// <summary>
        /// The parameters argument defaults to null, so callers can pass plain SQL text without
        /// building a parameter list.
        /// </summary>
        int ExecuteNonQuery(Script theScript, string sqlCommand, IEnumerable<DbParameter> parameters = null);
        DataSet ExecuteWithResults(Script theScript, string sqlCommand, IEnumerable<DbParameter> parameters = null);
        string GetDatabaseDataPath(string accountName);
        bool DetermineDbVersion(Script theScript, SetupStatus status);
        string SelectDatabaseVersion(Script theScript, string database);
        ISqlScriptWriter GetRepairSqlScriptWriter(string filePath);
        bool ShowDatabases(Script theScript, SetupStatus status);
        bool PerformBackup(Script theScript, SetupStatus status);
        bool PerformRestore(Script theScript, SetupStatus status, string databaseDir, string databaseName, string backupFile);
        bool CreateDatabase(string appDataDirectory, string dbName, string accountName);
        bool RemoveDatabase(Script theScript, SetupStatus status);
        void DisableChangeTracking(Script theScript, string tableName);
    }
}
