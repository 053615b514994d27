// Stand-in for SQL Server Compact (System.Data.SqlServerCe), which no registry serves here.
// Every class hands its work on to SQLite (System.Data.SQLite): a Compact connection opens the same
// file (".sdf" or other) as a SQLite database. Only the members the program calls are present.
// Change tracking is kept in two small tables of its own (__SqlCeTracking, __SqlCeSequence);
// SQLite sends no info messages, so InfoMessage is never raised.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Each Compact class here wraps its SQLite counterpart. A connection holds an inner
    /// SQLiteConnection, which is rebuilt whenever the connection string is set. A command copies
    /// its text, transaction and parameters into a fresh SQLiteCommand on every execution. A reader
    /// owns that command and disposes it on close. A SQLiteException thrown at any call is rethrown
    /// through SqlCeException.From. A transaction bumps the one-row sequence table the first time
    /// its CurrentTransactionBsn is read, and GetLastCommittedCsn reads that value back.
    /// </summary>
    public enum CommitMode { Immediate }

    [Flags]
    public enum TrackingOptions
    {
        None = 0,
        Insert = 1,
        Update = 2,
        Delete = 4,
        StoreDeleteKeys = 8,
        StoreDeleteData = 16,
        StoreUpdateKeys = 32,
    }

    public enum TrackingKeyType { None, PrimaryKey }

    public enum PurgeType { None, TimeBased }

    public delegate void SqlCeInfoMessageEventHandler(object sender, SqlCeInfoMessageEventArgs e);

    public sealed class SqlCeInfoMessageEventArgs : EventArgs
    {
        public SqlCeInfoMessageEventArgs(SqlCeErrorCollection errors) { Errors = errors; }
        public SqlCeErrorCollection Errors { get; }
    }

    public sealed class SqlCeError
    {
        public SqlCeError(string message) { Message = message; }
        public string Message { get; }
        public override string ToString() => Message;
    }

    public sealed class SqlCeErrorCollection : IEnumerable
    {
        private readonly List<SqlCeError> _errors = new List<SqlCeError>();
        internal void Add(SqlCeError error) => _errors.Add(error);
        public IEnumerator GetEnumerator() => _errors.GetEnumerator();
    }

    public class SqlCeException : DbException
    {
        public SqlCeException(string message, int nativeError, Exception inner) : base(message, inner)
        {
            NativeError = nativeError;
            Errors = new SqlCeErrorCollection();
            Errors.Add(new SqlCeError(message));
        }
        public int NativeError { get; }
        public SqlCeErrorCollection Errors { get; }

        /// <summary>A SQLite error seen as Compact sees it: a locked table is a lock timeout,
        /// a busy file is "file in use" (25035).</summary>
        internal static SqlCeException From(SQLiteException e)
        {
            var code = (SQLiteErrorCode)(0xff & e.ErrorCode);
            if (code == SQLiteErrorCode.Locked)
                return new SqlCeLockTimeoutException(e.Message, e.ErrorCode, e);
            // Any failure other than a busy file keeps SQLite's full error code as NativeError, so
            // code that tests for Compact's own native error numbers can only ever match 25035.
            return new SqlCeException(e.Message, code == SQLiteErrorCode.Busy ? 25035 : e.ErrorCode, e);
        }
    }

    public class SqlCeLockTimeoutException : SqlCeException
    {
        public SqlCeLockTimeoutException(string message, int nativeError, Exception inner) : base(message, nativeError, inner) { }
    }

    public sealed class SqlCeProviderFactory : DbProviderFactory
    {
        public static readonly SqlCeProviderFactory Instance = new SqlCeProviderFactory();
        public override DbConnection CreateConnection() => new SqlCeConnection();
        public override DbCommand CreateCommand() => new SqlCeCommand();
        public override DbParameter CreateParameter() => new SqlCeParameter();
        public override DbDataAdapter CreateDataAdapter() => new SqlCeDataAdapter();
    }

    public sealed class SqlCeConnection : DbConnection
    {
        private string _connectionString = string.Empty;
        internal SQLiteConnection Inner { get; private set; }

        public SqlCeConnection() { }
        public SqlCeConnection(string connectionString) { ConnectionString = connectionString; }

        public event SqlCeInfoMessageEventHandler InfoMessage;

        /// <summary>The database file a Compact connection string names, or null.</summary>
        internal static string DataSourceOf(string connectionString)
        {
            var source = new DbConnectionStringBuilder { ConnectionString = connectionString ?? string.Empty };
            foreach (string key in new[] { "Data Source", "DataSource" })
            {
                if (source.TryGetValue(key, out object path))
                    return Convert.ToString(path);
            }
            return null;
        }

        /// <summary>Compact keys that SQLite does not know (password, size limits, modes) are left out.</summary>
        internal static string ToSQLite(string connectionString)
        {
            string path = DataSourceOf(connectionString);
            if (path == null)
                throw new ArgumentException("The connection string names no data source", nameof(connectionString));
            return new SQLiteConnectionStringBuilder { DataSource = path }.ConnectionString;
        }

        public override string ConnectionString
        {
            get => _connectionString;
            set
            {
                _connectionString = value ?? string.Empty;
                Inner?.Dispose();
                Inner = _connectionString.Length == 0 ? null : new SQLiteConnection(ToSQLite(_connectionString));
            }
        }

        public override string Database => Inner?.Database ?? string.Empty;
        public override string DataSource => DataSourceOf(_connectionString) ?? string.Empty;
        public override string ServerVersion => Inner?.ServerVersion ?? string.Empty;
        public override ConnectionState State => Inner?.State ?? ConnectionState.Closed;

        public override void ChangeDatabase(string databaseName) => throw new NotSupportedException("SQL Server Compact has one database per file");

        public override void Open()
        {
            if (Inner == null) throw new InvalidOperationException("The ConnectionString property has not been initialized.");
            try { Inner.Open(); }
            catch (SQLiteException e) { throw SqlCeException.From(e); }
        }

        public override void Close() => Inner?.Close();

        public new SqlCeTransaction BeginTransaction() => (SqlCeTransaction)BeginDbTransaction(IsolationLevel.Unspecified);

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            try
            {
                var level = isolationLevel == IsolationLevel.Unspecified ? IsolationLevel.Serializable : isolationLevel;
                return new SqlCeTransaction(this, Inner.BeginTransaction(level));
            }
            catch (SQLiteException e) { throw SqlCeException.From(e); }
        }

        public new SqlCeCommand CreateCommand() => new SqlCeCommand(null, this);
        protected override DbCommand CreateDbCommand() => CreateCommand();

        protected override void Dispose(bool disposing)
        {
            if (disposing) { Inner?.Dispose(); Inner = null; }
            base.Dispose(disposing);
        }
    }

    public sealed class SqlCeTransaction : DbTransaction
    {
        private readonly SqlCeConnection _connection;
        internal SQLiteTransaction Inner { get; }
        private long? _bsn;

        internal SqlCeTransaction(SqlCeConnection connection, SQLiteTransaction inner)
        {
            _connection = connection;
            Inner = inner;
        }

        protected override DbConnection DbConnection => _connection;
        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;

        /// <summary>The sequence number this transaction commits under (one past the last committed one).</summary>
        public long CurrentTransactionBsn
        {
            get
            {
                if (_bsn == null)
                    _bsn = SqlCeChangeTracking.NextSequence(_connection, this);
                return _bsn.Value;
            }
        }

        public override void Commit()
        {
            try { Inner.Commit(); }
            catch (SQLiteException e) { throw SqlCeException.From(e); }
        }

        /// <summary>SQLite writes a commit through at once, so both modes commit the same way.</summary>
        public void Commit(CommitMode mode) => Commit();

        public override void Rollback() => Inner.Rollback();

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class SqlCeParameter : DbParameter
    {
        private SqlDbType _sqlDbType = SqlDbType.NVarChar;
        private DbType _dbType = DbType.String;

        public SqlCeParameter() { }
        /// <summary>
        /// Only DbType is inferred from the value here, and SqlDbType stays NVarChar. The real
        /// SqlCeParameter infers its SqlDbType from the value's type as well.
        /// </summary>
        public SqlCeParameter(string name, object value) { ParameterName = name; Value = value; if (value != null && !(value is DBNull)) DbType = TypeOf(value); }
        public SqlCeParameter(string name, SqlDbType type) { ParameterName = name; SqlDbType = type; }

        private static DbType TypeOf(object value)
        {
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Boolean: return DbType.Boolean;
                case TypeCode.Byte: return DbType.Byte;
                case TypeCode.Int16: return DbType.Int16;
                case TypeCode.Int32: return DbType.Int32;
                case TypeCode.Int64: return DbType.Int64;
                case TypeCode.Single: return DbType.Single;
                case TypeCode.Double: return DbType.Double;
                case TypeCode.Decimal: return DbType.Decimal;
                case TypeCode.DateTime: return DbType.DateTime;
                case TypeCode.String: return DbType.String;
            }
            if (value is Guid) return DbType.Guid;
            if (value is byte[]) return DbType.Binary;
            return DbType.Object;
        }

        public SqlDbType SqlDbType
        {
            get => _sqlDbType;
            set
            {
                _sqlDbType = value;
                switch (value)
                {
                    case SqlDbType.BigInt: _dbType = DbType.Int64; break;
                    case SqlDbType.Bit: _dbType = DbType.Boolean; break;
                    case SqlDbType.Int: _dbType = DbType.Int32; break;
                    case SqlDbType.SmallInt: _dbType = DbType.Int16; break;
                    case SqlDbType.TinyInt: _dbType = DbType.Byte; break;
                    case SqlDbType.Float: _dbType = DbType.Double; break;
                    case SqlDbType.Real: _dbType = DbType.Single; break;
                    case SqlDbType.Decimal: case SqlDbType.Money: case SqlDbType.SmallMoney: _dbType = DbType.Decimal; break;
                    case SqlDbType.DateTime: case SqlDbType.SmallDateTime: _dbType = DbType.DateTime; break;
                    case SqlDbType.UniqueIdentifier: _dbType = DbType.Guid; break;
                    case SqlDbType.Binary: case SqlDbType.VarBinary: case SqlDbType.Image: case SqlDbType.Timestamp: _dbType = DbType.Binary; break;
                    default: _dbType = DbType.String; break;
                }
            }
        }

        /// <summary>
        /// Setting DbType here leaves SqlDbType unchanged, unlike the real parameter, which keeps
        /// the two types in step.
        /// </summary>
        public override DbType DbType { get => _dbType; set => _dbType = value; }
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }
        public override void ResetDbType() { _sqlDbType = SqlDbType.NVarChar; _dbType = DbType.String; }

        internal SQLiteParameter ToSQLite() => new SQLiteParameter(ParameterName, DbType, SourceColumn) { Value = Value ?? DBNull.Value, Direction = Direction, Size = Size };
    }

    public sealed class SqlCeParameterCollection : DbParameterCollection
    {
        private readonly List<SqlCeParameter> _items = new List<SqlCeParameter>();

        public SqlCeParameter Add(SqlCeParameter value) { _items.Add(value); return value; }

        public override int Add(object value) { _items.Add((SqlCeParameter)value); return _items.Count - 1; }
        public override void AddRange(Array values) { foreach (object v in values) Add(v); }
        public override void Clear() => _items.Clear();
        public override bool Contains(object value) => _items.Contains(value as SqlCeParameter);
        public override bool Contains(string value) => IndexOf(value) >= 0;
        public override void CopyTo(Array array, int index) => ((ICollection)_items).CopyTo(array, index);
        public override int Count => _items.Count;
        public override IEnumerator GetEnumerator() => _items.GetEnumerator();
        public override int IndexOf(object value) => _items.IndexOf(value as SqlCeParameter);
        public override int IndexOf(string parameterName) => _items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
        public override void Insert(int index, object value) => _items.Insert(index, (SqlCeParameter)value);
        public override bool IsFixedSize => false;
        public override bool IsReadOnly => false;
        public override bool IsSynchronized => false;
        public override void Remove(object value) => _items.Remove(value as SqlCeParameter);
        public override void RemoveAt(int index) => _items.RemoveAt(index);
        public override void RemoveAt(string parameterName) => _items.RemoveAt(IndexOf(parameterName));
        public override object SyncRoot => ((ICollection)_items).SyncRoot;
        protected override DbParameter GetParameter(int index) => _items[index];
        protected override DbParameter GetParameter(string parameterName) => _items[IndexOf(parameterName)];
        protected override void SetParameter(int index, DbParameter value) => _items[index] = (SqlCeParameter)value;
        protected override void SetParameter(string parameterName, DbParameter value) => _items[IndexOf(parameterName)] = (SqlCeParameter)value;
    }

    public sealed class SqlCeCommand : DbCommand
    {
        private readonly SqlCeParameterCollection _parameters = new SqlCeParameterCollection();

        public SqlCeCommand() { }
        public SqlCeCommand(string commandText, SqlCeConnection connection) { CommandText = commandText; Connection = connection; }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public new SqlCeConnection Connection { get; set; }
        public new SqlCeTransaction Transaction { get; set; }
        public new SqlCeParameterCollection Parameters => _parameters;

        protected override DbConnection DbConnection { get => Connection; set => Connection = (SqlCeConnection)value; }
        protected override DbTransaction DbTransaction { get => Transaction; set => Transaction = (SqlCeTransaction)value; }
        protected override DbParameterCollection DbParameterCollection => _parameters;
        protected override DbParameter CreateDbParameter() => new SqlCeParameter();

        public override void Cancel() { }
        public override void Prepare() { }

        private SQLiteCommand ToSQLite()
        {
            if (Connection?.Inner == null) throw new InvalidOperationException("The command has no connection.");
            var command = new SQLiteCommand(CommandText, Connection.Inner, Transaction?.Inner) { CommandTimeout = CommandTimeout };
            foreach (SqlCeParameter p in _parameters)
                command.Parameters.Add(p.ToSQLite());
            return command;
        }

        public override int ExecuteNonQuery()
        {
            try { using (var command = ToSQLite()) return command.ExecuteNonQuery(); }
            catch (SQLiteException e) { throw SqlCeException.From(e); }
        }

        public override object ExecuteScalar()
        {
            try { using (var command = ToSQLite()) return command.ExecuteScalar(); }
            catch (SQLiteException e) { throw SqlCeException.From(e); }
        }

        public new SqlCeDataReader ExecuteReader() => (SqlCeDataReader)ExecuteDbDataReader(CommandBehavior.Default);
        public new SqlCeDataReader ExecuteReader(CommandBehavior behavior) => (SqlCeDataReader)ExecuteDbDataReader(behavior);

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            var command = ToSQLite();
            try { return new SqlCeDataReader(command, command.ExecuteReader(behavior)); }
            catch (SQLiteException e) { command.Dispose(); throw SqlCeException.From(e); }
        }
    }

    public sealed class SqlCeDataReader : DbDataReader
    {
        private readonly SQLiteCommand _command;
        private readonly SQLiteDataReader _inner;

        internal SqlCeDataReader(SQLiteCommand command, SQLiteDataReader inner) { _command = command; _inner = inner; }

        public override object this[int ordinal] => _inner[ordinal];
        public override object this[string name] => _inner[name];
        public override int Depth => _inner.Depth;
        public override int FieldCount => _inner.FieldCount;
        public override bool HasRows => _inner.HasRows;
        public override bool IsClosed => _inner.IsClosed;
        public override int RecordsAffected => _inner.RecordsAffected;
        public override bool GetBoolean(int ordinal) => _inner.GetBoolean(ordinal);
        public override byte GetByte(int ordinal) => _inner.GetByte(ordinal);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => _inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override char GetChar(int ordinal) => _inner.GetChar(ordinal);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => _inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        public override string GetDataTypeName(int ordinal) => _inner.GetDataTypeName(ordinal);
        public override DateTime GetDateTime(int ordinal) => _inner.GetDateTime(ordinal);
        public override decimal GetDecimal(int ordinal) => _inner.GetDecimal(ordinal);
        public override double GetDouble(int ordinal) => _inner.GetDouble(ordinal);
        public override IEnumerator GetEnumerator() => new DbEnumerator(this);
        public override Type GetFieldType(int ordinal) => _inner.GetFieldType(ordinal);
        public override float GetFloat(int ordinal) => _inner.GetFloat(ordinal);
        public override Guid GetGuid(int ordinal) => _inner.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => _inner.GetInt16(ordinal);
        public override int GetInt32(int ordinal) => _inner.GetInt32(ordinal);
        public override long GetInt64(int ordinal) => _inner.GetInt64(ordinal);
        public override string GetName(int ordinal) => _inner.GetName(ordinal);
        public override int GetOrdinal(string name) => _inner.GetOrdinal(name);
        public override DataTable GetSchemaTable() => _inner.GetSchemaTable();
        public override string GetString(int ordinal) => _inner.GetString(ordinal);
        public override object GetValue(int ordinal) => _inner.GetValue(ordinal);
        public override int GetValues(object[] values) => _inner.GetValues(values);
        public override bool IsDBNull(int ordinal) => _inner.IsDBNull(ordinal);
        public override bool NextResult() => _inner.NextResult();
        public override bool Read()
        {
            try { return _inner.Read(); }
            catch (SQLiteException e) { throw SqlCeException.From(e); }
        }
        public override void Close() { _inner.Close(); _command.Dispose(); }
        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }
    }

    public sealed class SqlCeDataAdapter : DbDataAdapter
    {
        public SqlCeDataAdapter() { }
        public SqlCeDataAdapter(SqlCeCommand selectCommand) { SelectCommand = selectCommand; }
    }

    /// <summary>Creates the database file a connection string names.</summary>
    public sealed class SqlCeEngine : IDisposable
    {
        public SqlCeEngine(string connectionString) { LocalConnectionString = connectionString; }
        public string LocalConnectionString { get; set; }

        public void CreateDatabase()
        {
            string path = new SQLiteConnectionStringBuilder(SqlCeConnection.ToSQLite(LocalConnectionString)).DataSource;
            if (IO.File.Exists(path))
                throw new SqlCeException($"The database file already exists: {path}", 0, null);
            SQLiteConnection.CreateFile(path);
        }

        public void Dispose() { }
    }

    /// <summary>
    /// Which tables are tracked, with which key and options, is kept in __SqlCeTracking; the commit
    /// sequence numbers in __SqlCeSequence. No tombstone rows are kept.
    /// </summary>
    public sealed class SqlCeChangeTracking : IDisposable
    {
        private readonly SqlCeConnection _connection;

        public SqlCeChangeTracking(SqlCeConnection connection)
        {
            _connection = connection;
            Execute("CREATE TABLE IF NOT EXISTS __SqlCeTracking (TableName TEXT PRIMARY KEY COLLATE NOCASE, KeyType INTEGER NOT NULL, Options INTEGER NOT NULL)");
        }

        private static SQLiteCommand Command(SqlCeConnection connection, SqlCeTransaction transaction, string sql, params (string, object)[] parameters)
        {
            var command = new SQLiteCommand(sql, connection.Inner, transaction?.Inner);
            foreach (var (name, value) in parameters)
                command.Parameters.AddWithValue(name, value);
            return command;
        }

        private void Execute(string sql, params (string, object)[] parameters)
        {
            try { using (var command = Command(_connection, null, sql, parameters)) command.ExecuteNonQuery(); }
            catch (SQLiteException e) { throw SqlCeException.From(e); }
        }

        internal static long NextSequence(SqlCeConnection connection, SqlCeTransaction transaction)
        {
            try
            {
                using (var create = Command(connection, transaction, "CREATE TABLE IF NOT EXISTS __SqlCeSequence (Value INTEGER NOT NULL)")) create.ExecuteNonQuery();
                using (var seed = Command(connection, transaction, "INSERT INTO __SqlCeSequence (Value) SELECT 0 WHERE NOT EXISTS (SELECT 1 FROM __SqlCeSequence)")) seed.ExecuteNonQuery();
                using (var next = Command(connection, transaction, "UPDATE __SqlCeSequence SET Value = Value + 1")) next.ExecuteNonQuery();
                using (var read = Command(connection, transaction, "SELECT Value FROM __SqlCeSequence")) return Convert.ToInt64(read.ExecuteScalar());
            }
            catch (SQLiteException e) { throw SqlCeException.From(e); }
        }

        public long GetLastCommittedCsn()
        {
            try
            {
                using (var create = Command(_connection, null, "CREATE TABLE IF NOT EXISTS __SqlCeSequence (Value INTEGER NOT NULL)")) create.ExecuteNonQuery();
                using (var read = Command(_connection, null, "SELECT Value FROM __SqlCeSequence"))
                {
                    object value = read.ExecuteScalar();
                    return value == null || value is DBNull ? 0 : Convert.ToInt64(value);
                }
            }
            catch (SQLiteException e) { throw SqlCeException.From(e); }
        }

        public bool GetTrackingOptions(string tableName, out TrackingOptions options)
        {
            try
            {
                using (var read = Command(_connection, null, "SELECT Options FROM __SqlCeTracking WHERE TableName = @table", ("@table", tableName)))
                {
                    object value = read.ExecuteScalar();
                    options = value == null || value is DBNull ? TrackingOptions.None : (TrackingOptions)Convert.ToInt32(value);
                    return value != null && !(value is DBNull);
                }
            }
            catch (SQLiteException e) { throw SqlCeException.From(e); }
        }

        public void EnableTracking(string tableName, TrackingKeyType keyType, TrackingOptions options)
        {
            Execute("INSERT OR REPLACE INTO __SqlCeTracking (TableName, KeyType, Options) VALUES (@table, @key, @options)",
                    ("@table", tableName), ("@key", (int)keyType), ("@options", (int)options));
        }

        public void DisableTracking(string tableName)
        {
            Execute("DELETE FROM __SqlCeTracking WHERE TableName = @table", ("@table", tableName));
        }

        /// <summary>No tombstone rows are kept, so there is never anything older to remove; an unknown
        /// table is refused as Compact refuses it.</summary>
        public void PurgeTombstoneTableData(string tableName, PurgeType purgeType, long retentionValue)
        {
            if (!GetTrackingOptions(tableName, out _))
                throw new SqlCeException($"Change tracking is not enabled for table {tableName}", 0, null);
        }

        public void Dispose() { }
    }
}
