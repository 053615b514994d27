/*
 * Prepares and removes per-area test database copies. A static table maps fixed names to one
 * shared manager each, and static properties expose these managers. PrepareDatabase copies the
 * source SQL CE file and the SQLite database, then converts that SQLite copy into a third SQL CE
 * database. MyTestDatabaseCleanup then disposes the converter and the three connection pools
 * before it deletes the files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using QUARORIO.CPTypes.DB;

namespace QUARORIO.Db.Utilities
{
    public class TestDatabaseManager
    {
        /// <summary>
        /// The static constructor fills this table once, and each name maps to a single instance,
        /// so every caller using one name shares its connection strings and converter.
        /// </summary>
        private static readonly Dictionary<String, TestDatabaseManager> Instances;

        static TestDatabaseManager()
        {
            Instances = new Dictionary<String, TestDatabaseManager>();
            Register("DB");
            Register("DBMigration");
            Register("Workflow");
            Register("CPTools");
            Register("UpdateConsistency");
            Register("JobCreator");
            Register("Cache");
            Register("PoolNG");
        }
        private static void Register(String id)
        {
            // Guards against a repeated name, because Add would throw and abort the static
            // constructor.
            if (!Instances.ContainsKey(id))
            {
                Instances.Add(id, new TestDatabaseManager());
            }
        }

        /// <summary>
        /// Indexing throws KeyNotFoundException for an unregistered name; all eight accessors use
        /// names registered above.
        /// </summary>
        public static TestDatabaseManager DB => Instances["DB"];
        public static TestDatabaseManager DBMigration => Instances["DBMigration"];
        public static TestDatabaseManager Workflow => Instances["Workflow"];
        public static TestDatabaseManager CPTools => Instances["CPTools"];

        public static TestDatabaseManager UpdateConsistency => Instances["UpdateConsistency"];

        public static TestDatabaseManager JobCreator => Instances["JobCreator"];
        public static TestDatabaseManager Cache => Instances["Cache"];
        public static TestDatabaseManager PoolNG => Instances["PoolNG"];

        /// <summary>
        /// These stay null until PrepareDatabase runs.
        /// </summary>
        public SqlCeConnectionStringTest CeConnStrTest { get; set; }
        public SqliteConnectionStringTest LiteConnStrTest { get; set; }
        public SqlCeConnectionStringTest CeFromLiteConnStrTest { get; set; }

        public virtual void PrepareDatabase()
        {
            SqlCeConnectionString sourceConnString = new SqlCeConnectionString();
            SqliteConnectionString sourceConnStringLite = new SqliteConnectionString();
            var dbPath = sourceConnStringLite.DatabasePath;

            this.CeConnStrTest = new SqlCeConnectionStringTest();
            this.LiteConnStrTest = new SqliteConnectionStringTest();
            this.CeFromLiteConnStrTest = new SqlCeConnectionStringTest();

            // CopyFile returns false when the source is missing or the copy fails, for example
            // when the target already exists and File.Copy is not allowed to overwrite it; the
            // result is not checked here.
            CopyFile(sourceConnString.DatabasePath, this.CeConnStrTest.DatabasePath);

            // The factory is a delegate that builds an IDbMaintenance for a connection string;
            // here it wraps the source SQLite database, which is then copied to the test path.
            var maintenance = DBProvider.GetMaintenanceFactory(DbProviderOption.Sqlite);
            IDbMaintenance maintenanceLite = maintenance(sourceConnStringLite);
            maintenanceLite.CopyDatabaseFile(LiteConnStrTest.DatabasePath);

            // The converter reads the SQLite test copy rather than the source, so it must run
            // after that copy; it writes into CeFromLiteConnStrTest.
            this.lite2ce = DBConverterFactory.CreateConverter(DBConverter.ConversionDirection.LiteToCe, LiteConnStrTest,
                                                              CeFromLiteConnStrTest);
            // The schema is generated before the tables are copied, and the empty lambdas are
            // callbacks that do nothing here.
            this.lite2ce.GenerateDatabase(() => { });
            this.lite2ce.CopyTables(() => { });
        }

        /// <summary>
        /// Kept so cleanup can dispose it; it stays null if PrepareDatabase never ran, which
        /// DisposeDBConverter tolerates.
        /// </summary>
        IDBConverter lite2ce;

        public virtual void MyTestDatabaseCleanup()
        {
            DisposeDBConverter(lite2ce);

            // The pools are disposed after the converter and before the file deletions below.
            DbConnectionPoolManager.GetPool(CeConnStrTest).Dispose();
            DbConnectionPoolManager.GetPool(LiteConnStrTest).Dispose();
            DbConnectionPoolManager.GetPool(CeFromLiteConnStrTest).Dispose();

            DeleteFile(CeConnStrTest.DatabasePath);
            DeleteFile(LiteConnStrTest.DatabasePath);
            // Also removes the SQLite write-ahead log and shared-memory side files.
            // ChangeExtension replaces the current extension, so these names match only when the
            // database path ends in .db.
            DeleteFile(Path.ChangeExtension(LiteConnStrTest.DatabasePath, ".db-wal"));
            DeleteFile(Path.ChangeExtension(LiteConnStrTest.DatabasePath, ".db-shm"));
            DeleteFile(CeFromLiteConnStrTest.DatabasePath);
        }

        /// <summary>
        /// Any exception from Dispose is written to the console and swallowed, so cleanup still
        /// goes on to the pools and files.
        /// </summary>
        protected void DisposeDBConverter(IDBConverter db)
        {
            try
            {
                if (db != null)
                {
                    db.Dispose();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine($"Can not dispose {db?.GetType()}. Error: {e}");
            }
        }

        protected void DeleteFile(string path)
        {
            // A null path or a missing file makes this a no-op.
            if (path == null || !File.Exists(path))
            {
                return;
            }

            int attemptMax = 5;
            int sleepMilliseconds = 500;

            // Makes up to five tries, 500 ms apart, so the wait after failures totals at most 2.5
            // s. The first success returns. Both catch branches act the same, so every exception
            // type is retried.
            for (int attempt = 1; attempt <= attemptMax; attempt++)
            {
                try
                {
                    File.Delete(path);
                    Console.WriteLine("File deleted successfully: " + path);
                    return;
                }
                catch (IOException e)
                {
                    Console.WriteLine($"Attempt {attempt}/{attemptMax}. Failed to delete file after {attemptMax} attempts: {path}. Error: {e}");
                    Thread.Sleep(sleepMilliseconds);
                }
                catch (Exception e)
                {
                    Console.WriteLine($"Attempt {attempt}/{attemptMax}. Failed to delete file after {attemptMax} attempts: {path}. Error: {e}");
                    Thread.Sleep(sleepMilliseconds);
                }
            }

            // Reached only when all five attempts threw; the file is left in place and no
            // exception is raised.
            Console.WriteLine("Maximum number of attemps reached, existing.");
        }

        /// <summary>
        /// Returns true only when the copy succeeds; a null or missing source, or any exception
        /// from File.Copy, gives false.
        /// </summary>
        protected bool CopyFile(string sourcePath, string targetPath)
        {
            if (sourcePath == null || !File.Exists(sourcePath))
            {
                return false;
            }

            try
            {
                // Use the Copy method to copy a file.
                File.Copy(sourcePath, targetPath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
