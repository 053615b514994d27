/*
 * Tests the application events behind the history centre on a DbSetup database. Events are written
 * and committed in a transaction through DbAppEventHelper, then read and cleared through
 * DbAppEvent over the same factory. A real CPSystem start is used to prune old events. xUnit
 * creates the class anew for each test, so every test gets its own database, which Dispose
 * removes.
 */
using System;
using QUARORIO.Db;
using QUARORIO.Db.Entities;
using Xunit;

namespace QUARORIO.Tests
{
    // System menu: clearing the history centre (SystemHistoryCenter.ClearHistory → ApplicationEvents.ClearAll) on a
    // DbSetup-created database, read back the way the history centre loads its events.
    [Collection("DbSetup")]
    public class SystemHistoryCenterTests : IDisposable
    {
        private readonly DbSetupDatabase _database = new DbSetupDatabase("h");

        public void Dispose()
        {
            _database.Dispose();
        }

        [Fact]
        public void ClearingTheHistoryCentreRemovesEveryEvent()
        {
            DbAccessFactory factory = new DbAccessFactory(_database.ConnectionString);
            using (IDbCommitableModify transaction = factory.BeginTransaction())
            {
                Assert.True(DbAppEventHelper.WriteAppEvent(transaction, "Backup", "started"));
                // Committed before reading, so DbAppEvent can see the event.
                transaction.Commit();
            }
            IDbAppEvent events = new DbAppEvent(factory);
            // One event must exist first, so the empty result after ClearAll shows that it really
            // removed something.
            Assert.Single(events.Get());

            Assert.True(events.ClearAll());

            Assert.Empty(events.Get());
        }

        // The start (CPSystem.Init → ClearOutDatedApplicationEvents) removes the events older than the system
        // defaults' cleanup period: on a new database an event of today is kept, one of two years ago removed.
        [Fact]
        public void StartOnANewDatabaseKeepsTodaysEvents()
        {
            DbAccessFactory factory = new DbAccessFactory(_database.ConnectionString);
            using (IDbCommitableModify transaction = factory.BeginTransaction())
            {
                Assert.True(DbAppEventHelper.WriteAppEvent(transaction, "Backup", "started"));
                Assert.True(DbAppEventHelper.WriteAppEvent(transaction, "Backup", "old"));
                transaction.Commit();
            }
            // WriteAppEvent, as called here, sets no time, so the row is back-dated directly in
            // the database file.
            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + _database.File))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "UPDATE AppEvent SET LogTime = @time WHERE Message = 'old'";
                    // Two years back, written as text in year-month-day order with milliseconds.
                    command.Parameters.AddWithValue("@time", DateTime.Now.AddYears(-2).ToString("yyyy-MM-dd HH:mm:ss.fff"));
                    command.ExecuteNonQuery();
                }
            }
            var productInfo = (QUARORIO.CPTypes.ProductInfo.IMainProductInfo)new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.ProductInfo.IMainProductInfo), true).GetTransparentProxy();
            var system = new QUARORIO.CP.CPSystem(productInfo, System.Windows.Forms.Application.StartupPath,
                new QUARORIO.ExportImport.QuarorioExportImportEngine(new global::BasicTools.Version.VersionReader().ProductVersion),
                new QUARORIO.ExportImport.BackupRestoreEngine(), null, _database.ConnectionString);
            try
            {
                Assert.True(system.Init(false));
            }
            finally
            {
                // The system is cleaned up and disposed before the events are read back.
                system.CleanUp();
                system.DisposeForTest();
            }

            // Single also proves that the old event was removed.
            Assert.Equal("started", Assert.Single(new DbAppEvent(factory).Get()).Message);
        }
    }
}
