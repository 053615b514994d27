/*
 * Converts a SQL Server Compact database into a SQLite database. ConvertSchema reads the CE
 * INFORMATION_SCHEMA views one table at a time, builds a STRICT CREATE TABLE statement with keys,
 * foreign keys and indexes, and runs it on the SQLite connection. It first creates a DbChangeLog
 * table, and after creating each table named in _trackedTables it adds insert, update and delete
 * triggers that write to that log. CopyTables moves rows table by table, converting every value
 * through the source and target FieldCast pairs picked by the CE column type. FrameJobSequencer
 * takes its own path in both steps so that its SQLite AUTOINCREMENT counter reflects the CE rows.
 */
namespace DbSetup.LiteMigration 
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using System.Text;
    using System.Data.SqlServerCe;
    using System.IO;
    using System.Data.SqlClient;
    using System.Text.RegularExpressions;
    using DBBraraNex5_0_0.DbAdaption;

    /// <summary>
    /// Works on the connection strings, providers and adaptions held by DBConverter, with the
    /// direction fixed to CE to SQLite.
    /// </summary>
    public class CompactToSQLiteConverter : DBConverter
    {
        #region Tracking Data
        /// <summary>
        /// Tables that get change-log triggers after ConvertSchema creates them. Matching ignores
        /// case, so a CE table named "job" is also tracked.
        /// </summary>
        protected readonly HashSet<string> _trackedTables = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "PrintStatus",
            "InfoDetails",
            "Job",
            "JobState",
            "JobProtocol",
            "Printer",
            "PrinterType",
            "PaperType",
            "PrinterTypePaper",
            "Frame",
            "Hotfolder",
            "Workflow",
            "File",
            "PrinterCali",
            "Standard",
            "StandardDetails",
            "Strip",
            "MeasureResult",
            "WorkflowProtocol",
            "PrinterCaliContainer",
            "CpActions",
            "FileMovedTo",
            "SpotColor",
            "SpotColorDetails",
            "ProofControlEvaluation",
            "LabelTemplate",
            "EntityUpdateItems",
            "AppEvent",
            "RemoteSite",
            "RemoteJob",
        };
        /// <summary>
        /// Names of the three spare identifier columns in DbChangeLog. Index i here pairs with
        /// index i of each array in _altID_columnMappings.
        /// </summary>
        private readonly string[] _altIDColumns = new[] { "AltID1", "AltID2", "AltID3" };

        /// <summary>
        /// For each tracked table, the source column copied into AltID1, AltID2 and AltID3 of a log
        /// row, where null leaves that AltID column out. For example, InfoDetails logs ID, Info and
        /// DetailsKey, while JobState logs Job and State. A table with no entry uses "Default",
        /// which logs ID only.
        /// </summary>
        private Dictionary<string, string[]> _altID_columnMappings = new Dictionary<string, string[]>
        {
            // fallback
            { "Default",            new [] { "ID", null,        null }},
            { "InfoDetails",        new [] { "ID", "Info",      "DetailsKey" }},
            { "Frame",              new [] { "ID", "JobID",     null }},
            { "JobState",           new [] { "Job", "State",    null }},
            { "PrintStatus",        new [] { "Printer",  null,      null }},
            { "PrinterTypePaper",   new [] { "PaperType",  null,    null }},


        };
        #endregion

        /// <summary>
        /// Both connection strings default to null and are handed to the base class unchanged.
        /// </summary>
        public CompactToSQLiteConverter(string sourceConnectionString = null, string targetConnectionString = null) : base(sourceConnectionString, targetConnectionString, ConversionDirection.CeToLite)
        {
            
        }

        /// <summary>
        /// Schema conversion must run first, because the migrator writes into the tables and
        /// triggers that ConvertSchema creates.
        /// </summary>
        public override void GenerateDatabase(Action progress)
        {
            ConvertSchema(progress);

            var migrator = new SQLCETableMigrator(sourceProvider, targetProvider, sourceAdaption, targetAdaption, sourceConnStr, targetConnStr);
            migrator.MigrateSQLCEToSQLite();
        }

        /// <summary>
        /// Calls progress once before the table loop and once after each table, so a caller
        /// counting calls sees the table count plus one.
        /// </summary>
        public void ConvertSchema(Action progress)
        {
            // Both connections are opened here and disposed by the using blocks, even if a
            // statement in the loop throws.
            using (var ceConn = sourceProvider.CreateConnection())
            using (var liteConn = targetProvider.CreateConnection())
            {
                ceConn.ConnectionString = sourceConnStr;
                liteConn.ConnectionString = targetConnStr;

                ceConn.Open();
                liteConn.Open();

                RunSQLCommand(liteConn, "PRAGMA foreign_keys = ON;");
                // DbChangeLog has to exist before any trigger that inserts into it. Its CREATE
                // TABLE has no IF NOT EXISTS, so the target must not already contain that table.
                SetTrackingSystem(liteConn);

                // The query skips system tables. Because SQLite accepts a FOREIGN KEY that names a
                // table not yet created, the order of the rows returned does not matter.
                DataTable tablesSchema = QuerySchemaInfo(ceConn, QueryTablesSchema);

                if (progress != null)
                    progress();
                foreach (DataRow tRow in tablesSchema.Rows)
                {
                    // Five schema queries run for each table, each bound to this name through
                    // @TableName.
                    var tableName = tRow["TABLE_NAME"].ToString();
                    DataTable columnsSchema = QuerySchemaInfo(ceConn, QueryColumnsSchema, tableName);
                    DataTable foreignKeysSchema = QuerySchemaInfo(ceConn, QueryForeignKeysSchema, tableName);
                    DataTable keyConstraintsSchema = QuerySchemaInfo(ceConn, QueryConstraintsSchema, tableName);
                    DataTable indexes = QuerySchemaInfo(ceConn, QueryIndexes, tableName);

                    var generatedSQLCreateQuery = GenerateCreateTableSQL(tableName, columnsSchema, foreignKeysSchema, keyConstraintsSchema, indexes);
                    this.RunSQLCommand(liteConn, generatedSQLCreateQuery);
                    // Triggers are added right after the table exists, so inserts done later by
                    // CopyTables also write to DbChangeLog.
                    if (_trackedTables.Contains(tableName))
                    {
                        SetTrackingSystem(liteConn, tableName);
                    }

                    if (progress != null)
                        progress();
                }

                ceConn.Close();
                liteConn.Close();
            }
        }

        /// <summary>
        /// Builds a single SQL string: the CREATE TABLE statement followed by one CREATE INDEX line
        /// per usable index. It throws InvalidOperationException for a CE type missing from
        /// SqlCeToSQLiteTypeMap.
        /// </summary>
        private string GenerateCreateTableSQL(string tableName, DataTable columnsSchema, DataTable foreignKeysSchema, DataTable keyConstraintsSchema, DataTable indexesSchema)
        {
            var sql = new StringBuilder();
            sql.AppendLine($"CREATE TABLE [{tableName}] (");

            // Primary key columns are gathered across all rows so that a composite key becomes one
            // table-level clause. Unique constraints are grouped by name so their column count
            // decides the form used.
            HashSet<string> primaryKeys = new HashSet<string>();
            HashSet<string> uniqueKeys = new HashSet<string>();
            var uniqueConstraints = new Dictionary<string, List<string>>();
            foreach (DataRow fk in keyConstraintsSchema.Rows)
            {
                string columnName = fk["COLUMN_NAME"].ToString();
                string constraintType = fk["CONSTRAINT_TYPE"].ToString();

                if (constraintType == "PRIMARY KEY")
                {
                    primaryKeys.Add(columnName);
                }
                else if (constraintType == "UNIQUE")
                {
                    string constraintName = fk["CONSTRAINT_NAME"].ToString();
                    if (!uniqueConstraints.ContainsKey(constraintName))
                    {
                        uniqueConstraints[constraintName] = new List<string>();
                    }
                    uniqueConstraints[constraintName].Add(columnName);
                }
            }
            // A UNIQUE constraint with exactly one column is written inline on that column. For
            // example, constraint U1 on (Code) marks Code as UNIQUE.
            foreach (var uniqueColumns in uniqueConstraints.Values.Where(u => u.Count == 1))
            {
                uniqueKeys.Add(uniqueColumns[0]);
            }

            foreach (DataRow col in columnsSchema.Rows)
            {
                var columnName = col["COLUMN_NAME"].ToString();
                var dataType = col["DATA_TYPE"].ToString();
                var isNullable = col["IS_NULLABLE"].ToString();
                // The cast assumes COLUMN_HASDEFAULT comes back as a boolean. Any other type
                // throws an InvalidCastException here.
                var hasDefaultValue = (bool)col["COLUMN_HASDEFAULT"];
                // Removes the N prefix from CE Unicode literals, so a default of N'abc' becomes
                // 'abc'.
                var defaultValue = col["COLUMN_DEFAULT"]?.ToString().Replace("N'", "'");
                
                string liteType;
                // The map ignores case, so "nvarchar" and "NVARCHAR" both map to TEXT.
                if (SqlCeToSQLiteTypeMap.TryGetValue(dataType, out var typeInfo))
                {
                    liteType = typeInfo.sqlite;
                }
                else
                {
                    throw new InvalidOperationException($"Unsupported ce->lite conversion for type: {dataType}");
                }

                // Append the column definition
                sql.Append($"    [{columnName}] {liteType}");

                // Per-column UNIQUE for single-column constraints. A multi-column UNIQUE constraint
                // in the source is added as one table-level UNIQUE clause below.
                if (uniqueKeys.Contains(columnName))
                {
                    sql.Append(" UNIQUE");
                }

                if (isNullable == "NO")
                {
                    sql.Append(" NOT NULL");
                }

                // A default that mentions newid in any letter case is left out entirely.
                if (hasDefaultValue && !Regex.IsMatch(defaultValue, "newid", RegexOptions.IgnoreCase))
                {
                    sql.Append($" DEFAULT ({defaultValue})");
                }

                // Only FrameJobSequencer.SeqID is declared AUTOINCREMENT, which SQLite allows only
                // on an INTEGER PRIMARY KEY column. That is why the table-level PRIMARY KEY below
                // is skipped for this table, since a table cannot have two primary keys.
                if (tableName == "FrameJobSequencer" && columnName == "SeqID")
                    sql.Append($" PRIMARY KEY AUTOINCREMENT");

                sql.AppendLine(",");
            }

            // With key columns JobID and Pos this emits "PRIMARY KEY (JobID, Pos)". The columns
            // are not bracketed, unlike the UNIQUE and FOREIGN KEY clauses.
            if (primaryKeys.Count > 0 && tableName != "FrameJobSequencer")
            {
                sql.AppendLine($"    PRIMARY KEY ({string.Join(", ", primaryKeys)}),");
            }

            // A unique constraint with two or more columns becomes one table-level clause, for
            // example UNIQUE ([A], [B]).
            foreach (var uniqueColumns in uniqueConstraints.Values.Where(u => u.Count > 1))
            {
                sql.AppendLine($"    UNIQUE ({string.Join(", ", uniqueColumns.Select(c => $"[{c}]"))}),");
            }

            // Each returned row becomes its own single-column FOREIGN KEY clause. FK_TABLE_NAME
            // and FK_COLUMN_NAME name the referenced side, and the CE rule text such as CASCADE or
            // NO ACTION is copied verbatim.
            foreach (DataRow fk in foreignKeysSchema.Rows)
            {
                var columnName = fk["COLUMN_NAME"].ToString();
                var referencedTable = fk["FK_TABLE_NAME"].ToString();
                var referencedColumn = fk["FK_COLUMN_NAME"].ToString();
                var updateRule = fk["UPDATE_RULE"].ToString();
                var deleteRule = fk["DELETE_RULE"].ToString();

                // Append foreign key constraint
                sql.AppendLine($"    FOREIGN KEY ([{columnName}]) REFERENCES [{referencedTable}]([{referencedColumn}])" +
                    $" ON DELETE {deleteRule} ON UPDATE {updateRule},");
            }

            // Remove the last comma and close the table definition
            if (sql[sql.Length - 3] == ',')
            {
                // Every definition line ends in a comma followed by AppendLine's line ending. With
                // a two-character ending such as "\r\n", the last comma sits three characters from
                // the end: ",\r\n" gives Length-3.
                sql.Remove(sql.Length - 3, 1);
            }
            // STRICT makes SQLite reject values that do not fit the declared column type.
            sql.AppendLine(") STRICT;\n");

            // Index statements are appended after the table definition, so the whole string runs
            // as a single command batch once the table exists.
            var indexCommands = GenerateCreateIndexCommands(indexesSchema, tableName);
            foreach (var indexCommand in indexCommands) 
            {
                sql.AppendLine(indexCommand);
            }

            return sql.ToString();
        }

        /// <summary>
        /// Leaves the SQLite FrameJobSequencer empty while its AUTOINCREMENT counter in
        /// sqlite_sequence has moved past every CE SeqID. SQLite keeps the largest rowid ever used
        /// there, and a DELETE does not reset it.
        /// </summary>
        private void CopyFrameJobSequencer(DbConnection ceConn, DbConnection liteConn)
        {
            // The CE transaction exists only to scope the dummy insert. The finally block always
            // rolls it back, leaving the CE table unchanged.
            using (DbTransaction ceTrans = ceConn.BeginTransaction())
            using (DbTransaction liteTrans = liteConn.BeginTransaction())
            {
                try
                {
                    var columnsSchema = QuerySchemaInfo(ceConn, QueryColumnsSchema, "FrameJobSequencer");
                    // Maps each column name to its CE type. Columns whose names match the '__sys%'
                    // filter are neither read nor written.
                    var columns = new Dictionary<string, string>();
                    foreach (DataRow row in columnsSchema.Rows)
                    {
                        var columnName = row["COLUMN_NAME"].ToString();
                        var dataType = row["DATA_TYPE"].ToString();

                        columns.Add(columnName, dataType);
                    }

                    using (DbCommand ceSelectCommand = ceConn.CreateCommand())
                    {
                        // The dummy row, inserted inside ceTrans, is read back by the SELECT
                        // below. Because it is copied to SQLite too, the SQLite counter ends at
                        // least at the SeqID CE gives to its next row.
                        ceSelectCommand.CommandText = @"INSERT INTO [FrameJobSequencer] ([Dummy]) VALUES ('a')";
                        ceSelectCommand.Transaction = ceTrans;

                        if (ceSelectCommand.ExecuteNonQuery() < 0)
                        {
                            throw new DataException($"Can not insert into FrameJobSequencer using ceConn");
                        }
                    }
                    using (var ceSelectCommand = ceConn.CreateCommand())
                    {
                        ceSelectCommand.CommandText = @"SELECT * FROM FrameJobSequencer";
                        ceSelectCommand.Transaction = ceTrans;

                        using (var sqliteReader = ceSelectCommand.ExecuteReader())
                        {
                            RunSQLCommand(liteConn, "PRAGMA foreign_keys = OFF;");
                            RunSQLCommand(liteConn, "PRAGMA defer_foreign_keys = ON;");

                            using (var liteInsertCommand = liteConn.CreateCommand())
                            {
                                // The parameter names are the column names prefixed with @, so a
                                // column Dummy binds to @Dummy.
                                liteInsertCommand.CommandText =
                                    @"INSERT INTO [FrameJobSequencer] (" + string.Join(", ", columns.Keys) +
                                        ") VALUES (" + string.Join(", ", columns.Keys.Select(c => "@" + c)) + ")";
                                liteInsertCommand.Transaction = liteTrans;

                                // Item1 of the CE adaption turns a raw CE value into a model
                                // value, and Item2 of the SQLite adaption turns that model value
                                // into a SQLite value. CastValueBasedOnColumnType chains the two.
                                var cast2ce = sourceAdaption.FieldCast.Item1;
                                var cast2sqlite = targetAdaption.FieldCast.Item2;

                                while (sqliteReader.Read())
                                {
                                    // The same command is reused for every row, so the previous
                                    // row's parameters must be cleared first.
                                    liteInsertCommand.Parameters.Clear();

                                    foreach (var column in columns)
                                    {
                                        var value = sqliteReader[column.Key];
                                        if (!SqlCeToSQLiteTypeMap.TryGetValue(column.Value, out var typeInfo))
                                        {
                                            throw new InvalidOperationException($"Unsupported ce->lite conversion for type: {column.Value}");
                                        }
                                        var convertedValue = CastValueBasedOnColumnType(column.Value, value, cast2ce, cast2sqlite);
                                        var param = targetAdaption.CreateParameter<object>(column.Key, typeInfo.csharp, convertedValue);
                                        liteInsertCommand.Parameters.Add(param);
                                    }

                                    if (liteInsertCommand.ExecuteNonQuery() < 0)
                                    {
                                        throw new DataException($"Can not insert into FrameJobSequencer using liteConn");
                                    }
                                }
                            }
                            using (var cliteClearCommand = liteConn.CreateCommand())
                            {
                                // Removes every copied row, including the dummy row. Only the
                                // AUTOINCREMENT counter carries the effect forward.
                                cliteClearCommand.CommandText = @"DELETE FROM FrameJobSequencer";
                                cliteClearCommand.Transaction = liteTrans;

                                if (cliteClearCommand.ExecuteNonQuery() < 0)
                                {
                                    throw new DataException($"Can not delete from FrameJobSequencer using liteConn");
                                }
                            }

                            // The copy and the delete commit together, so a failure in either
                            // leaves the SQLite table as it was.
                            liteTrans.Commit();
                            RunSQLCommand(liteConn, "PRAGMA foreign_keys = ON;");
                            RunSQLCommand(liteConn, "PRAGMA defer_foreign_keys = OFF;");
                        }
                    }
                }
                catch
                {
                    // Rolls back the SQLite work and rethrows, so CopyTables receives the
                    // exception and stops there.
                    liteTrans.Rollback();
                    throw;
                }
                finally
                {
                    // Note: we did not really change anything so no need to commit here
                    ceTrans.Rollback();
                }
            }
        }

        /// <summary>
        /// Returns one CREATE INDEX IF NOT EXISTS statement per index name. The rows arrive ordered
        /// by INDEX_NAME and ORDINAL_POSITION, so the column list keeps the CE key order. With rows
        /// (IX_A, Job) and (IX_A, State) it yields ... "IX_A" ON "Table" ([Job], [State]);
        /// </summary>
        public List<string> GenerateCreateIndexCommands(DataTable indexesSchema, string tableName)
        {
            var indexCommands = new List<string>();

            // Dictionary to store indexes and their corresponding columns
            var indexes = new Dictionary<string, List<string>>();

            // Parse the indexes schema to group columns by index name
            foreach (DataRow row in indexesSchema.Rows)
            {
                var indexName = row["INDEX_NAME"].ToString();
                var columnName = row["COLUMN_NAME"].ToString();

                if (!indexes.ContainsKey(indexName))
                {
                    indexes[indexName] = new List<string>();
                }

                indexes[indexName].Add(columnName);
            }

            // Generate CREATE INDEX commands for each index
            foreach (var index in indexes)
            {
                var indexName = index.Key;
                // An index is dropped as a whole if any of its columns starts with "__".
                if (index.Value.Any(e => e.StartsWith("__")))
                    continue; // uses sql ce system tables 

                var columns = string.Join(", ", index.Value.Select(col => $"[{col}]"));

                // IF NOT EXISTS lets a second index with the same name on another table be skipped
                // instead of failing the table's batch.
                var createIndexSQL = $"CREATE INDEX IF NOT EXISTS \"{indexName}\" ON \"{tableName}\" ({columns});";
                indexCommands.Add(createIndexSQL);
            }
            return indexCommands;
        }

        /// <summary>
        /// Copies rows from each listed table into the already-created SQLite tables. It returns
        /// false when a table's insert loop failed. In that case the exception is rethrown, caught
        /// by the empty handler below, and the loop goes on with the next table.
        /// </summary>
        public override bool CopyTables(Action progress)
        {
            int totalRows = 0;
            bool error = false;
            using (var ceConn = sourceProvider.CreateConnection())
            using (var liteConn = targetProvider.CreateConnection())
            {
                ceConn.ConnectionString = sourceConnStr;
                liteConn.ConnectionString = targetConnStr;

                ceConn.Open();
                liteConn.Open();

                int currentTable = 1;
                if (progress != null)
                    progress();

                // The table order comes from the selected list. In TestTables, FrameJobSequencer
                // comes last and is handed to CopyFrameJobSequencer instead of the generic copy.
                foreach (var tableName in useQUARORIOTables ? QUARORIOTables : TestTables)
                {
                    if (tableName == "FrameJobSequencer")
                    {
                        CopyFrameJobSequencer(ceConn, liteConn);
                        continue;
                    }
                    int rowCount = 0;
                    // Each column name is mapped to its CE type. This supplies both the insert
                    // column list and the conversion chosen for each value.
                    DataTable columnsSchema = QuerySchemaInfo(ceConn, QueryColumnsSchema, tableName);
                    var columns = new Dictionary<string, string>();
                    foreach (DataRow row in columnsSchema.Rows)
                    {
                        var columnName = row["COLUMN_NAME"].ToString();
                        var dataType = row["DATA_TYPE"].ToString();

                        columns.Add(columnName, dataType);
                    }

                    using (DbCommand ceSelectCommand = ceConn.CreateCommand())
                    {
                        ceSelectCommand.CommandText = $"SELECT * FROM [{tableName}]";
                        try
                        {
                            using (var sqliteReader = ceSelectCommand.ExecuteReader())
                            {
                                RunSQLCommand(liteConn, "PRAGMA foreign_keys = OFF;");
                                RunSQLCommand(liteConn, "PRAGMA defer_foreign_keys = ON;");
                                // One transaction per table means a failure rolls back only that
                                // table's rows. Tables committed earlier stay in place.
                                using (DbTransaction trans = liteConn.BeginTransaction())
                                {
                                    try
                                    {
                                        using (DbCommand liteInsertCommand = liteConn.CreateCommand())
                                        {
                                            liteInsertCommand.CommandText =
                                                $"INSERT INTO [{tableName}] (" + string.Join(", ", columns.Keys) +
                                                    ") VALUES (" + string.Join(", ", columns.Keys.Select(c => $"@" + c)) + ")";
                                            liteInsertCommand.Transaction = trans;

                                            var ceConvert = sourceAdaption.FieldCast.Item1;
                                            var targetConvert = targetAdaption.FieldCast.Item2;

                                            while (sqliteReader.Read())
                                            {
                                                liteInsertCommand.Parameters.Clear();

                                                foreach (var column in columns)
                                                {
                                                    var value = sqliteReader[column.Key];
                                                    if (!SqlCeToSQLiteTypeMap.TryGetValue(column.Value, out var typeInfo))
                                                    {
                                                        throw new InvalidOperationException($"Unsupported ce->lite conversion for type: {column.Value}");
                                                    }
                                                    var convertedValue = CastValueBasedOnColumnType(column.Value, value, ceConvert, targetConvert);
                                                    var param = targetAdaption.CreateParameter<object>(column.Key, typeInfo.csharp, convertedValue);
                                                    liteInsertCommand.Parameters.Add(param);
                                                }
                                                // Counts affected rows. progress is called once per
                                                // copied row, on top of the calls at the start and
                                                // after each table.
                                                rowCount += liteInsertCommand.ExecuteNonQuery();
                                                if (progress != null)
                                                    progress();
                                            }
                                        }
                                        trans.Commit();
                                    }
                                    catch (Exception e)
                                    {
                                        trans.Rollback();
                                        error = true;
                                        throw e;
                                    }
                                }
                                RunSQLCommand(liteConn, "PRAGMA foreign_keys = ON;");
                                RunSQLCommand(liteConn, "PRAGMA defer_foreign_keys = OFF;");
                            }
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            // Runs whether the table succeeded or not, so rows counted before a
                            // failure are added even though they were rolled back.
                            totalRows += rowCount;
                        }
                    }

                    currentTable++;
                    if (progress != null)
                        progress();
                }
            }
            return !error;
        }

        #region SchemaQueries

        protected static string QueryTablesSchema
        {
            get
            {
                // In LIKE each underscore matches any one character. Names whose third to fifth
                // characters are sys are left out, not only names starting with "__sys".
                return "SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME NOT LIKE '__sys%'";
            }
        }

        protected static string QueryColumnsSchema
        {
            get
            {
                // Supplies the type, nullability and default used both for CREATE TABLE and for
                // per-value conversion during copying. It is bound to @TableName by
                // QuerySchemaInfo.
                return @"
        SELECT COLUMN_NAME, DATA_TYPE, IS_NULLABLE, COLUMN_HASDEFAULT, COLUMN_DEFAULT
        FROM INFORMATION_SCHEMA.COLUMNS 
        WHERE TABLE_NAME = @TableName 
            AND COLUMN_NAME NOT LIKE '__sys%'";
            }
        }
        
        /// <summary>
        /// Returns one row per index column. The ordering is what GenerateCreateIndexCommands
        /// relies on to keep each index's column order.
        /// </summary>
        public static string QueryIndexes = @"
            SELECT 
                INDEX_NAME, 
                COLUMN_NAME, 
                ORDINAL_POSITION, 
                COLLATION 
            FROM 
                INFORMATION_SCHEMA.INDEXES
            WHERE 
                TABLE_NAME = @TableName
            ORDER BY 
                INDEX_NAME, 
                ORDINAL_POSITION;
        ";

        protected static string QueryForeignKeysSchema
        {
            get
            {
                // Starts from each FOREIGN KEY constraint of the table, takes its columns (KCU1),
                // follows REFERENTIAL_CONSTRAINTS to the referenced unique key, and takes that
                // key's columns (KCU2) as FK_TABLE_NAME and FK_COLUMN_NAME.
                return @"
        SELECT 
            KCU1.CONSTRAINT_NAME AS FK_NAME,
            KCU1.TABLE_NAME,
            KCU1.COLUMN_NAME,
            KCU2.TABLE_NAME AS FK_TABLE_NAME,
            KCU2.COLUMN_NAME AS FK_COLUMN_NAME,
            UPDATE_RULE,
            DELETE_RULE
        FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS AS TC
        JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE AS KCU1
            ON TC.CONSTRAINT_NAME = KCU1.CONSTRAINT_NAME
        JOIN INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS AS RC
            ON TC.CONSTRAINT_NAME = RC.CONSTRAINT_NAME
        JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE AS KCU2
            ON RC.UNIQUE_CONSTRAINT_NAME = KCU2.CONSTRAINT_NAME
        WHERE TC.CONSTRAINT_TYPE = 'FOREIGN KEY' AND KCU1.TABLE_NAME = @TableName";
            }
        }

        protected static string QueryConstraintsSchema
        {
            get
            {
                // Returns one row per column of each PRIMARY KEY or UNIQUE constraint.
                // CONSTRAINT_NAME is what lets GenerateCreateTableSQL group multi-column unique
                // keys.
                return @"
        SELECT 
            KCU.COLUMN_NAME, 
            TC.CONSTRAINT_TYPE,
            TC.CONSTRAINT_NAME
        FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS AS TC
        JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE AS KCU
            ON TC.CONSTRAINT_NAME = KCU.CONSTRAINT_NAME
        WHERE TC.TABLE_NAME = @TableName AND (TC.CONSTRAINT_TYPE = 'PRIMARY KEY' OR TC.CONSTRAINT_TYPE = 'UNIQUE')";
            }
        }
        #endregion

        #region Mapping types

        /// <summary>
        /// Used instead of QUARORIOTables when useQUARORIOTables is false.
        /// </summary>
        protected static readonly string[] TestTables = {
            "Frame",
            "TypeTest",
            "FrameJobSequencer" // keep last: it is copied separately via CopyFrameJobSequencer
        };

        /// <summary>
        /// Each entry gives the SQLite column type used in CREATE TABLE and the SqlDbType used when
        /// creating insert parameters. For example, DATETIME becomes a TEXT column bound as
        /// SqlDbType.DateTime. Lookups ignore case.
        /// </summary>
        protected static readonly Dictionary<string, (string sqlite, SqlDbType csharp)> SqlCeToSQLiteTypeMap = new Dictionary<string, (string, SqlDbType)>(StringComparer.OrdinalIgnoreCase)
        {
            { "BIT", ("INTEGER", SqlDbType.Bit) },
            { "TINYINT", ("INTEGER", SqlDbType.TinyInt) },
            { "SMALLINT", ("INTEGER", SqlDbType.SmallInt) },
            { "INT", ("INTEGER", SqlDbType.Int) },
            { "BIGINT", ("INTEGER", SqlDbType.BigInt) },
            { "BINARY", ("BLOB", SqlDbType.Binary) },
            { "VARBINARY", ("BLOB", SqlDbType.VarBinary) },
            { "IMAGE", ("BLOB", SqlDbType.Image) },
            { "DECIMAL", ("NUMERIC", SqlDbType.Decimal) },
            { "MONEY", ("NUMERIC", SqlDbType.Money) },
            { "FLOAT", ("REAL", SqlDbType.Float) },
            { "NCHAR", ("TEXT", SqlDbType.NChar) },
            { "NVARCHAR", ("TEXT", SqlDbType.NVarChar) },
            { "NTEXT", ("TEXT", SqlDbType.NText) },
            { "CHAR", ("TEXT", SqlDbType.Char) },
            { "TEXT", ("TEXT", SqlDbType.Text) },
            { "DATETIME", ("TEXT", SqlDbType.DateTime) },
            { "UNIQUEIDENTIFIER", ("TEXT", SqlDbType.UniqueIdentifier) }
        };
        #endregion

        /// <summary>
        /// Reads the CE value into a nullable model type picked by columnType, then writes it
        /// through the SQLite adaption. For example, an INT 42 passes as int? 42. The type name is
        /// upper-cased because the switch compares exactly, while the map lookup ignores case.
        /// Types not listed throw.
        /// </summary>
        public object CastValueBasedOnColumnType(string columnType, object value, IDbField2Model db2modelCe, IModel2DbField model2dbLite)
        {
            switch (columnType.ToUpper())
            {
                case "BIT":
                    var bitValue = db2modelCe.Cast<bool?>(value);
                    return model2dbLite.Cast<bool?>(bitValue);
                case "TINYINT":
                    var byteValue = db2modelCe.Cast<byte?>(value);
                    return model2dbLite.Cast<byte?>(byteValue);
                case "SMALLINT":
                    var smallIntValue = db2modelCe.Cast<short?>(value);
                    return model2dbLite.Cast<short?>(smallIntValue);
                case "INT":
                    var intValue = db2modelCe.Cast<int?>(value);
                    return model2dbLite.Cast<int?>(intValue);
                case "BIGINT":
                    var longValue = db2modelCe.Cast<long?>(value);
                    return model2dbLite.Cast<long?>(longValue);
                case "BINARY":
                case "VARBINARY":
                case "IMAGE":
                    var binaryValue = db2modelCe.Cast<byte[]>(value);
                    return model2dbLite.Cast<byte[]>(binaryValue);
                case "DECIMAL":
                case "MONEY":
                    var decimalValue = db2modelCe.Cast<decimal?>(value);
                    return model2dbLite.Cast<decimal?>(decimalValue);
                case "FLOAT":
                    var doubleValue = db2modelCe.Cast<double?>(value);
                    return model2dbLite.Cast<double?>(doubleValue);
                case "NCHAR":
                case "NVARCHAR":
                case "NTEXT":
                case "CHAR":
                case "TEXT":
                    var stringValue = db2modelCe.Cast<string>(value);
                    return model2dbLite.Cast<string>(stringValue);
                case "DATETIME":
                    var dateTimeValue = db2modelCe.Cast<DateTime?>(value);
                    return model2dbLite.Cast<DateTime?>(dateTimeValue);
                case "UNIQUEIDENTIFIER":
                    var guidValue = db2modelCe.Cast<Guid?>(value);
                    return model2dbLite.Cast<Guid?>(guidValue);
                default:
                    throw new InvalidOperationException($"Unsupported SQLCE type: {columnType}");
            }
        }

        #region DatabaseActions

        protected DataTable QuerySchemaInfo(DbConnection ceConn, string query, string tableName = null)
        {
            var schemaTable = new DataTable();

            using (var command = ceConn.CreateCommand())
            {
                command.CommandText = query;

                if (!string.IsNullOrEmpty(tableName))
                {
                    DbParameter paramTableName = sourceAdaption.CreateParameter<string>("TableName", SqlDbType.NText, tableName);
                    command.Parameters.Add(paramTableName);
                }

                using (var adapter = sourceProvider.CreateDataAdapter())
                {
                    adapter.SelectCommand = command;
                    adapter.Fill(schemaTable);
                }
            }

            return schemaTable;
        }

        /// <summary>
        /// Executes one statement or batch and discards the affected-row count. Errors from the
        /// provider surface to the caller.
        /// </summary>
        protected void RunSQLCommand(DbConnection conn, string sql)
        {
            using (DbCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
            }
        }



        protected void SetTrackingSystem(DbConnection conn)
        {
            // ID is an INTEGER PRIMARY KEY, so SQLite assigns it increasing values as the rowid.
            // Timestamp defaults to fractional Unix seconds, which needs a SQLite version with
            // unixepoch and the subsec modifier.
            string sqliteCreateDbChangeLog = @"
            CREATE TABLE [DbChangeLog] (
                [ID]			INTEGER PRIMARY KEY,
                [TableName]		TEXT,										-- Table affected
                [RowID]			INTEGER,									-- The row identifier of the affected row
                [AltID1]		TEXT,										-- Additional identifier of the affected row
                [AltID2]		TEXT,										-- Additional identifier of the affected row
                [AltID3]		TEXT,										-- Additional identifier of the affected row
                [Operation]		TEXT, 										-- The type of operation: 'INSERT', 'UPDATE', or 'DELETE'
                [Timestamp]		REAL DEFAULT (unixepoch('now', 'subsec'))	        -- Unix Time UTC with milliseconds resolution (seconds and fractional seconds since 1970-01-01)
            ) STRICT;";

            // Indexing Timestamp together with ID lets the log be read in time order, with ID
            // separating entries that share a timestamp.
            string sqliteIndexDbChangeLog = @"CREATE INDEX [Idx_DbChangeLog_Timestamp_ID] ON [DbChangeLog] ([Timestamp], [ID]);";

            RunSQLCommand(conn, sqliteCreateDbChangeLog);
            RunSQLCommand(conn, sqliteIndexDbChangeLog);
        }

        /// <summary>
        /// Creates three AFTER triggers on tableName that each add a DbChangeLog row holding the
        /// table name, the rowid, the mapped AltID values and the operation. Running it twice for
        /// one table fails, because the trigger names would repeat.
        /// </summary>
        protected void SetTrackingSystem(DbConnection conn, string tableName)
        {
            // get alt_id mapping setup
            string[] columnName_altIDs;
            if (_altID_columnMappings.TryGetValue(tableName, out var _altIDs))
            {
                columnName_altIDs = _altIDs;
            }
            else
            {
                columnName_altIDs = _altID_columnMappings["Default"];
            }
            var validAltIDColumns = new List<string>();
            var altIDMappings = new List<string>();
            var altIDMappings_del = new List<string>();

            // Keeps only the AltID slots whose mapped column is non-null. For JobState this gives
            // "AltID1, AltID2", "NEW.Job, NEW.State" and "OLD.Job, OLD.State".
            for (int i = 0; i < _altIDColumns.Length; i++)
            {
                if (columnName_altIDs[i] != null)
                {
                    validAltIDColumns.Add(_altIDColumns[i]);
                    altIDMappings.Add("NEW." + columnName_altIDs[i]);
                    altIDMappings_del.Add("OLD." + columnName_altIDs[i]);
                }
            }

            string altIDColumns = string.Join(", ", validAltIDColumns);
            string insertAltIDs = string.Join(", ", altIDMappings);
            string deleteAltIDs = string.Join(", ", altIDMappings_del);

            // The insert and update triggers read NEW values, the row after the change. The delete
            // trigger reads OLD values, since no NEW row exists after a delete.
            string insertTrigger = $@"
            CREATE TRIGGER [T_{tableName}_DbChangeLog_Insert]
            AFTER INSERT ON [{tableName}]
            FOR EACH ROW
            BEGIN
                INSERT INTO [DbChangeLog] (TableName, RowID, {altIDColumns}, Operation)
                VALUES ('{tableName}', NEW.rowid, {insertAltIDs}, 'Insert');
            END;";

            string updateTrigger = $@"
            CREATE TRIGGER [T_{tableName}_DbChangeLog_Update]
            AFTER UPDATE ON [{tableName}]
            FOR EACH ROW
            BEGIN
                INSERT INTO [DbChangeLog] (TableName, RowID, {altIDColumns}, Operation)
                VALUES ('{tableName}', NEW.rowid, {insertAltIDs}, 'Update');
            END;";

            string deleteTrigger = $@"
            CREATE TRIGGER [T_{tableName}_DbChangeLog_Delete]
            AFTER DELETE ON [{tableName}]
            FOR EACH ROW
            BEGIN
                INSERT INTO [DbChangeLog] (TableName, RowID, {altIDColumns}, Operation)
                VALUES ('{tableName}', OLD.rowid, {deleteAltIDs}, 'Delete');
            END;";

            // All three triggers are needed for the log to record every kind of change. The table
            // and DbChangeLog must both exist before these run.
            RunSQLCommand(conn, insertTrigger);
            RunSQLCommand(conn, updateTrigger);
            RunSQLCommand(conn, deleteTrigger);
        }
        #endregion
    }
}
