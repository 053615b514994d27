/*
 * Copies the SQL Server Compact INFORMATION_SCHEMA views into SQLite tables prefixed SQLCE_.
 * MigrateSQLCEToSQLite opens one connection to each database and creates every target table from
 * schemaDefinitions first. It then reads all rows of each definition's source view into a
 * DataTable and inserts them one row at a time. TableSchema and ColumnSchema describe each target:
 * its table name, the view it is filled from, and its columns with SQLite type names. Select and
 * insert errors are written to the console and skipped, so a run can finish with some tables or
 * rows missing.
 */
using System.Data;
using System.Data.Common;
using System;
using System.Collections.Generic;
using System.Runtime.ConstrainedExecution;
using QUARORIO.CPTypes.DB;



namespace QUARORIO.Db
{
	public class SQLCETableMigrator
	{
		/// <summary>
		/// The CE provider is also used to create the data adapter when reading, not only the
		/// connection.
		/// </summary>
		public DbProviderFactory _ceProvider;
		public DbProviderFactory _liteProvider;

		private readonly DbAccessFactory  _factoryCe;
		private readonly DbAccessFactory  _factoryLite;

		private readonly string _ceConnStr;
		private readonly string _liteConnStr;
		/// <summary>
		/// Inserts are positional (VALUES without a column list), so each column list must match in
		/// count and order the columns SELECT * returns from its view. A mismatch makes every
		/// insert for that table fail and be logged.
		/// </summary>
		public List<TableSchema> schemaDefinitions = new List<TableSchema>
		{
			new TableSchema
			{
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
					new ColumnSchema("IS_TEMPORAL", "TEXT")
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
					new ColumnSchema("CONSTRAINT_NAME", "TEXT"),    // VarChar(128)
					new ColumnSchema("UNIQUE_CONSTRAINT_CATALOG", "TEXT"),  // NVarChar
					new ColumnSchema("UNIQUE_CONSTRAINT_SCHEMA", "TEXT"), // NVarChar
					new ColumnSchema("UNIQUE_CONSTRAINT_TABLE_NAME", "TEXT"),
					new ColumnSchema("UNIQUE_CONSTRAINT_NAME", "TEXT"),  // NVarChar
					new ColumnSchema("MATCH_OPTION", "TEXT"),  // VarChar(17)
					new ColumnSchema("UPDATE_RULE", "TEXT"),  // VarChar(11)
					new ColumnSchema("DELETE_RULE", "TEXT"), // VarChar(11)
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
					new ColumnSchema("IS_FIXEDLENGTH", "INTEGER")
				}
			}
		};

		/// <summary>
		/// Arguments are stored without checks; the connection strings are only applied when
		/// MigrateSQLCEToSQLite opens the connections.
		/// </summary>
		public SQLCETableMigrator(DbProviderFactory ceProvider, DbProviderFactory liteProvider, DbAccessFactory factoryCe,
			DbAccessFactory factoryLite, string ceConnStr, string liteConnStr)
		{
			_ceProvider = ceProvider;
			_liteProvider = liteProvider;
			_factoryCe = factoryCe;
			_factoryLite = factoryLite;
			_ceConnStr = ceConnStr;
			_liteConnStr = liteConnStr;
		}

		public void MigrateSQLCEToSQLite()
		{
			// Both connections are disposed when the block ends, also on exceptions; failures in
			// Open or in table creation are not caught and reach the caller.
			using (var ceConn = _ceProvider.CreateConnection())
			using (var sqliteConn = _liteProvider.CreateConnection())
			{
				ceConn.ConnectionString = _ceConnStr;
				sqliteConn.ConnectionString = _liteConnStr;

				ceConn.Open();
				sqliteConn.Open();

				// CREATE TABLE IF NOT EXISTS keeps an existing table with its rows, and nothing is
				// deleted first, so running the migration again adds the same rows a second time.
				CreateSQLiteTables(sqliteConn, schemaDefinitions);

				foreach (var schema in schemaDefinitions)
				{
					DataTable dataTable = GetDataFromSQLCE(ceConn, schema.SchemaTableName);
					InsertDataIntoSQLite(sqliteConn, schema.TableName, dataTable);
				}
			}
		}

		public void CreateSQLiteTables(DbConnection sqliteConn, List<TableSchema> schemaDefinitions)
		{
			foreach (var schema in schemaDefinitions)
			{
				// Example for SQLCE_TABLES: "CREATE TABLE IF NOT EXISTS SQLCE_TABLES
				// ([TABLE_CATALOG] TEXT,...,[IS_TEMPORAL] TEXT);". Column names are bracketed
				// because some, like UNIQUE, are SQL keywords; the table name is not.
				var createTableScript = $"CREATE TABLE IF NOT EXISTS {schema.TableName} (";

				foreach (var column in schema.Columns)
				{
					createTableScript += $"[{column.ColumnName}] {column.DataType},";
				}

				// Removes the comma left after the last column; with an empty column list the
				// result is "()", which SQLite rejects.
				createTableScript = createTableScript.TrimEnd(',') + ");";

				using (var cmd = sqliteConn.CreateCommand())
				{
					cmd.CommandText = createTableScript;
					cmd.ExecuteNonQuery();
				}
			}
		}

		public DataTable GetDataFromSQLCE(DbConnection ceConn, string tableName)
		{
			// The name is the view (SchemaTableName), not the SQLite table, and is inserted into
			// the query text as given.
			string selectScript = $"SELECT * FROM {tableName}";

			using (var cmd = ceConn.CreateCommand())
			{
				cmd.CommandText = selectScript;
				using(var adapter = _ceProvider.CreateDataAdapter())
				{
					
					adapter.SelectCommand = cmd;

					DataTable dataTable = new DataTable();
					try
					{
						// Fill loads every row into memory; the connection is already open, so the
						// adapter uses it and leaves it open.
						adapter.Fill(dataTable);
					
					}
					catch (Exception ex)
					{
						Console.WriteLine($"Error retrieving data: {ex.Message}");
						// Returning an empty table means the insert step simply does nothing for
						// this view.
						return new DataTable();
					}

					return dataTable;
				}
				
			}
		}

		/// <summary>
		/// Each row gets its own command and is not wrapped in a transaction, so a failing row is
		/// skipped while the rows before and after it stay inserted.
		/// </summary>
		public void InsertDataIntoSQLite(DbConnection sqliteConn, string tableName, DataTable dataTable)
		{
			foreach (DataRow row in dataTable.Rows)
			{
				string insertScript = $"INSERT INTO {tableName} VALUES (";
				var parameterValues = new List<object>();

				// Loop through row values, writing NULL for DBNull values and a parameter for all others
				foreach (var item in row.ItemArray)
				{
					// DBNull becomes a literal NULL without a parameter, so parameter numbers
					// count only non-null values: a row ("a", DBNull, 5) gives "INSERT INTO T
					// VALUES (@p0,NULL,@p1);" with @p0 = "a" and @p1 = 5.
					if (item == DBNull.Value)
					{
						insertScript += "NULL,"; // Append NULL if value is DBNull
					}
					else
					{
						switch (item)
						{
							case string str:
								// Carriage returns and line feeds are removed, so "line1\r\nline2"
								// is stored as "line1line2".
								var value = str.Replace("\r","").Replace("\n","");
								parameterValues.Add(value);
								break;
							default:
								parameterValues.Add(item);
								break;
						}
						// Count - 1 is the index of the value just added, keeping the placeholder
						// in step with parameterValues.
						insertScript += $"@p{parameterValues.Count - 1},";
					}
				}

				insertScript = insertScript.TrimEnd(',') + ");";

				using (var cmd = sqliteConn.CreateCommand())
				{
					try
					{
						cmd.CommandText = insertScript;
						// Parameters are created in list order with the same @p names as the
						// placeholders.
						for (int i = 0; i < parameterValues.Count; i++)
						{
							var parameter = cmd.CreateParameter();
							parameter.ParameterName = $"@p{i}";
							parameter.Value = parameterValues[i];
							cmd.Parameters.Add(parameter);
						}
						cmd.ExecuteNonQuery();
					}
					catch (Exception ex)
					{
						// The error is logged and the loop continues with the next row.
						Console.WriteLine($"Error inserting data: {ex.Message}");
					}
					
				}
			}
		}





	}


	/// <summary>
	/// Describes one target table: TableName is created in SQLite and SchemaTableName is the CE
	/// view it is filled from.
	/// </summary>
	public class TableSchema
	{
		public string TableName { get; set; }
		
		public string SchemaTableName { get; set; }

		public List<ColumnSchema> Columns { get; set; }
	
	}

	public class ColumnSchema
	{
		public string ColumnName { get; set; }
		/// <summary>
		/// The type name is written verbatim into the CREATE TABLE statement, for example TEXT or
		/// INTEGER.
		/// </summary>
		public string DataType { get; set; }

		public ColumnSchema(string columnName, string dataType)
		{
			ColumnName = columnName;
			DataType = dataType;
		}
	}


}
