using System;
using System.IO;
using System.Windows.Forms;
using DbSetup.Cmd;
using QUARORIO.CPTypes.DB;
using Xunit;

namespace QUARORIO.Tests
{
    // A SQLite database in the program folder, created the way DbSetup creates it (its console's "silent" command), for
    // the tests that open it with the program's own database classes; Dispose closes its connections and deletes it.
    internal sealed class DbSetupDatabase : IDisposable
    {
        // The program's own connection string (QUARORIOConnectString) names a fixed file; this one names the test's.
        private sealed class TestConnectionString : ConnectionStringBase
        {
            public TestConnectionString(string file) : base("Data Source=" + file + ";BusyTimeout=600;", DbProviderOption.SQLite, false) { }
        }

        public DbSetupDatabase(string prefix)
        {
            File = Path.Combine(Application.StartupPath, prefix + Guid.NewGuid().ToString("N").Substring(0, 8) + ".db");
            Assert.Equal(0, new SetupConsole().Run(new[] { "silent", "-p", "SQLite", "-name", Path.GetFileNameWithoutExtension(File), "-reg", "False" }));
        }

        public string File { get; }

        public ConnectionStringBase ConnectionString => new TestConnectionString(File);

        // Runs the SQL on the database, with the values as @p0, @p1 ..., and returns the first column of its first row.
        public object Sql(string sql, params object[] values)
        {
            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + File))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    for (int i = 0; i < values.Length; i++)
                        command.Parameters.AddWithValue("@p" + i, values[i]);
                    return command.ExecuteScalar();
                }
            }
        }

        public void Dispose()
        {
            DbConnectionPoolManager.GetPool(ConnectionString).Dispose();
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            System.IO.File.Delete(File);
            // The database utilities are singletons of the first database asked for: the next database starts them anew.
            foreach (string name in new[] { "s_pathTranslator", "s_dbUnit", "s_dbInfo" })
                typeof(QUARORIO.Db.UtilityFactory).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }
    }
}
