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

        // The start removes the events older than the system defaults' cleanup period: on a new database the period
        // is one the general settings offer under the history centre, not zero weeks (every event gone).
        [Fact]
        public void NewDatabaseOffersACleanupPeriodOfWeeks()
        {
            var defaults = new QUARORIO.CP.SystemImpl.CPSystemDefaults((IDbCommon)new DbLocalGUI(_database.ConnectionString), null);
            var page = new QUARORIO.Tools.Attributes.QUARORIOPropertyPage(new object[] { defaults }, null, null, false, new[] { "HistoryCenter" });

            Assert.NotNull(page.GetProperties().Find("HistoryCenterCleanupPeriodWeeks", false));
            Assert.True(defaults.HistoryCenterCleanupPeriodWeeks > 0);
        }
    }
}
