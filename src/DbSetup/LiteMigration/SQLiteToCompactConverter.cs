/*
 * Moves a database into SQL Server Compact. SchemaGenerator reads table, column, index and foreign
 * key metadata from the source connection into TableSchema objects, and GenerateDatabase turns
 * them into DDL run against a newly created target. CopyTables then streams the rows of each table
 * in QUARORIOTables into it. Its inserts need the target tables to exist, so the schema has to be
 * generated first. Schema reading and copying both leave out columns whose names start with "__",
 * so generated tables and copied rows line up.
 */
using DbSetup.LiteMigration;
using DBBraraNex5_0_0.DbAdaption;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace DbSetup.LiteMigration
{
    /// <summary>
    /// SchemaGenerator, the Generate methods and RunSQLCommand are public, so the steps can also be
    /// run one by one, while GenerateDatabase chains them in the needed order.
    /// </summary>
    public class SQLiteToCompactConverter : DBConverter
    {
        /// <summary>
        /// DB Converter constructor
        /// </summary>
        /// <param name="sourceConnectionString">Source DB SQLite connection string</param>
        /// <param name="targetConnectionString">Target DB Sql Compact connection string</param>
        public SQLiteToCompactConverter(string sourceConnectionString = null, string targetConnectionString = null)
            : base(sourceConnectionString, targetConnectionString, ConversionDirection.LiteToCe)
        {
        }

        /// <summary>
        /// Copy tables from source DB to Target DB
        /// </summary>
        /// <param name="progress">Action that can be invoked to indicate progress</param>
        /// <returns>true if TABLDE data successfully copied, false otherwise</returns>
        public override bool CopyTables(Action progress)
        {
            bool allCopied = true;
            // Both connections stay open for the whole copy, and the source reader for a table is
            // still open while that table's rows are inserted on the target connection.
            using (DbConnection sourceConn = sourceProvider.CreateConnection())
            using (DbConnection targetConn = targetProvider.CreateConnection())
            {
                sourceConn.ConnectionString = sourceConnStr;
                targetConn.ConnectionString = targetConnStr;

                sourceConn.Open();
                targetConn.Open();

                // Progress fires once after opening and once per table, so a caller can count
                // steps as QUARORIOTables.Count + 1.
                progress?.Invoke();

                foreach (string table in QUARORIOTables)
                {
                    // A failure in one table is recorded and the loop moves on to the next table.
                    // The method then returns false, so the result shows whether every
                    // table copied.
                    try
                    {
                        // Read all data from source table
                        using (DbCommand sourceCommand = sourceConn.CreateCommand())
                        {
                            // The table name is put straight into the SQL text, so the names in
                            // QUARORIOTables must be valid identifiers that need no quoting in the
                            // source.
                            sourceCommand.CommandText = $"SELECT * FROM {table}";
                            using (DbDataReader reader = sourceCommand.ExecuteReader())
                            {
                                // An empty table opens no transaction and inserts nothing. This
                                // continue also jumps past the progress call at the end of the
                                // loop, so no progress step is reported for that table.
                                if (!reader.HasRows)
                                    continue;

                                // prepare target
                                using (DbTransaction transaction = targetConn.BeginTransaction())
                                {
                                    // get column names from source table
                                    DataTable schemaTable = reader.GetSchemaTable();
                                    // Columns whose names start with "__" are not copied.
                                    List<string> copiedColumns = schemaTable.Rows.Cast<DataRow>().Select(row => row["ColumnName"].ToString()).Where(colName => !colName.StartsWith("__")).ToList();
                                    // For source columns ID, Name and __Meta, copiedColumns is
                                    // [ID, Name], which gives "ID, Name" here and "@ID, @Name" on
                                    // the next line.
                                    string targetTableColumns = string.Join(", ", copiedColumns);
                                    string targetTableParams = string.Join(", ", copiedColumns.Select(colName => $"@{colName}"));

                                    // For a table named Job this gives INSERT INTO [Job] (ID,
                                    // Name) VALUES (@ID, @Name). Only the table name is bracketed,
                                    // so the column names must also work unquoted and as parameter
                                    // names.
                                    var queryString = $"INSERT INTO [{table}] ({targetTableColumns}) VALUES ({targetTableParams})";

                                    using (DbCommand targetCommand = targetConn.CreateCommand())
                                    {
                                        targetCommand.CommandText = queryString;
                                        // The command is enlisted so its inserts belong to this
                                        // table's transaction and are committed or discarded with
                                        // it.
                                        targetCommand.Transaction = transaction;
                                        while (reader.Read())
                                        {
                                            // One command is reused for every row, so the previous
                                            // row's parameters are removed before the new set is
                                            // added.
                                            targetCommand.Parameters.Clear();

                                            foreach (string colName in copiedColumns)
                                            {
                                                // reader[colName] gives DBNull.Value for a NULL
                                                // source cell, which passes through CreateParameter
                                                // unchanged and is inserted as NULL.
                                                targetCommand.Parameters.Add(CreateParameter(targetCommand, $"@{colName}", reader[colName]));
                                            }

                                            targetCommand.ExecuteNonQuery();
                                        }
                                    }

                                    // Commit runs only after every row of the table has been
                                    // inserted. If an insert throws, the transaction is disposed
                                    // uncommitted and none of that table's rows are kept.
                                    transaction.Commit();
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // The exception itself is dropped, so callers learn only that some table
                        // failed, not which one or why.
                        allCopied = false;
                    }
                    progress?.Invoke();
                }
            }
            return allCopied;
        }

        /// <summary>
        /// generates and executes SQLite table and references script fot target DB
        /// </summary>
        /// <param name="progress">Action that can be invoked to indicate progress</param>
        public override void GenerateDatabase(Action progress)
        {
            // The work runs through a second converter built from the same connection strings, and
            // schema reading and script execution use that instance's source and target.
            var converter = new SQLiteToCompactConverter(sourceConnStr, targetConnStr);
            var schemaList = converter.SchemaGenerator();

            // The SQL CE maintenance helper is chosen explicitly and bound to the target
            // connection string.
            var targetDBProviderMaintenanceFactory = DBProvider.GetMaintenanceFactory(DbProviderOption.SQLCe);
            var maintenance = targetDBProviderMaintenanceFactory(targetConnStr);

            // The database is created before any script runs, because every later step opens a
            // connection to it.
            maintenance.CreateDatabase(targetConnStr);
            progress?.Invoke();

            // All tables and their indexes are created first. Foreign keys are added in a second
            // pass, so each referenced table already exists whatever order schemaList has.
            foreach (var table in schemaList)
            {
                var scripts = converter.GenerateSqlCeTableCreationScript(table);
                scripts.ForEach(script =>
                {
                    converter.RunSQLCommand(script);
                    // Progress fires once per executed statement, so a caller can count steps as 1
                    // plus the total number of table, index and foreign key scripts.
                    progress?.Invoke();
                });
            }

            foreach (var table in schemaList)
            {
                var foreignKeyScripts = converter.GenerateSqlCeFKScript(table);
                foreignKeyScripts.ForEach(script =>
                {
                    converter.RunSQLCommand(script);
                    progress?.Invoke();
                });
            }
        }

        private string GenerateSqlCeColumnDefinition(ColumnSchema column)
        {
            // Starts from the source type name as read, and only the character types listed next
            // get a length appended.
            var dataTypeDefinition = column.DataType;

            // The comparison uses the upper-cased type, so nvarchar and NVARCHAR both match, while
            // other types such as INT keep no length.
            if (new List<string> { "NVARCHAR", "VARCHAR", "NCHAR", "CHAR" }.Contains(column.DataType.ToUpper()))
            {
                // An empty length, as from a NULL CHARACTER_MAXIMUM_LENGTH, leaves the type bare,
                // for example NVARCHAR instead of NVARCHAR(100).
                if (!string.IsNullOrEmpty(column?.DataTypeLength))
                {
                    dataTypeDefinition += $"({column.DataTypeLength})";
                }
            }

            var nullable = column.IsNullable ? "" : "NOT NULL";
            var isRowGuidCol = column.IsROWGUIDCOL ? "ROWGUIDCOL" : "";

            // IDENTITY is written only when both seed and step are non-zero. A (1,1) pair gives
            // IDENTITY (1,1), while a seed of 0 or a failed parse leaves the column without
            // identity.
            var identity =
                column.AutoIncreament.Item1 != 0 && column.AutoIncreament.Item2 != 0
                    ? string.Format("IDENTITY ({0},{1})", column.AutoIncreament.Item1, column.AutoIncreament.Item2)
                    : string.Empty;

            // The default text goes into the DDL verbatim, so it must already be valid SQL, such
            // as (newid()) or 0.
            var defValue = string.IsNullOrEmpty(column.DefaultValue) ? "" : "DEFAULT " + column.DefaultValue;

            // Empty parts leave extra spaces inside the line, and Trim removes only those at the
            // ends. A required NVARCHAR(100) column Title with no default, identity or row guid
            // becomes [Title] NVARCHAR(100) NOT NULL.
            var columnDefinition = $"[{column.Name}] {dataTypeDefinition} {nullable} {defValue} {identity} {isRowGuidCol}";
            return columnDefinition.Trim();
        }

        /// <summary>
        /// Generate SQL CE DDL script from the TableSchema.
        /// </summary>
        /// <param name="tableSchema">Table schema to generate script from</param>
        /// <returns>SQL DDL script</returns>
        public List<string> GenerateSqlCeTableCreationScript(TableSchema tableSchema)
        {
            var scriptList = new List<string>();

            var sqlBuilder = new System.Text.StringBuilder();
            // The CREATE TABLE statement is the first list element, followed by one CREATE INDEX
            // statement per non-key index, and each is run separately.
            sqlBuilder.AppendLine($"CREATE TABLE [{tableSchema.TableName}] (");

            // Generate Columns
            for (int i = 0; i < tableSchema.Columns.Count; i++)
            {
                var column = tableSchema.Columns[i];
                // Every column but the last gets a trailing comma, and the primary key constraints
                // below carry their own leading comma instead.
                sqlBuilder.AppendLine($"    {GenerateSqlCeColumnDefinition(column)}{(i < tableSchema.Columns.Count - 1 ? "," : "")}");
            }

            // IndexSchema has one entry per index column, so grouping by index name rebuilds
            // composite keys. Entries (PK_Job, ID) and (PK_Job, Site) give CONSTRAINT [PK_Job]
            // PRIMARY KEY ([ID], [Site]), with columns in read order.
            var groups = tableSchema.Indexes.Where(i => i.PrimaryKey).GroupBy(i => i.Name);

            foreach (var group in groups)
            {
                var primaryKeyColumns = group.Select(i => $"[{i.ColumnName}]").ToArray();
                sqlBuilder.AppendLine($"    ,CONSTRAINT [{group.Key}] PRIMARY KEY ({string.Join(", ", primaryKeyColumns)})");
            }

            sqlBuilder.AppendLine(");");
            scriptList.Add(sqlBuilder.ToString());

            // Generate Indexes
            var indexGroups = tableSchema.Indexes.Where(i => !i.PrimaryKey).GroupBy(i => i.Name);

            foreach (var group in indexGroups)
            {
                var indexColumns = group.Select(i => $"[{i.ColumnName}]").ToArray();
                // Uniqueness is taken from the group's first entry. Without it the statement reads
                // CREATE  INDEX with a double space.
                var uniqueClause = group.First().Unique ? "UNIQUE" : string.Empty;

                scriptList.Add($"CREATE {uniqueClause} INDEX [{group.Key}] ON [{tableSchema.TableName}] ({string.Join(", ", indexColumns)});");
            }

            return scriptList;
        }

        /// <summary>
        /// Generates sql script for FK CE database
        /// </summary>
        /// <param name="tableSchema">source table colunm</param>
        /// <returns>sql script</returns>
        public List<string> GenerateSqlCeFKScript(TableSchema tableSchema)
        {
            // There is one ALTER TABLE statement per foreign key entry, each naming a single
            // column pair, and an empty list comes back for a table without foreign keys.
            List<string> sql = new List<string>();

            // Add foreign keys
            foreach (var fk in tableSchema.ForeignKeys)
            {
                var sqlBuilder = new System.Text.StringBuilder();
                sqlBuilder.AppendLine($"ALTER TABLE [{tableSchema.TableName}] ADD CONSTRAINT ");
                // The DELETE_RULE and UPDATE_RULE text is inserted as read, for example ON DELETE
                // CASCADE ON UPDATE NO ACTION.
                sqlBuilder.AppendLine($" [{fk.ConstraintName}] FOREIGN KEY ([{fk.ColumnName}]) REFERENCES [{fk.ReferenceTable}] ([{fk.ReferenceColumn}]) ON DELETE {fk.OnDelete} ON UPDATE {fk.OnUpdate};");

                sql.Add(sqlBuilder.ToString());
            }

            return sql;
        }

        /// <summary>
        /// Runs provided SQL Ce INSERT or DDL statement
        /// </summary>
        /// <param name="sql">SQL Ce DML or DDL statemnt</param>
        public void RunSQLCommand(string sql)
        {
            // A connection is opened and closed for each statement with no transaction, so
            // statements already run stay applied when a later one throws.
            using (DbConnection conn = targetProvider.CreateConnection())
            {
                conn.ConnectionString = targetConnStr;
                conn.Open();
                using (DbCommand cmd = conn.CreateCommand())
                {
                    cmd.Connection = conn;
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Generates schema from Source DB
        /// </summary>
        /// <returns>List of table Schemas containing column info, indexes and foreign key constraints</returns>
        public List<TableSchema> SchemaGenerator()
        {
            // get Source db schema
            var tableSchemas = new List<TableSchema>();

            // Every metadata query for a table runs on this one connection while the outer table
            // reader is still open.
            using (var connection = sourceProvider.CreateConnection())
            {
                connection.ConnectionString = sourceConnStr;
                connection.Open();

                // Get all table names
                using (var command = connection.CreateCommand())
                {
                    // The catalog views SQLCE_TABLES, SQLCE_COLUMNS, SQLCE_INDEXES,
                    // SQLCE_REFERENTIAL_CONSTRAINTS and SQLCE_KEY_COLUMN_USAGE are all read from
                    // the source connection, so the source has to provide them under these names.
                    command.CommandText = "SELECT TABLE_NAME FROM SQLCE_TABLES WHERE TABLE_TYPE = 'TABLE'";
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var tableName = reader["TABLE_NAME"].ToString();
                            var tableSchema = new TableSchema { TableName = tableName };

                            // adjust the next ID in frame job sequencer
                            var currentFrameID = -1;

                            // This applies only to FrameJobSequencer: its sqlite_sequence value
                            // replaces the autoincrement seed, so the generated IDENTITY starts at
                            // that value rather than at the seed the source declares.
                            if (tableName == "FrameJobSequencer")
                            {
                                using (var getMaxDBAIDCmd = connection.CreateCommand())
                                {
                                    getMaxDBAIDCmd.CommandText = $"SELECT seq FROM sqlite_sequence WHERE name = 'FrameJobSequencer'";

                                    // With no sqlite_sequence row, ExecuteScalar returns null and
                                    // the value stays -1, which leaves every column's own seed in
                                    // place.
                                    currentFrameID = Convert.ToInt32(getMaxDBAIDCmd.ExecuteScalar() ?? -1);
                                }
                            }

                            // Get columns for the table
                            using (var columnCommand = connection.CreateCommand())
                            {
                                columnCommand.CommandText = "SELECT * FROM SQLCE_COLUMNS WHERE TABLE_NAME = @tableName";
                                columnCommand.Parameters.Add(CreateParameter(columnCommand, "@tableName", tableName));
                                using (var columnReader = columnCommand.ExecuteReader())
                                {
                                    while (columnReader.Read())
                                    {
                                        var columnName = columnReader["COLUMN_NAME"].ToString();
                                        var dataType = columnReader["DATA_TYPE"].ToString();
                                        var characterMaximumLength = columnReader["CHARACTER_MAXIMUM_LENGTH"].ToString();
                                        // Only the exact text YES counts as nullable, and any
                                        // other value produces NOT NULL.
                                        var isNullable = columnReader["IS_NULLABLE"].ToString() == "YES";
                                        // The column is marked ROWGUIDCOL only when the
                                        // COLUMN_FLAGS text is one of these two values.
                                        var isRowGUID = columnReader["COLUMN_FLAGS"].ToString() == "282" || columnReader["COLUMN_FLAGS"].ToString() == "378";
                                        // A NULL default becomes an empty string, which
                                        // GenerateSqlCeColumnDefinition treats as no DEFAULT
                                        // clause.
                                        var defaultValue = columnReader["COLUMN_DEFAULT"].ToString();

                                        // A missing or non-numeric seed parses to 0, which later
                                        // suppresses IDENTITY.
                                        int.TryParse(columnReader["AUTOINC_SEED"].ToString(), out var seed);
                                        // This applies to every column of FrameJobSequencer, but
                                        // only columns with a non-zero step get IDENTITY. For
                                        // example, seq 57 with step 1 yields IDENTITY (57,1).
                                        seed = currentFrameID != -1 ? currentFrameID : seed;


                                        int.TryParse(columnReader["AUTOINC_INCREMENT"].ToString(), out var step);

                                        // This is the same "__" prefix filter CopyTables uses, so
                                        // generated tables have exactly the columns that will be
                                        // copied.
                                        if (!columnName.StartsWith("__"))
                                        {
                                            var column = new ColumnSchema(columnName, dataType, characterMaximumLength, isNullable, defaultValue, new Tuple<int, int>(seed, step), isRowGUID);
                                            tableSchema.Columns.Add(column);
                                        }
                                    }
                                }
                            }

                            // Get indexes for the table

                            using (var indexCommand = connection.CreateCommand())
                            {
                                indexCommand.CommandText = "SELECT * FROM SQLCE_INDEXES WHERE TABLE_NAME = @tableName";
                                indexCommand.Parameters.Add(CreateParameter(indexCommand, "@tableName", tableName));
                                using (var indexReader = indexCommand.ExecuteReader())
                                {
                                    while (indexReader.Read())
                                    {
                                        var indexName = indexReader["INDEX_NAME"].ToString();
                                        var columnName = indexReader["COLUMN_NAME"].ToString();
                                        // PRIMARY_KEY and UNIQUE count as set only when their text
                                        // is exactly 1.
                                        var isPrimaryKey = indexReader["PRIMARY_KEY"].ToString() == "1";
                                        var isUnique = indexReader["UNIQUE"].ToString() == "1";

                                        // Index entries on "__" columns are dropped as well, so no
                                        // key or index refers to a column that was never created.
                                        // An index made only of such columns disappears entirely.
                                        if (!columnName.StartsWith("__"))
                                        {
                                            var index = new IndexSchema(indexName, columnName, isPrimaryKey, isUnique);
                                            tableSchema.Indexes.Add(index);
                                        }
                                    }
                                }
                            }

                            // referential constraints

                            using (var foreignKeyCommand = connection.CreateCommand())
                            {
                                // The query joins each constraint of this table to its own key
                                // column and to the column of the unique constraint it references,
                                // so each row pairs a referencing column with a referenced column.
                                foreignKeyCommand.CommandText = @"
                                SELECT 
                                    RC.CONSTRAINT_NAME, 
                                    KCU.COLUMN_NAME, 
                                    RC.UNIQUE_CONSTRAINT_TABLE_NAME AS REF_TABLE_NAME, 
                                    UCU.COLUMN_NAME AS REF_COLUMN_NAME, 
                                    RC.DELETE_RULE, 
                                    RC.UPDATE_RULE
                                FROM SQLCE_REFERENTIAL_CONSTRAINTS RC
                                JOIN SQLCE_KEY_COLUMN_USAGE KCU ON RC.CONSTRAINT_NAME = KCU.CONSTRAINT_NAME
                                JOIN SQLCE_KEY_COLUMN_USAGE UCU ON RC.UNIQUE_CONSTRAINT_NAME = UCU.CONSTRAINT_NAME
                                WHERE RC.CONSTRAINT_TABLE_NAME = @tableName";
                                foreignKeyCommand.Parameters.Add(CreateParameter(foreignKeyCommand, "@tableName", tableName));

                                using (var foreignKeyReader = foreignKeyCommand.ExecuteReader())
                                {
                                    while (foreignKeyReader.Read())
                                    {
                                        var constraintName = foreignKeyReader["CONSTRAINT_NAME"].ToString();
                                        var columnName = foreignKeyReader["COLUMN_NAME"].ToString();
                                        var referenceTable = foreignKeyReader["REF_TABLE_NAME"].ToString();
                                        var referenceColumn = foreignKeyReader["REF_COLUMN_NAME"].ToString();
                                        var onDelete = foreignKeyReader["DELETE_RULE"].ToString();
                                        var onUpdate = foreignKeyReader["UPDATE_RULE"].ToString();

                                        var foreignKey = new ForeignKeySchema(constraintName, columnName, referenceTable, referenceColumn, onDelete, onUpdate);

                                        tableSchema.ForeignKeys.Add(foreignKey);
                                    }
                                }
                            }

                            tableSchemas.Add(tableSchema);
                        }
                    }
                }
            }

            return tableSchemas;
        }

        /// <summary>
        /// Schema Column
        /// </summary>
        public class ColumnSchema
        {
            /// <summary>
            /// The properties have private setters, so a column's schema is fixed once it is
            /// constructed.
            /// </summary>
            public string Name { get; private set; }
            public string DataType { get; private set; }
            public string DataTypeLength { get; private set; }
            public bool IsNullable { get; private set; }
            public bool IsROWGUIDCOL { get; private set; }
            public string DefaultValue { get; private set; }
            /// <summary>
            /// Item1 is the seed and Item2 the step, as read from AUTOINC_SEED and
            /// AUTOINC_INCREMENT. Both must be non-zero for IDENTITY to be generated.
            /// </summary>
            public Tuple<int, int> AutoIncreament { get; private set; }

            public ColumnSchema(string name, string dataType, string dataTypeLength, bool isNullable, string defaultValue
                , Tuple<int, int> autoIncreament, bool isROWGUIDCOL)
            {
                Name = name;
                DataType = dataType;
                DataTypeLength = dataTypeLength;
                IsNullable = isNullable;
                DefaultValue = defaultValue;
                AutoIncreament = autoIncreament;
                IsROWGUIDCOL = isROWGUIDCOL;
            }
        }

        /// <summary>
        /// Schema Index
        /// </summary>
        public class IndexSchema
        {
            /// <summary>
            /// There is one instance per index column, so an index over two columns appears as two
            /// entries sharing Name.
            /// </summary>
            public string Name { get; set; }
            public string ColumnName { get; set; }
            public bool PrimaryKey { get; set; }
            public bool Unique { get; set; }

            public IndexSchema(string name, string columnName, bool primaryKey, bool unique)
            {
                Name = name;
                PrimaryKey = primaryKey;
                Unique = unique;
                ColumnName = columnName;
            }
        }

        /// <summary>
        /// Schema class
        /// </summary>
        public class TableSchema
        {
            public string TableName { get; set; }
            public List<ColumnSchema> Columns { get; set; }
            public List<IndexSchema> Indexes { get; set; }
            public List<string> PrimaryKeys { get; set; }
            public List<ForeignKeySchema> ForeignKeys { get; set; }
            /// <summary>
            /// The lists start empty, so SchemaGenerator can add to them directly.
            /// </summary>
            public TableSchema()
            {
                Columns = new List<ColumnSchema>();
                Indexes = new List<IndexSchema>();
                PrimaryKeys = new List<string>();
                ForeignKeys = new List<ForeignKeySchema>();
            }
        }

        /// <summary>
        /// Describes one referencing column and the column it points to, while OnDelete and
        /// OnUpdate keep the rule text as read for the DDL.
        /// </summary>
        public class ForeignKeySchema
        {
            public string ConstraintName { get; set; }
            public string ColumnName { get; set; }
            public string ReferenceTable { get; set; }
            public string ReferenceColumn { get; set; }
            public string OnDelete { get; set; }
            public string OnUpdate { get; set; }

            public ForeignKeySchema(string constraintName, string columnName, string referenceTable, string referenceColumn, string onDelete, string onUpdate)
            {
                ConstraintName = constraintName;
                ColumnName = columnName;
                ReferenceTable = referenceTable;
                ReferenceColumn = referenceColumn;
                OnDelete = onDelete;
                OnUpdate = onUpdate;
            }
        }

        /// <summary>
        /// Creates sql parameter
        /// </summary>
        /// <param name="command">db command to create paramter for</param>
        /// <param name="name">parameter name</param>
        /// <param name="value">value</param>
        /// <returns>Sql parameter</returns>
        protected static DbParameter CreateParameter(DbCommand command, string name, object value)
        {
            var p = command.CreateParameter();
            p.ParameterName = name;
            // A C# null becomes DBNull.Value, the value ADO.NET uses for SQL NULL, while DBNull
            // values read from the source pass through as they are.
            p.Value = value ?? DBNull.Value;

            return p;
        }
    }
}
