/*
 * Compacts a database file by rebuilding it beside the original. The steps depend on each other in
 * this order: Backup, MakeCompleteEmptyDB, CopyToNewDB and Verify, then either RenameDbs or
 * RemoveDbsWhenNotExchanged. The constructor sets the path of the original, and the copy always
 * uses that path plus ".new". CopyToNewDB and Verify open the copy and attach the original under
 * the name original, so a single connection sees both files. IsReplaced becomes true only after
 * RenameDbs has moved the copy into place.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;
using QUARORIO.CPTypes.DB;

namespace QUARORIO.Db
{
    /// <summary>
    /// Rebuilds a database file into a compact copy: the original is backed up, an empty database
    /// with the same schema is made beside it, every table's rows are copied over and counted
    /// again, and the copy then replaces the original. The database files are SQLite files (the
    /// SQL Server Compact provider of this program hands on to SQLite), so the work is done with
    /// SQLite. Every step returns false on failure and leaves the reason in ErrorMsg.
    /// </summary>
    public class DbServiceCopy
    {
        private const double BytesPerMB = 1024.0 * 1024.0;

        private readonly string _databasePath;
        /// <summary>
        /// Always the original path plus ".new": for example, Data Source=jobs.db gives jobs.db and
        /// jobs.db.new. Because the copy is in the same folder, File.Move in RenameDbs only renames
        /// it.
        /// </summary>
        private readonly string _newDatabasePath;
        /// <summary>
        /// Empty until Backup succeeds. RemoveDbsWhenNotExchanged deletes a backup only while this
        /// holds a name.
        /// </summary>
        private string _backupDatabaseName = string.Empty;
        /// <summary>
        /// Set only when a step fails, so after a success it can still hold an older message.
        /// </summary>
        private string _errorMsg = string.Empty;
        private bool _isReplaced;

        public DbServiceCopy(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString ?? string.Empty;
            object dataSource;
            // Keys are matched without regard to case. When neither key is present, dataSource
            // stays null and Convert.ToString turns it into an empty path.
            if (!builder.TryGetValue("Data Source", out dataSource))
                builder.TryGetValue("DataSource", out dataSource);
            _databasePath = Convert.ToString(dataSource) ?? string.Empty;
            _newDatabasePath = _databasePath + ".new";
        }

        /// <summary>
        /// The copy replaces the original only when the original is larger than the copy times
        /// this factor.
        /// </summary>
        public double ExchangeSizeFactor
        {
            get { return 1.5; }
        }

        public string BackupDatabaseName
        {
            get { return _backupDatabaseName; }
        }

        public string ErrorMsg
        {
            get { return _errorMsg; }
        }

        public bool IsReplaced
        {
            get { return _isReplaced; }
        }

        public double FileSizeMB()
        {
            return SizeMB(_databasePath);
        }

        public double NewFileSizeMB()
        {
            return SizeMB(_newDatabasePath);
        }

        public bool Backup()
        {
            try
            {
                // The name puts the local time, to the second, as fourteen digits before ".bak".
                // File.Copy without overwrite throws if that file exists, for example after two
                // backups in one second, and the catch then clears the name.
                _backupDatabaseName = _databasePath + "." + DateTime.Now.ToString("yyyyMMddHHmmss") + ".bak";
                File.Copy(_databasePath, _backupDatabaseName, false);
                return true;
            }
            catch (Exception ex)
            {
                _backupDatabaseName = string.Empty;
                return Fail(ex);
            }
        }

        /// <summary>
        /// Makes the empty copy with the tables, indexes, views and triggers of the original.
        /// </summary>
        public bool MakeCompleteEmptyDB()
        {
            try
            {
                // A copy left from an earlier run is removed first, so the CREATE statements below
                // run on an empty file and do not fail on tables that already exist.
                if (File.Exists(_newDatabasePath))
                    File.Delete(_newDatabasePath);
                SQLiteConnection.CreateFile(_newDatabasePath);

                List<string> schema = new List<string>();
                // sql IS NOT NULL drops the indexes SQLite creates itself for UNIQUE and PRIMARY
                // KEY constraints, which the table statements recreate. The sqlite_ names are
                // SQLite's own tables, such as sqlite_sequence. Tables come first because indexes
                // need them, and views and triggers come last.
                using (SQLiteConnection source = Open(_databasePath))
                using (SQLiteCommand command = new SQLiteCommand(
                    "SELECT sql FROM sqlite_master WHERE sql IS NOT NULL AND name NOT LIKE 'sqlite_%' " +
                    "ORDER BY CASE type WHEN 'table' THEN 0 WHEN 'index' THEN 1 ELSE 2 END", source))
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        schema.Add(reader.GetString(0));
                }

                using (SQLiteConnection target = Open(_newDatabasePath))
                {
                    foreach (string sql in schema)
                    {
                        using (SQLiteCommand command = new SQLiteCommand(sql, target))
                            command.ExecuteNonQuery();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                return Fail(ex);
            }
        }

        public bool CopyToNewDB(Form progress, DbProviderOption provider)
        {
            try
            {
                using (SQLiteConnection target = Open(_newDatabasePath))
                {
                    // With the original attached as original, each table is moved by one INSERT …
                    // SELECT inside SQLite. SELECT * works because the copy's columns come from
                    // the same CREATE statements.
                    Attach(target);
                    // One transaction covers every table. If an insert throws, the transaction is
                    // disposed without Commit and the copy keeps no copied rows.
                    using (SQLiteTransaction transaction = target.BeginTransaction())
                    {
                        foreach (string table in Tables(target))
                        {
                            using (SQLiteCommand command = new SQLiteCommand(
                                "INSERT INTO main." + Quote(table) + " SELECT * FROM original." + Quote(table), target, transaction))
                                command.ExecuteNonQuery();
                            if (progress != null)
                                progress.Refresh();
                        }
                        transaction.Commit();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                return Fail(ex);
            }
        }

        /// <summary>
        /// The copy is good when every table holds as many rows as in the original.
        /// </summary>
        public bool Verify(Form progress, DbProviderOption provider)
        {
            try
            {
                using (SQLiteConnection target = Open(_newDatabasePath))
                {
                    Attach(target);
                    foreach (string table in Tables(target))
                    {
                        // main is the copy and original is the attached file. For example, 98 rows
                        // against 100 stops here with "Table X: 98 rows copied, 100 in the
                        // original." and the remaining tables are not checked.
                        long copied = Count(target, "main." + Quote(table));
                        long original = Count(target, "original." + Quote(table));
                        if (copied != original)
                        {
                            _errorMsg = string.Format("Table {0}: {1} rows copied, {2} in the original.", table, copied, original);
                            return false;
                        }
                        if (progress != null)
                            progress.Refresh();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                return Fail(ex);
            }
        }

        /// <summary>
        /// Puts the copy in place of the original; the original stays as the backup.
        /// </summary>
        public bool RenameDbs()
        {
            try
            {
                // Pooled connections would keep the files open; clearing every pool closes them,
                // so the delete and the move are not refused.
                SQLiteConnection.ClearAllPools();
                // The original is deleted first because File.Move does not overwrite. From here
                // on, the copy and the backup are the only files holding the data.
                File.Delete(_databasePath);
                File.Move(_newDatabasePath, _databasePath);
                _isReplaced = true;
                return true;
            }
            catch (Exception ex)
            {
                return Fail(ex);
            }
        }

        /// <summary>
        /// When the original stays, the copy and the backup are not needed.
        /// </summary>
        public void RemoveDbsWhenNotExchanged()
        {
            try
            {
                SQLiteConnection.ClearAllPools();
                if (File.Exists(_newDatabasePath))
                    File.Delete(_newDatabasePath);
                // A backup is removed only if Backup recorded a name. Since this method returns
                // nothing, a failure shows up only in ErrorMsg.
                if (!string.IsNullOrEmpty(_backupDatabaseName) && File.Exists(_backupDatabaseName))
                    File.Delete(_backupDatabaseName);
                _backupDatabaseName = string.Empty;
            }
            catch (Exception ex)
            {
                Fail(ex);
            }
        }

        private static double SizeMB(string path)
        {
            FileInfo file = new FileInfo(path);
            // A missing file counts as 0 MB. For example, 3,145,728 bytes / 1,048,576 = 3.0 MB.
            return file.Exists ? file.Length / BytesPerMB : 0;
        }

        private static SQLiteConnection Open(string path)
        {
            SQLiteConnection connection = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = path }.ConnectionString);
            connection.Open();
            return connection;
        }

        private void Attach(SQLiteConnection target)
        {
            // The path is passed as a parameter, so quotes or spaces in it cannot break the
            // statement.
            using (SQLiteCommand command = new SQLiteCommand("ATTACH DATABASE @path AS original", target))
            {
                command.Parameters.AddWithValue("@path", _databasePath);
                command.ExecuteNonQuery();
            }
        }

        private static List<string> Tables(SQLiteConnection connection)
        {
            List<string> tables = new List<string>();
            using (SQLiteCommand command = new SQLiteCommand(
                "SELECT name FROM main.sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%'", connection))
            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                    tables.Add(reader.GetString(0));
            }
            return tables;
        }

        private static long Count(SQLiteConnection connection, string table)
        {
            using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) FROM " + table, connection))
                return Convert.ToInt64(command.ExecuteScalar());
        }

        private static string Quote(string name)
        {
            // Wraps the name in double quotes and doubles any quote inside it: my"tab becomes
            // "my""tab". The caller adds the main. or original. prefix.
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        private bool Fail(Exception ex)
        {
            _errorMsg = ex.Message;
            return false;
        }
    }
}
