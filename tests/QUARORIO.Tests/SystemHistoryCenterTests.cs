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
    }
}
