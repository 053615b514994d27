using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DbSetup.Cmd;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.DB;
using QUARORIO.Db;
using Xunit;

namespace QUARORIO.Tests
{
    // The hotfolder service's database (DbLocalHotFolder, on DbLocal/DbBase and the connection pool of
    // DbConnectionPoolManager) works on the database DbSetup creates: it stores smart hotfolder rule sets
    // (HotfolderController, ExportImport) and reads them back.
    [Collection("DbSetup")]
    public class DbLocalJobTests : IDisposable
    {
        private sealed class TestDatabase : ConnectionStringBase
        {
            public TestDatabase(string file) : base("Data Source=" + file + ";BusyTimeout=600;", DbProviderOption.SQLite, false) { }
        }

        private readonly string _name = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private string DbFile => Path.Combine(Application.StartupPath, _name + ".db");

        public DbLocalJobTests()
        {
            Assert.Equal(0, new SetupConsole().Run(new[] { "silent", "-p", "SQLite", "-name", _name, "-reg", "False" }));
        }

        public void Dispose()
        {
            DbConnectionPoolManager.GetPool(new TestDatabase(DbFile)).Dispose();
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            File.Delete(DbFile);
        }

        [Fact]
        public void Explore()
        {
            var db = new DbLocalHotFolder(new TestDatabase(DbFile));
            Console.WriteLine("standards: " + db.GetStandardNamesForJobCreation().Count);
            Assert.True(db.WriteDbInfo("DefaultViewSettings", "DefaultSpotColorSettingsFromPDf", "False"));
            string v;
            Assert.True(db.ReadDbInfo("DefaultViewSettings", "DefaultSpotColorSettingsFromPDf", out v));
            Console.WriteLine("v=" + v);
            var wf = Guid.NewGuid();
            var p = QUARORIO.WorkflowProtocol.WorkflowProtocolerFactory.GetWorkflowProtocoler("A", "B");
            var r = p.SetWorkflowProtocolEntry(db, wf, QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess("done"), DateTime.Now);
            Console.WriteLine("set " + r.Succeeded + " " + r.UserMessage);
            string xml;
            r = p.GetWorkflowProtocol(db, wf, QUARORIO.WorkflowProtocol.WorkflowProtocolFilter.whole, out xml);
            Console.WriteLine("get " + r.Succeeded + " " + xml);
        }
    }
}
