/*
 * Copies a database read through the source connection into a new SQL Server Compact database,
 * schema first and then data. SchemaGenerator reads tables, columns, indexes and foreign keys from
 * the SQLCE_ catalog views, plus one sqlite_sequence value, into the nested TableSchema,
 * ColumnSchema, IndexSchema and ForeignKeySchema objects. GenerateDatabase turns those objects
 * into CREATE TABLE, CREATE INDEX and ALTER TABLE scripts and runs them one by one through
 * RunSQLCommand. CopyTables then streams rows from each source table into the matching target
 * table with parameterized INSERTs. The methods share the providers, factory and connection
 * strings held by the DBConverter base, and CopyTables expects GenerateDatabase to have built the
 * target tables first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using QUARORIO.CPTypes.DB;

namespace QUARORIO.Db
{
    /// <summary>
    /// Converter used in the LiteToCe direction: it reads the schema from the source connection,
    /// creates the Compact database, then copies rows table by table.
    /// </summary>
    public class SQLiteToCompactConverter : DBConverter
    {
        
        /// <summary>
        /// Both connection strings are passed straight to the base with the direction fixed to
        /// LiteToCe, so an instance made here always converts in that direction.
        /// </summary>
        public SQLiteToCompactConverter(string sourceConnectionString = null, string targetConnectionString = null)
            :base(sourceConnectionString, targetConnectionString, DBConverter.ConversionDirection.LiteToCe)
        {
        }
        /// <summary>
        /// Copies each table listed in QUARORIOTables, each in its own transaction. A failure in
        /// a table moves on to the next table, and the method then returns false. progress fires
        /// once after opening and once per table.
        /// </summary>
        public override bool CopyTables(Action progress)
        {
            // Starts as true and is only cleared in the catch block, so one failed table is enough
            // to make the method return false.
            bool allCopied = true;
            using (DbConnection sourceConn = sourceProvider.CreateConnection())
            using (DbConnection targetConn = targetProvider.CreateConnection())
            {
                // Both connections stay open for the whole copy: the source reader stays open
                // while the target runs the inserts for that table.
                sourceConn.ConnectionString = sourceConnStr;
                targetConn.ConnectionString = targetConnStr;
                sourceConn.Open();
                targetConn.Open();

                if (progress != null)
                {
                    progress();
                }

                // Tables are copied in list order while foreign keys already exist on the target,
                // so a referencing table must come after the table it references.
                foreach (var tableName in DBConverter.QUARORIOTables)
                {
                    try
                    {
                        using (var cmd = sourceConn.CreateCommand())
                        {
                            // Table names come from the QUARORIOTables list and not from caller
                            // input; the source query uses the name as it is, while the target
                            // INSERT wraps it in brackets.
                            cmd.CommandText = $"SELECT * FROM {tableName}";
                            using (var reader = cmd.ExecuteReader())
                            {
                                // Checked before any transaction is started, so an empty table
                                // opens no transaction on the target.
                                if (!reader.HasRows)
                                {
                                    // Empty tables skip the per-table progress call because
                                    // continue bypasses it.
                                    continue;
                                }
                                // One transaction covers the identity check, both IDENTITY_INSERT
                                // switches and every row of the table, so a failure on any row
                                // disposes it without Commit and none of that table's rows are
                                // kept.
                                using (var transaction = targetConn.BeginTransaction())
                                {
                                    var schemaTable = reader.GetSchemaTable();
                                    // Column names are taken from the source reader, except those
                                    // starting with "__", and used unquoted, so every copied column
                                    // must exist under the same name in the target table.
                                    var copiedColumns = schemaTable.Rows.Cast<DataRow>().Select(row => row["ColumnName"].ToString()).Where(columnName => !columnName.StartsWith("__")).ToList();
                                    var columnNames = string.Join(", ", copiedColumns);
                                    // For copied columns Id and Name this gives "@Id, @Name", in
                                    // the same order as columnNames, so placeholders and columns
                                    // line up by position.
                                    var columnValues = string.Join(", ", copiedColumns.Select(columnName => "@" + columnName));

                                    // Example: table Job with columns Id and Name gives "INSERT
                                    // INTO [Job] (Id, Name) VALUES (@Id, @Name)".
                                    var insertSql = $"INSERT INTO [{tableName}] ({columnNames}) VALUES ({columnValues})";
                                    // The check runs on the target inside the transaction, so it
                                    // reads the schema that GenerateDatabase created there.
                                    var hasIdentity = HasIdentityColumn(targetConn, transaction, tableName);
                                    if (hasIdentity)
                                    {
                                        // With IDENTITY_INSERT on, the identity values read from
                                        // the source are stored as they are instead of being
                                        // generated again, which keeps foreign keys in later
                                        // tables pointing at the right rows.
                                        SetIdentityInsert(targetConn, transaction, tableName, true);
                                    }

                                    using (var insertCmd = targetConn.CreateCommand())
                                    {
                                        insertCmd.CommandText = insertSql;
                                        // The command must join the open transaction, or the
                                        // target connection would refuse to run it while a
                                        // transaction is pending.
                                        insertCmd.Transaction = transaction;

                                        while (reader.Read())
                                        {
                                            // Parameters are rebuilt for every row, with one
                                            // parameter per column named after the column.
                                            insertCmd.Parameters.Clear();
                                            foreach (string columnName in copiedColumns)
                                            {
                                                // The parameter name is the same "@" + column name
                                                // used in the VALUES list; a NULL source value
                                                // arrives as DBNull and is passed on as SQL NULL.
                                                insertCmd.Parameters.Add(CreateParameter(insertCmd, $"@{columnName}", reader[columnName]));
                                            }
                                            insertCmd.ExecuteNonQuery();
                                        }
                                    }

                                    // Identity insert is switched back off inside the same
                                    // transaction, before the commit.
                                    if (hasIdentity)
                                    {
                                        SetIdentityInsert(targetConn, transaction, tableName, false);
                                    }
                                    transaction.Commit();
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // The exception is swallowed so that the remaining tables are still
                        // copied; the failed table ends with none of its rows committed.
                        allCopied = false;
                    }                    
                    // Runs after both success and failure, so a caller counting progress steps
                    // sees one step for every table that had rows.
                    if(progress != null)
                    {
                        progress();
                    }
                }
            }

            // True only if no table threw while it was being copied.
            return allCopied;
        }
        /// <summary>
        /// Creates the target database, runs every table and index script, and only then runs all
        /// foreign key scripts, so that each referenced table exists before any constraint points
        /// at it. Schemas come from a fresh converter built on the same connection strings.
        /// </summary>
        public override void GenerateDatabase(Action progress)
        {
            var converter = new SQLiteToCompactConverter(sourceConnStr, targetConnStr);
            var schemas = converter.SchemaGenerator();
            // Gets the SQL Server Compact maintenance factory, builds it with a new
            // SqlCeConnectionString, and creates the empty database file that targetConnStr names
            // before any script runs.
            var maintanenceFactory = CPTypes.DB.DBProvider.GetMaintenanceFactory(CPTypes.DB.DbProviderOption.SqlCe)(new SqlCeConnectionString());
            maintanenceFactory.CreateDatabase(targetConnStr);
            // Progress fires once here after the database is created, then once for every script
            // that is run.
            progress?.Invoke();

            foreach (var schema in schemas)
            {
                // For each table the CREATE TABLE script runs first, then its index scripts,
                // because GenerateSqlCeTableCreationScript returns them in that order.
                converter.GenerateSqlCeTableCreationScript(schema).ForEach(script =>
                {
                    converter.RunSQLCommand(script);
                    progress?.Invoke();
                });
            }

            foreach (var table in schemas)
            {
                // Foreign keys are added in a second pass over the same schema list, after every
                // table already exists.
                converter.GenerateSqlCeFKScript(table).ForEach(script =>
                {
                    converter.RunSQLCommand(script);
                    progress?.Invoke();
                });
            }
        }
        /// <summary>
        /// Builds one column line. A length is appended only for the character types. Empty parts
        /// leave extra spaces inside the line, and only the ends are trimmed.
        /// </summary>
        private string GenerateSqlCeColumnDefinition(ColumnSchema column)
        {
            string type = column.DataType;

            var validTypesWithLength = new List<string>() { "NVARCHAR", "VARCHAR", "NCHAR", "CHAR" };
            // The type is compared in upper case, so "nvarchar" with a length of "100" becomes
            // "nvarchar(100)", while "int" never gets a length.
            if (validTypesWithLength.Contains(column.DataType.ToUpper()))
            {
                if (!string.IsNullOrEmpty(column?.DataTypeLength))
                {
                    type += $"({column.DataTypeLength})";
                }
            }

            string nullable = column.IsNullable ? "" : "NOT NULL";
            string rowGuidCol = column.IsROWGUIDCOL ? "ROWGUIDCOL" : "";
            // IDENTITY is emitted only when both seed and increment are nonzero, so a column with
            // a seed of 0 loses its identity.
            string autoIncreament = column.AutoIncreament.Item1 != 0 && column.AutoIncreament.Item2 != 0 ? $"IDENTITY ({column.AutoIncreament.Item1},{column.AutoIncreament.Item2})" : string.Empty;
            string defaultValue = string.IsNullOrEmpty(column.DefaultValue) ? "" : "DEFAULT " + column.DefaultValue;

            // Example: a column Id of type int, not nullable, with no default and seed 1,
            // increment 1 gives "[Id] int NOT NULL  IDENTITY (1,1)", with two spaces where the
            // empty default was.
            return $"[{column.Name}] {type} {nullable} {defaultValue} {autoIncreament} {rowGuidCol}".Trim();
        }

        /// <summary>
        /// Returns the CREATE TABLE script as its first element, followed by one CREATE INDEX
        /// script for each index name that is not a primary key.
        /// </summary>
        public List<string> GenerateSqlCeTableCreationScript(TableSchema tableSchema)
        {
            var tableScripts = new List<string>();

            var tableCreationScript = new StringBuilder();
            tableCreationScript.AppendLine($"CREATE TABLE [{tableSchema.TableName}] (");

            for (int i = 0; i < tableSchema.Columns.Count; i++)
            {
                var column = tableSchema.Columns[i];

                // A comma follows every column line except the last, so the table still parses
                // when no primary key constraint comes after it.
                tableCreationScript.AppendLine($"    {GenerateSqlCeColumnDefinition(column)}" + (i < tableSchema.Columns.Count - 1 ? "," : ""));
            }

            // Index rows arrive one per column, so grouping by index name turns them back into one
            // constraint or index per name, keeping composite keys together.
            var primaryKeyGroups = tableSchema.Indexes.Where(i => i.PrimaryKey).GroupBy(i => i.Name);
            foreach (var group in primaryKeyGroups)
            {
                var columns = group.Select(i => $"[{i.ColumnName}]").ToArray();
                // The leading comma attaches the constraint to the column list, since the last
                // column line carries no trailing comma.
                tableCreationScript.AppendLine($"    ,CONSTRAINT [{group.Key}] PRIMARY KEY ({string.Join(", ", columns)})");
            }

            // Closes the column and constraint list; the table script ends here, before any index
            // is created.
            tableCreationScript.AppendLine(");");

            tableScripts.Add(tableCreationScript.ToString());

            // Takes every non primary key index, unique or not; a non-unique one produces "CREATE
            // INDEX" with an empty word between the two keywords.
            var uniqueIndexGroups = tableSchema.Indexes.Where(i => i.PrimaryKey == false).GroupBy(i => i.Name);
            foreach (var group in uniqueIndexGroups)
            {
                var columns = group.Select(i => $"[{i.ColumnName}]").ToArray();
                // Uniqueness is taken from the first row of each group.
                var uniqueSpec = group.First().Unique ? "UNIQUE" : string.Empty;
                // Example: index IX_Name on table Job over Name and Code, marked unique, gives
                // "CREATE UNIQUE INDEX [IX_Name] ON [Job] ([Name], [Code]);".
                tableScripts.Add($"CREATE {uniqueSpec} INDEX [{group.Key}] ON [{tableSchema.TableName}] ({string.Join(", ", columns)});");
            };

            return tableScripts;
        }

        /// <summary>
        /// Produces one ALTER TABLE script for each ForeignKeySchema row of the table, in the order
        /// the catalog query returned them.
        /// </summary>
        public List<string> GenerateSqlCeFKScript(TableSchema tableSchema)
        {
            var fkScripts = new List<string>();

            foreach (var fk in tableSchema.ForeignKeys)
            {
                var alterTableScript = new StringBuilder();
                // The statement is written over two lines; only the line break separates "ADD
                // CONSTRAINT" from the constraint name, which the SQL parser treats as ordinary
                // whitespace.
                alterTableScript.AppendLine($"ALTER TABLE [{tableSchema.TableName}] " +
                                            $"ADD CONSTRAINT ");
                // The delete and update rules are written exactly as the catalog text read in
                // SchemaGenerator, with no mapping or check.
                alterTableScript.AppendLine($" [{fk.ConstraintName}] " +
                                            $"FOREIGN KEY ([{fk.ColumnName}]) " +
                                            $"REFERENCES [{fk.ReferenceTable}] ([{fk.ReferenceColumn}]) " +
                                            $"ON DELETE {fk.OnDelete} " +
                                            $"ON UPDATE {fk.OnUpdate};");

                fkScripts.Add(alterTableScript.ToString());
            }

            return fkScripts;
        }

        /// <summary>
        /// Reads tables, columns, indexes and foreign keys through the source connection, using the
        /// SQLCE_ catalog views, into one TableSchema per table.
        /// </summary>
        public List<TableSchema> SchemaGenerator()
        {
            // Filled in the order SQLCE_TABLES returns its rows, and GenerateDatabase creates the
            // tables in that same order.
            var schemas = new List<TableSchema>();

            using (var conn = this.sourceProvider.CreateConnection())
            {
                // This connection reads the source catalog only; the target is not touched while
                // the schema is read.
                conn.ConnectionString = sourceConnStr;
                conn.Open();
                using (var cmdTable = conn.CreateCommand())
                {
                    // Only rows whose TABLE_TYPE is 'TABLE' are read, so any other kind of entry
                    // in the catalog gets no schema.
                    cmdTable.CommandText = @"SELECT TABLE_NAME FROM SQLCE_TABLES WHERE TABLE_TYPE = 'TABLE'";
                    using (var tableReader = cmdTable.ExecuteReader())
                    {
                        while (tableReader.Read())
                        {
                            var tableName = tableReader["TABLE_NAME"].ToString();
                            var tableSchema = new TableSchema { TableName = tableName };

                            // For FrameJobSequencer, the last value stored in sqlite_sequence plus
                            // the increment replaces the identity seed of every column in that table,
                            // so that newly generated values continue after the copied rows instead
                            // of restarting.
                            var lastSeed = -1;
                            // An exact, case-sensitive name match, so only this one table gets its
                            // seed taken from sqlite_sequence.
                            if(tableName == "FrameJobSequencer")
                            {
                                using (var cmdSeq = conn.CreateCommand())
                                {
                                    cmdSeq.CommandText = "SELECT seq FROM sqlite_sequence WHERE name = 'FrameJobSequencer'";
                                    // ExecuteScalar returns null when no sequence row exists, and
                                    // -1 then keeps the catalog seed.
                                    lastSeed = Convert.ToInt32(cmdSeq.ExecuteScalar() ?? -1);                                    
                                }
                            }
                            
                            using (var cmdColumn = conn.CreateCommand())
                            {
                                cmdColumn.CommandText = "SELECT * FROM SQLCE_COLUMNS WHERE TABLE_NAME = @tableName";
                                // The table name is passed as a parameter here, unlike the SELECT
                                // in CopyTables, which writes it into the command text.
                                cmdColumn.Parameters.Add(CreateParameter(cmdColumn, "@tableName", tableName));
                                using (var columnReader = cmdColumn.ExecuteReader())
                                {
                                    while (columnReader.Read())
                                    {
                                        var columnName = columnReader["COLUMN_NAME"].ToString();
                                        var dataType = columnReader["DATA_TYPE"].ToString();
                                        // For a column with no maximum length the value is DBNull,
                                        // whose ToString is an empty string, so
                                        // GenerateSqlCeColumnDefinition appends no length.
                                        var dataTypeLength = columnReader["CHARACTER_MAXIMUM_LENGTH"].ToString();
                                        // Only the exact text "YES" counts as nullable; anything
                                        // else, including an empty value, gives a NOT NULL column.
                                        var isNullable = columnReader["IS_NULLABLE"].ToString() == "YES";
                                        var isRowGuidCol = columnReader["COLUMN_FLAGS"].ToString() == "282" || columnReader["COLUMN_FLAGS"].ToString() == "378";
                                        // A missing default reads as an empty string, so the
                                        // column definition gets no DEFAULT clause.
                                        var defaultValue = columnReader["COLUMN_DEFAULT"].ToString();
                                        // A seed or increment that does not parse becomes 0, which
                                        // suppresses IDENTITY in the column definition.
                                        int.TryParse(columnReader["AUTOINC_SEED"].ToString(), out int autoSeed);
                                        int.TryParse(columnReader["AUTOINC_INCREMENT"].ToString(), out int autoIncr);
                                        // Example: a stored sequence value of 120 with an
                                        // increment of 1 gives a seed of 121; with lastSeed at -1
                                        // the seed parsed from the catalog is kept.
                                        autoSeed = lastSeed != -1 ? lastSeed + autoIncr : autoSeed;
                                        // Columns and index entries whose names start with "__"
                                        // are left out of the target schema.
                                        if (!columnName.StartsWith("__"))
                                        {
                                            // The seed and increment are stored as Item1 and
                                            // Item2, which is the order
                                            // GenerateSqlCeColumnDefinition reads them in.
                                            var columnSchema = new ColumnSchema(columnName, dataType, dataTypeLength, isNullable, defaultValue, new Tuple<int, int>(autoSeed, autoIncr), isRowGuidCol);
                                            tableSchema.Columns.Add(columnSchema);
                                        }
                                    }
                                }
                            }

                            using (var cmdIndexes = conn.CreateCommand())
                            {
                                cmdIndexes.CommandText = "SELECT * FROM SQLCE_INDEXES WHERE TABLE_NAME = @tableName";
                                cmdIndexes.Parameters.Add(CreateParameter(cmdIndexes, "@tableName", tableName));
                                using (var indexReader = cmdIndexes.ExecuteReader())
                                {
                                    while (indexReader.Read())
                                    {
                                        var indexName = indexReader["INDEX_NAME"].ToString();
                                        var columnName = indexReader["COLUMN_NAME"].ToString();
                                        // Both flags count only when the text is exactly "1"; any
                                        // other value, DBNull included, reads as false.
                                        var primaryKey = indexReader["PRIMARY_KEY"].ToString() == "1";
                                        var unique = indexReader["UNIQUE"].ToString() == "1";
                                        if (!columnName.StartsWith("__"))
                                        {
                                            var indexSchema = new IndexSchema(indexName, columnName, primaryKey, unique);
                                            tableSchema.Indexes.Add(indexSchema);
                                        }

                                    }
                                }
                            }

                            using (var cmdFKs = conn.CreateCommand())
                            {
                                // RC gives each foreign key constraint of the table, KCU gives the
                                // column that refers, and UCU gives the column of the unique
                                // constraint it points at; each pair of matching rows becomes one
                                // result row.
                                cmdFKs.CommandText = @"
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
                                cmdFKs.Parameters.Add(CreateParameter(cmdFKs, "@tableName", tableName));

                                using (var fkReader = cmdFKs.ExecuteReader())
                                {
                                    while (fkReader.Read())
                                    {
                                        var constraintName = fkReader["CONSTRAINT_NAME"].ToString();
                                        var columnFKName = fkReader["COLUMN_NAME"].ToString();
                                        var refTableName = fkReader["REF_TABLE_NAME"].ToString();
                                        var refColumnName = fkReader["REF_COLUMN_NAME"].ToString();
                                        var deleteRule = fkReader["DELETE_RULE"].ToString();
                                        var updateRule = fkReader["UPDATE_RULE"].ToString();

                                        var foreignKeySchema = new ForeignKeySchema(constraintName, columnFKName, refTableName, refColumnName, deleteRule, updateRule);
                                        tableSchema.ForeignKeys.Add(foreignKeySchema);
                                    }
                                }
                            }
                            // The schema is added only after its columns, indexes and foreign keys
                            // have all been read, so every entry in the list is complete.
                            schemas.Add(tableSchema);
                        }
                    }
                }
            }
            return schemas;
        }

        /// <summary>
        /// Opens a new target connection for each script, so every statement runs and commits on
        /// its own, and a failure throws after earlier scripts have already been applied.
        /// </summary>
        public void RunSQLCommand(string sql)
        {
            using (var conn = this.targetProvider.CreateConnection())
            {
                conn.ConnectionString = targetConnStr;
                conn.Open();
                // The command comes from targetFactory while the connection comes from
                // targetProvider; the command is attached to that connection explicitly before it
                // runs.
                using (var cmdIndexes = this.targetFactory.CreateCommand())
                {
                    cmdIndexes.Connection = conn;
                    cmdIndexes.CommandText = sql;
                    cmdIndexes.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// A null value is sent as DBNull, because a parameter whose Value is null is treated as
        /// missing rather than as SQL NULL.
        /// </summary>
        protected static DbParameter CreateParameter(DbCommand command, string name, object value)
        {
            var param = command.CreateParameter();
            param.ParameterName = name;
            // Both DataReader values and plain strings go through here, so nulls are mapped in one
            // place for the SELECT filters and for the INSERTs.
            param.Value = value ?? DBNull.Value;
            return param;
        }

        private static bool HasIdentityColumn(DbConnection conn, DbTransaction transaction, string tableName)
        {
            using (var cmd = conn.CreateCommand())
            {
                cmd.Transaction = transaction;
                // Counts the columns of the table on the target that have an identity seed, and
                // any count above zero means the table has an identity column.
                cmd.CommandText = "SELECT COUNT(*) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @tableName AND AUTOINC_SEED IS NOT NULL";
                cmd.Parameters.Add(CreateParameter(cmd, "@tableName", tableName));
                // COUNT(*) always returns one row, so the scalar is never null here and Convert
                // gets a number.
                return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
            }
        }

        private static void SetIdentityInsert(DbConnection conn, DbTransaction transaction, string tableName, bool enabled)
        {
            using (var cmd = conn.CreateCommand())
            {
                cmd.Transaction = transaction;
                // Example: table Job and enabled true give "SET IDENTITY_INSERT [Job] ON".
                cmd.CommandText = $"SET IDENTITY_INSERT [{tableName}] " + (enabled ? "ON" : "OFF");
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Carries one column definition from SchemaGenerator to GenerateSqlCeColumnDefinition; its
        /// private setters leave it unchanged after construction.
        /// </summary>
        public class ColumnSchema
        {
            public string Name { get; private set; }
            public string DataType { get; private set; }
            public string DataTypeLength { get; private set; }
            public bool IsNullable { get; private set; }
            public bool IsROWGUIDCOL { get; private set; }
            public string DefaultValue { get; private set; }
            /// <summary>
            /// Item1 is the identity seed and Item2 the increment; IDENTITY is written only when
            /// both are nonzero.
            /// </summary>
            public Tuple<int, int> AutoIncreament { get; private set; }

            public ColumnSchema(string name, string dataType, string dataTypeLength, bool isNullable, string defaultValue, Tuple<int, int> autoIncreament, bool isROWGUIDCOL)
            {
                this.Name = name;
                this.DataType = dataType;
                this.DataTypeLength = dataTypeLength;
                this.IsNullable = isNullable;
                this.DefaultValue = defaultValue;
                this.AutoIncreament = autoIncreament;
                this.IsROWGUIDCOL = isROWGUIDCOL;
            }
        }
        /// <summary>
        /// Holds one catalog row per indexed column, so a composite index has several instances
        /// that share the same Name.
        /// </summary>
        public class IndexSchema
        {
            public string Name { get; set; }
            public string ColumnName { get; set; }
            public bool PrimaryKey { get; set; }
            public bool Unique { get; set; }

            public IndexSchema(string name, string columnName, bool primaryKey, bool unique)
            {
                this.Name = name;
                this.PrimaryKey = primaryKey;
                this.Unique = unique;
                this.ColumnName = columnName;
            }
        }
        /// <summary>
        /// All four lists start empty, so SchemaGenerator can add to them without null checks and a
        /// table with no indexes yields no extra scripts.
        /// </summary>
        public class TableSchema
        {
            public string TableName { get; set; }
            public List<ColumnSchema> Columns { get; set; }
            public List<IndexSchema> Indexes { get; set; }
            public List<string> PrimaryKeys { get; set; }
            public List<ForeignKeySchema> ForeignKeys { get; set; }

            public TableSchema()
            {
                Columns = new List<ColumnSchema>();
                Indexes = new List<IndexSchema>();
                PrimaryKeys = new List<string>();
                ForeignKeys = new List<ForeignKeySchema>();
            }
        }

        /// <summary>
        /// Holds one referencing column and one referenced column per instance; OnDelete and
        /// OnUpdate keep the catalog's rule text as read.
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
                this.ConstraintName = constraintName;
                this.ColumnName = columnName;
                this.ReferenceTable = referenceTable;
                this.ReferenceColumn = referenceColumn;
                this.OnDelete = onDelete;
                this.OnUpdate = onUpdate;
            }
        }
    }

}
