using System;
using System.IO;
using System.Windows.Forms;
using DbSetup.Cmd;
using Xunit;

namespace QUARORIO.Tests
{
    // DbSetup's console command "check" runs the DbSetupCheckAndRepair settings (SQLiteConsistencyCheck); -repair sets
    // GMGVAR(DBREPAIR) to 1. Rule used: a Standard without StandardDetails ("Check Standard childs") is deleted on repair.
    [Collection("DbSetup")]
    public class DbCheckRepairJobTests : IDisposable
    {
        private readonly string _name = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly string _standard = Guid.NewGuid().ToString("D");

        private string DbFile => Path.Combine(Application.StartupPath, _name + ".db");

        public DbCheckRepairJobTests()
        {
            Assert.Equal(0, new SetupConsole().Run(new[] { "silent", "-p", "SQLite", "-name", _name, "-reg", "False" }));
            Sql("insert into Standard (ID, Name, InputCS, OutputCS, TempStep) values ('" + _standard + "', 'Orphan', 0, 0, 0)");
        }

        public void Dispose()
        {
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            File.Delete(DbFile);
        }

        private long Sql(string sql)
        {
            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + DbFile))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    return Convert.ToInt64(command.ExecuteScalar() ?? 0L);
                }
            }
        }

        // Each DbSetup command runs in a process of its own: the engine chosen by the silent run (a static of SetupSettings)
        // is cleared, as the setup dialog does before each run, so "check" picks its provider and runs the SQLite checks.
        private int Check(params string[] options)
        {
            DbSetup.ScriptEngine.SetupSettings.Reset();
            var args = new System.Collections.Generic.List<string> { "check", "-name", _name };
            args.AddRange(options);
            return new SetupConsole().Run(args.ToArray());
        }

        private long Orphans() => Sql("select count(*) from Standard where ID = '" + _standard + "'");

        [Fact]
        public void CheckWithRepairDeletesAStandardWithoutDetails()
        {
            Assert.Equal(0, Check("-repair"));
            Assert.Equal(0, Orphans());
        }

        [Fact]
        public void CheckWithoutRepairKeepsTheStandard()
        {
            Assert.Equal(0, Check());
            Assert.Equal(1, Orphans());
        }
    }
}
