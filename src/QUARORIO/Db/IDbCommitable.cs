/*
 * A disposable database unit that is finished with Commit or Rollback and carries timeout, retry
 * and isolation-level settings.
 */
using System;
using System.Data;

namespace QUARORIO.Db
{
    public interface IDbCommitable : IDisposable
    {
        int CommandTimeOut { get; set; }
        int RetryMax { get; set; }
        TimeSpan OperationRetryTimeframe { get; set; }
        TimeSpan OperationRetryDelay { get; set; }
        IsolationLevel TransactionIsolationLevel { get; set; }

        void Commit();
        void Rollback();
    }
}
