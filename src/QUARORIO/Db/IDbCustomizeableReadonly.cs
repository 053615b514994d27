/*
 * Disposable read-only database access with adjustable command timeout and retry settings.
 */
using System;

namespace QUARORIO.Db
{
    public interface IDbCustomizeableReadonly: IDbReadonly, IDisposable
    {
        int CommandTimeOut { get; set; }
        int RetryMax { get; set; }
        TimeSpan OperationRetryTimeframe { get; set; }
        TimeSpan OperationRetryDelay { get; set; }
    }
}
