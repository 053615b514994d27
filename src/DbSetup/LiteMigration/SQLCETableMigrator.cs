/*
 * Copies the schema metadata of a SQL Server Compact database into plain SQLite tables. A fixed
 * list of TableSchema entries names seven INFORMATION_SCHEMA views, and for each one the SQLite
 * table and columns that receive its rows. MigrateSQLCEToSQLite opens both connections and creates
 * every target table first. It then reads each whole view into a DataTable and inserts the rows
 * one by one as positional values. Read and insert errors are written to the console and skipped,
 * so the run continues past a failing view or row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using DBBraraNex5_0_0.DbAdaption;

namespace DbSetup.LiteMigration
{
    /// <summary>
    /// Holds two provider factories and two connection strings; connections are created and
    /// disposed inside MigrateSQLCEToSQLite, so the instance keeps no open connection between
    /// calls.
    /// </summary>
    public class SQLCETableMigrator
    {
        /// <summary>
        /// Besides creating the CE connection, this factory also creates the data adapter in
        /// GetDataFromSQLCE, which is handed a command from that connection, so both must come from
        /// the same provider.
        /// </summary>
        public DbProviderFactory _ceProvider;
        public DbProviderFactory _liteProvider;
        private readonly IDbAdaption _adaptionCe;
        private readonly IDbAdaption _adaptionLite;
        /// <summary>
        /// Applied only when MigrateSQLCEToSQLite creates its connections; nothing checks them
        /// earlier.
        /// </summary>
        private readonly string _ceConnStr;
        private readonly string _liteConnStr;
        /// <summary>
        /// Each entry pairs a target table name with the source view read by SELECT *. Inserts list
        /// no column names, so each Columns list must match the number and order of the columns its
        /// view returns. A count mismatch makes every insert for that table fail and only be
        /// logged. TEXT and INTEGER are SQLite declared types, used verbatim in CREATE TABLE.
        /// </summary>
        public List<TableSchema> schemaDefinitions = new List<TableSchema>
            {
                new TableSchema
                {
                    // TableName values are spliced unquoted into CREATE TABLE and INSERT
                    // statements, so they must be valid bare SQLite identifiers.
                    TableName = "SQLCE_TABLES",
                    SchemaTableName = "INFORMATION_SCHEMA.TABLES",
                    Columns = new List<ColumnSchema>
                    {
                        new ColumnSchema("TABLE_CATALOG", "TEXT"),
                        new ColumnSchema("TABLE_SCHEMA", "TEXT"),
                        new ColumnSchema("TABLE_NAME", "TEXT"),
                        new ColumnSchema("TABLE_TYPE", "TEXT"),
                        new ColumnSchema("IS_INSERTABLE_INTO", "TEXT"),
                        new ColumnSchema("IS_TYPED", "TEXT"),
                        new ColumnSchema("IS_VIEW", "TEXT"),
                        new ColumnSchema("IS_SYSTEM_VERSIONED", "TEXT"),
                        new ColumnSchema("IS_TEMPORAL", "TEXT"),
                    }
                },
                new TableSchema
                {
                    TableName = "SQLCE_COLUMNS",
                    SchemaTableName = "INFORMATION_SCHEMA.COLUMNS",
                    Columns = new List<ColumnSchema>
                    {
                        new ColumnSchema("TABLE_CATALOG", "TEXT"),
                        new ColumnSchema("TABLE_SCHEMA", "TEXT"),
                        new ColumnSchema("TABLE_NAME", "TEXT"),
                        new ColumnSchema("COLUMN_NAME", "TEXT"),
                        new ColumnSchema("COLUMN_GUID", "TEXT"),
                        new ColumnSchema("COLUMN_PROPID", "INTEGER"),
                        new ColumnSchema("ORDINAL_POSITION", "INTEGER"),
                        new ColumnSchema("COLUMN_HASDEFAULT", "INTEGER"),
                        new ColumnSchema("COLUMN_DEFAULT", "TEXT"),
                        new ColumnSchema("COLUMN_FLAGS", "INTEGER"),
                        new ColumnSchema("IS_NULLABLE", "TEXT"),
                        new ColumnSchema("DATA_TYPE", "TEXT"),
                        new ColumnSchema("TYPE_GUID", "TEXT"),
                        new ColumnSchema("CHARACTER_MAXIMUM_LENGTH", "INTEGER"),
                        new ColumnSchema("CHARACTER_OCTET_LENGTH", "INTEGER"),
                        new ColumnSchema("NUMERIC_PRECISION", "INTEGER"),
                        new ColumnSchema("NUMERIC_SCALE", "INTEGER"),
                        new ColumnSchema("DATETIME_PRECISION", "INTEGER"),
                        new ColumnSchema("CHARACTER_SET_CATALOG", "TEXT"),
                        new ColumnSchema("CHARACTER_SET_SCHEMA", "TEXT"),
                        new ColumnSchema("CHARACTER_SET_NAME", "TEXT"),
                        new ColumnSchema("COLLATION_CATALOG", "TEXT"),
                        new ColumnSchema("COLLATION_SCHEMA", "TEXT"),
                        new ColumnSchema("COLLATION_NAME", "TEXT"),
                        new ColumnSchema("DOMAIN_CATALOG", "TEXT"),
                        new ColumnSchema("DOMAIN_SCHEMA", "TEXT"),
                        new ColumnSchema("DOMAIN_NAME", "TEXT"),
                        new ColumnSchema("DESCRIPTION", "TEXT"),
                        new ColumnSchema("AUTOINC_MIN", "INTEGER"),
                        new ColumnSchema("AUTOINC_MAX", "INTEGER"),
                        new ColumnSchema("AUTOINC_NEXT", "INTEGER"),
                        new ColumnSchema("AUTOINC_SEED", "INTEGER"),
                        new ColumnSchema("AUTOINC_INCREMENT", "INTEGER"),
                    }
                },
                new TableSchema
                {
                    TableName = "SQLCE_INDEXES",
                    SchemaTableName = "INFORMATION_SCHEMA.INDEXES",
                    Columns = new List<ColumnSchema>
                    {
                        new ColumnSchema("TABLE_CATALOG", "TEXT"),
                        new ColumnSchema("TABLE_SCHEMA", "TEXT"),
                        new ColumnSchema("TABLE_NAME", "TEXT"),
                        new ColumnSchema("INDEX_CATALOG", "TEXT"),
                        new ColumnSchema("INDEX_SCHEMA", "TEXT"),
                        new ColumnSchema("INDEX_NAME", "TEXT"),
                        new ColumnSchema("PRIMARY_KEY", "INTEGER"),
                        new ColumnSchema("UNIQUE", "INTEGER"),
                        new ColumnSchema("CLUSTERED", "INTEGER"),
                        new ColumnSchema("TYPE", "INTEGER"),
                        new ColumnSchema("FILL_FACTOR", "INTEGER"),
                        new ColumnSchema("INITIAL_SIZE", "INTEGER"),
                        new ColumnSchema("NULLS", "INTEGER"),
                        new ColumnSchema("SORT_BOOKMARKS", "INTEGER"),
                        new ColumnSchema("AUTO_UPDATE", "INTEGER"),
                        new ColumnSchema("NULL_COLLATION", "TEXT"),
                        new ColumnSchema("ORDINAL_POSITION", "INTEGER"),
                        new ColumnSchema("COLUMN_NAME", "TEXT"),
                        new ColumnSchema("COLUMN_GUID", "TEXT"),
                        new ColumnSchema("COLUMN_PROPID", "INTEGER"),
                        new ColumnSchema("COLLATION", "TEXT"),
                        new ColumnSchema("CARDINALITY", "INTEGER"),
                        new ColumnSchema("PAGES", "INTEGER"),
                        new ColumnSchema("FILTER_CONDITION", "TEXT"),
                        new ColumnSchema("INTEGRATED", "INTEGER"),
                    }
                },
                new TableSchema
                {
                    TableName = "SQLCE_TABLE_CONSTRAINTS",
                    SchemaTableName = "INFORMATION_SCHEMA.TABLE_CONSTRAINTS",
                    Columns = new List<ColumnSchema>
                    {
                        new ColumnSchema("CONSTRAINT_CATALOG", "TEXT"),
                        new ColumnSchema("CONSTRAINT_SCHEMA", "TEXT"),
                        new ColumnSchema("CONSTRAINT_NAME", "TEXT"),
                        new ColumnSchema("TABLE_CATALOG", "TEXT"),
                        new ColumnSchema("TABLE_SCHEMA", "TEXT"),
                        new ColumnSchema("TABLE_NAME", "TEXT"),
                        new ColumnSchema("CONSTRAINT_TYPE", "TEXT"),
                        new ColumnSchema("IS_DEFERRABLE", "INTEGER"),
                        new ColumnSchema("INITIALLY_DEFERRED", "INTEGER"),
                        new ColumnSchema("DESCRIPTION", "TEXT"),
                    }
                },
                new TableSchema
                {
                    TableName = "SQLCE_KEY_COLUMN_USAGE",
                    SchemaTableName = "INFORMATION_SCHEMA.KEY_COLUMN_USAGE",
                    Columns = new List<ColumnSchema>
                    {
                        new ColumnSchema("CONSTRAINT_CATALOG", "TEXT"),
                        new ColumnSchema("CONSTRAINT_SCHEMA", "TEXT"),
                        new ColumnSchema("CONSTRAINT_NAME", "TEXT"),
                        new ColumnSchema("TABLE_CATALOG", "TEXT"),
                        new ColumnSchema("TABLE_SCHEMA", "TEXT"),
                        new ColumnSchema("TABLE_NAME", "TEXT"),
                        new ColumnSchema("COLUMN_NAME", "TEXT"),
                        new ColumnSchema("COLUMN_GUID", "TEXT"),
                        new ColumnSchema("COLUMN_PROPID", "INTEGER"),
                        new ColumnSchema("ORDINAL_POSITION", "INTEGER"),
                    }
                },
                new TableSchema
                {
                    TableName = "SQLCE_REFERENTIAL_CONSTRAINTS",
                    SchemaTableName = "INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS",
                    Columns = new List<ColumnSchema>
                    {
                        new ColumnSchema("CONSTRAINT_CATALOG", "TEXT"),
                        new ColumnSchema("CONSTRAINT_SCHEMA", "TEXT"),
                        new ColumnSchema("CONSTRAINT_TABLE_NAME", "TEXT"),
                        new ColumnSchema("CONSTRAINT_NAME", "TEXT"),
                        new ColumnSchema("UNIQUE_CONSTRAINT_CATALOG", "TEXT"),
                        new ColumnSchema("UNIQUE_CONSTRAINT_SCHEMA", "TEXT"),
                        new ColumnSchema("UNIQUE_CONSTRAINT_TABLE_NAME", "TEXT"),
                        new ColumnSchema("UNIQUE_CONSTRAINT_NAME", "TEXT"),
                        new ColumnSchema("MATCH_OPTION", "TEXT"),
                        new ColumnSchema("UPDATE_RULE", "TEXT"),
                        new ColumnSchema("DELETE_RULE", "TEXT"),
                        new ColumnSchema("DESCRIPTION", "TEXT"),
                    }
                },
                new TableSchema
                {
                    TableName = "SQLCE_PROVIDER_TYPES",
                    SchemaTableName = "INFORMATION_SCHEMA.PROVIDER_TYPES",
                    Columns = new List<ColumnSchema>
                    {
                        new ColumnSchema("TYPE_NAME", "TEXT"),
                        new ColumnSchema("DATA_TYPE", "INTEGER"),
                        new ColumnSchema("COLUMN_SIZE", "INTEGER"),
                        new ColumnSchema("LITERAL_PREFIX", "TEXT"),
                        new ColumnSchema("LITERAL_SUFFIX", "TEXT"),
                        new ColumnSchema("CREATE_PARAMS", "TEXT"),
                        new ColumnSchema("IS_NULLABLE", "TEXT"),
                        new ColumnSchema("CASE_SENSITIVE", "INTEGER"),
                        new ColumnSchema("SEARCHABLE", "INTEGER"),
                        new ColumnSchema("UNSIGNED_ATTRIBUTE", "INTEGER"),
                        new ColumnSchema("FIXED_PREC_SCALE", "INTEGER"),
                        new ColumnSchema("AUTO_UNIQUE_VALUE", "INTEGER"),
                        new ColumnSchema("LOCAL_TYPE_NAME", "TEXT"),
                        new ColumnSchema("MINIMUM_SCALE", "INTEGER"),
                        new ColumnSchema("MAXIMUM_SCALE", "INTEGER"),
                        new ColumnSchema("GUID", "TEXT"),
                        new ColumnSchema("TYPELIB", "TEXT"),
                        new ColumnSchema("VERSION", "TEXT"),
                        new ColumnSchema("IS_LONG", "INTEGER"),
                        new ColumnSchema("BEST_MATCH", "INTEGER"),
                        new ColumnSchema("IS_FIXEDLENGTH", "INTEGER"),
                    }
                }
            };
        /// <summary>
        /// Only stores its arguments; nothing is opened or validated until MigrateSQLCEToSQLite
        /// runs.
        /// </summary>
        public SQLCETableMigrator(DbProviderFactory ceProvider,
                DbProviderFactory liteProvider,
                IDbAdaption adaptionCe,
                IDbAdaption adaptionLite,
                string ceConnStr,
                string liteConnStr)
        {
            _ceProvider = ceProvider;
            _liteProvider = liteProvider;
            _adaptionCe = adaptionCe;
            _adaptionLite = adaptionLite;
            _ceConnStr = ceConnStr;
            _liteConnStr = liteConnStr;
        }
        /// <summary>
        /// All target tables are created before any data is copied; an error while creating a table
        /// is not caught and ends the migration before any copying. No transaction is opened.
        /// Tables use IF NOT EXISTS and rows are appended, so a second run against the same SQLite
        /// file duplicates every row.
        /// </summary>
        public void MigrateSQLCEToSQLite()
        {
            using (DbConnection ceConnection = _ceProvider.CreateConnection())
            using (DbConnection sqliteConnection = _liteProvider.CreateConnection())
            {
                ceConnection.ConnectionString = _ceConnStr;
                sqliteConnection.ConnectionString = _liteConnStr;

                // Both connections stay open for the whole loop and are closed by the using blocks
                // even if a step throws.
                ceConnection.Open();
                sqliteConnection.Open();

                CreateSQLiteTables(sqliteConnection, schemaDefinitions);

                foreach (var tableSchema in schemaDefinitions)
                {
                    // A view that cannot be read comes back as an empty table, so the next call
                    // inserts nothing for it and the loop moves on.
                    DataTable data = GetDataFromSQLCE(ceConnection, tableSchema.SchemaTableName);
                    InsertDataIntoSQLite(sqliteConnection, tableSchema.TableName, data);
                }
            }
        }

        /// <summary>
        /// Builds one statement per entry, for example CREATE TABLE IF NOT EXISTS SQLCE_TABLES
        /// ([TABLE_CATALOG] TEXT,[TABLE_SCHEMA] TEXT,...,[IS_TEMPORAL] TEXT); an existing table
        /// with that name is left as it is, even if its columns differ.
        /// </summary>
        public void CreateSQLiteTables(DbConnection sqliteConn, List<TableSchema> schemaDefinitions)
        {
            string createCommand;
            foreach (var schemaDefinition in schemaDefinitions)
            {
                createCommand = $"CREATE TABLE IF NOT EXISTS {schemaDefinition.TableName} (";
                foreach (var column in schemaDefinition.Columns)
                {
                    // Square brackets quote the column name, which SQLite accepts, so names that
                    // are SQL keywords, such as UNIQUE, still parse.
                    createCommand += $"[{column.ColumnName}] {column.DataType},";
                }
                // Removes the comma after the last column; an entry with no columns would leave an
                // empty pair of parentheses, which SQLite rejects.
                createCommand = createCommand.TrimEnd(',') + ");";
                using (DbCommand createTableCmd = sqliteConn.CreateCommand())
                {
                    createTableCmd.CommandText = createCommand;
                    // Exceptions are not caught here, so a definition SQLite rejects stops the
                    // loop and propagates to the caller.
                    createTableCmd.ExecuteNonQuery();
                }  
            }
        }
        /// <summary>
        /// The tableName here is a dotted view name such as INFORMATION_SCHEMA.COLUMNS, inserted
        /// unquoted into the query. The adapter builds the DataTable's columns from the result set,
        /// so they follow the view's own order, not the order in schemaDefinitions.
        /// </summary>
        public DataTable GetDataFromSQLCE(DbConnection ceConn, string tableName)
        {
            var query = $"SELECT * FROM {tableName}";

            using (DbCommand ceCmd = ceConn.CreateCommand())
            {
                ceCmd.CommandText = query;

                using (DbDataAdapter ceAdapter = _ceProvider.CreateDataAdapter())
                {
                    ceAdapter.SelectCommand = ceCmd;
                    DataTable dataTable = new DataTable();

                    try
                    {
                        // Fill uses the connection the caller already opened and leaves it open
                        // for the following views.
                        ceAdapter.Fill(dataTable);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error retrieving data: " + ex.Message);
                        return new DataTable(); // Return empty DataTable on error
                    }

                    return dataTable;
                }
            }
        }
        public void InsertDataIntoSQLite(DbConnection sqliteConn, string tableName, DataTable dataTable)
        {
            foreach (DataRow row in dataTable.Rows)
            {
                using (DbCommand cmd = sqliteConn.CreateCommand())
                {
                    // No column list is given, so values bind to the target columns by position.
                    string query = $"INSERT INTO {tableName} VALUES (";
                    int parameterIndex = 0;

                    foreach (object field in row.ItemArray)
                    {
                        if (field == DBNull.Value)
                            query += $"NULL,";
                        else
                        {
                            string parameterName = $"@p{parameterIndex++}";
                            DbParameter parameter = cmd.CreateParameter();
                            parameter.ParameterName = parameterName;

                            if (field is string stringValue)
                            {
                                // Carriage returns and line feeds are removed before binding, so a
                                // value holding line1, CR, LF, line2 is stored as line1line2;
                                // other characters pass through unchanged.
                                parameter.Value = stringValue.Replace("\r", "").Replace("\n", "");
                            }
                            else
                            {
                                // Non-string values, including numbers, dates and byte arrays, are
                                // bound unchanged.
                                parameter.Value = field;
                            }

                            cmd.Parameters.Add(parameter);
                            query += $"{parameterName},";
                        }
                    }

                    // Strips the trailing comma left by the last value or NULL.
                    query = query.TrimEnd(',') + ");";

                    try
                    {
                        cmd.CommandText = query;
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error inserting data: " + ex.Message);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Describes one copy target: the SQLite table to create and fill, and the source view whose
    /// rows go into it.
    /// </summary>
    public class TableSchema
    {
        public string TableName { get; set; } // Name of the table in SQLite
        public string SchemaTableName { get; set; } // Name of the table in the information_schema
        public List<ColumnSchema> Columns { get; set; } // Columns with their data types
    }

    /// <summary>
    /// One target column; DataType is written verbatim after the bracketed name in CREATE TABLE, so
    /// any type name SQLite accepts can be used.
    /// </summary>
    public class ColumnSchema
    {
        public string ColumnName { get; set; }
        public string DataType { get; set; }

        public ColumnSchema(string columnName, string dataType)
        {
            ColumnName = columnName;
            DataType = dataType;
        }
    }

}
