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
                transaction.Commit();
            }
            IDbAppEvent events = new DbAppEvent(factory);
            Assert.Single(events.Get());

            Assert.True(events.ClearAll());

            Assert.Empty(events.Get());
        }

        // The start removes the events older than the system defaults' cleanup period (CPSystem.Init →
        // ClearOutDatedApplicationEvents): on a new database an event of today is kept.
        [Fact]
        public void StartOnANewDatabaseKeepsTodaysEvents()
        {
            DbAccessFactory factory = new DbAccessFactory(_database.ConnectionString);
            using (IDbCommitableModify transaction = factory.BeginTransaction())
            {
                Assert.True(DbAppEventHelper.WriteAppEvent(transaction, "Backup", "started"));
                transaction.Commit();
            }
            var db = new QUARORIO.CP.SystemImpl.CPSystemDB(_database.ConnectionString);
            var system = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(QUARORIO.CP.CPSystem));
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            typeof(QUARORIO.CP.CPSystem).GetField("_dbSystem", flags).SetValue(system, db);
            typeof(QUARORIO.CP.CPSystem).GetField("_defaults", flags).SetValue(system, new QUARORIO.CP.SystemImpl.CPSystemDefaults(db, null, null));

            typeof(QUARORIO.CP.CPSystem).GetMethod("ClearOutDatedApplicationEvents", flags).Invoke(system, null);

            Assert.Single(new DbAppEvent(factory).Get());
        }
    }
}
