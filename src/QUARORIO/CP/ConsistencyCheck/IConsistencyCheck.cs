/*
 * Declares a check that is started and stopped on demand, exposes IsWorking while a run is active,
 * and reports through four events: progress, inconsistency changes, completion and database
 * entries.
 */
using System;

namespace QUARORIO.CP.ConsistencyCheck
{
    public interface IConsistencyCheck
    {
        void StartCheck();
        void StopCheck();
        bool IsWorking { get; }

        event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        event EventHandler<InconsistentChangedEventArgs> InconsistentChanged;
        event EventHandler<CheckFinishedEventArgs> CheckFinished;
        event EventHandler<DBEntriesSetEventArgs> DBEntriesSet;
    }
}
