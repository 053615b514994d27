using System;
using System.Collections.Generic;
using System.Threading;
using QUARORIO.CPTypes.System;
using BasicTools.Logging;

namespace QUARORIO.CP.GUIElements.Helper
{
    [Log("AsyncUpdateFilter")]
    class AsyncUpdateFilterTrace : global::BasicTools.TraceBase<AsyncUpdateFilterTrace>
    {
    }

    class AsyncUpdateFilter
    {
        /// <summary>
        /// Notifications do appear within CPTools.Controller thread pool workers context.
        /// Blacklisting can take a several milli seconds, depends on socket connection latency.
        /// So it must be run asyncronously.
        /// During the current qualification new notification might appear, they are joined.
        /// Positive filtering results in UI refresh, else the refresh gets abandonned.
        /// The caller might go after refresh, keeps UI clean.
        /// Of course, UI refresh invocations can go into an other direction.

        /// The refresh may happen multiple times within a very short timespan.
        /// Delaying the call of the refresher happens when the UI thread (the last refresh initiation) didn't end.
        /// The delaying period must be greater than half of a periodic blacklisting requests period.
        /// </summary>
        private readonly TimeSpan _refteshTrottlingPeriod = TimeSpan.FromSeconds(1);

        /// <summary>
        /// MinValue makes the first refresh run without throttling delay.
        /// </summary>
        DateTime _recentRefreshInitiationTimestamp = DateTime.MinValue;

        // Use first delegate to define "Check" function: //bool OutDatedCheck(List<UpdateItem> updateIDs) {}
        public delegate bool QualifyDelegate(List<UpdateItem> updateIDs);

        // Use second delegate to define "DoRefresh" function: //IAsyncResult UpdateUIRefresh() {...}
        // Returns IAsyncResult to let UpdateUIRefresh from the pool-thread do the refresh within the message-pump thread.
        public delegate IAsyncResult RefreshDelegate();

        private readonly QualifyDelegate _qualifier;
        private readonly RefreshDelegate _refresher;

        private readonly object _lock = new object();
        private IAsyncResult _asyncFiltering = null;

        /// <summary>
        /// Running marks the one qualification whose result still counts. Any other state makes a
        /// late result be ignored.
        /// </summary>
        private enum QualificationStatus
        {
            Negative,
            Running,
            Positive
        }
        private QualificationStatus _status;

        /// <summary>
        /// Fills with the UpdateArgs.
        /// Will be clered due to qualification.
        /// </summary>
        private List<QUARORIO.CPTypes.System.UpdateItem> _queue;

        /// <summary>
        /// Optimize refresh.
        /// </summary>
        private Timer _delayedRefresh = null;
        private IAsyncResult _asyncRefresh = null;

        public AsyncUpdateFilter(QualifyDelegate qualifier, RefreshDelegate refresher, TimeSpan? refteshTrottlingPeriod = default(TimeSpan?))
        {
            // Both delegates are required; there is no fallback.
            if (qualifier == null || refresher == null)
                throw new NullReferenceException();

            _qualifier = qualifier;
            _refresher = refresher;

            // Null keeps the one-second default.
            if (refteshTrottlingPeriod != null)
                _refteshTrottlingPeriod = (TimeSpan)refteshTrottlingPeriod;
        }

        /// <summary>
        /// In case of a full refresh, no job or update qualification is done.
        /// The update item list gets ignored.
        /// Otherwise the listed items are qualified by the delegate.
        /// The host gets notified about the update.
        /// </summary>
        public void EnqueueUpdateNotification(QUARORIO.CPTypes.System.UpdateItem[] updateIDs, bool fullRefresh)
        {
            ProcessUpdate(updateIDs, fullRefresh);
        }

        private void ProcessUpdate(QUARORIO.CPTypes.System.UpdateItem[] updateIDs, bool fullRefresh)
        {
            lock (_lock)
            {
                // A full refresh skips qualification. Setting Positive here makes the result of
                // any running qualification count as outdated.
                if (fullRefresh)
                {
                    AsyncUpdateFilterTrace.StaticTrace(TraceLevels.Verbose, $"Full refresh discovered");

                    _status = QualificationStatus.Positive;
                    _queue = null; // existing updates are outdated.
                    InitiateRefresh();

                    return;
                }

                // Without a full refresh, an empty or null batch changes nothing.
                if (updateIDs == null || updateIDs.Length == 0)
                    return;

                // Batches that arrive while a qualification runs are joined here and qualified
                // together afterwards.
                if (_queue == null)
                    _queue = new List<QUARORIO.CPTypes.System.UpdateItem>(updateIDs);
                else
                    _queue.AddRange(updateIDs);

                if (_asyncFiltering == null) // if qualification isn't running: start it
                    StartQualification();
                else
                    AsyncUpdateFilterTrace.StaticTrace(TraceLevels.Verbose, $"Postpone qualification");
            }
        }


        private void StartQualification()
        {
            AsyncUpdateFilterTrace.StaticTrace(TraceLevels.Verbose, "Start qualification");
            // The delegate runs on a thread pool worker and receives the current list. _queue is
            // then cleared, so later notifications start a new list instead of changing the one
            // being qualified.
            _asyncFiltering = _qualifier.BeginInvoke(_queue, QualificationDone, _qualifier);
            _status = QualificationStatus.Running;
            _queue = null;
        }


        private void QualificationDone(IAsyncResult ar)
        {
            const string gCommandFailures = "Failure during update qualification";
            bool qualification = false;
            try
            {
                // A throwing qualifier counts as a negative result.
                qualification = _qualifier.EndInvoke(ar);
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.Log(ex, default(ColorProofProductThread), gCommandFailures);
            }
            lock (_lock)
            {
                _asyncFiltering = null;
                if (qualification) // Positive qualification
                {
                    // A current positive result triggers a refresh that covers the joined notifications
                    // too, so they are dropped instead of qualified. After an outdated result they are qualified next.
                    if (_status == QualificationStatus.Running) // don't use later positive qualification
                    {
                        _status = QualificationStatus.Positive;
                        _queue = null; // existing updates are outdated.
                        InitiateRefresh();
                    }
                    else
                    {
                        AsyncUpdateFilterTrace.StaticTrace(TraceLevels.Verbose, $"Qualified (positive) ignored because outdated");
                        if (_queue != null) // Notifications joined during qualification?
                            StartQualification();
                    }
                }
                else
                {
                    if (_status == QualificationStatus.Running) // don't use later negative qualification
                    {
                        _status = QualificationStatus.Negative;
                        AsyncUpdateFilterTrace.StaticTrace(TraceLevels.Verbose, $"Qualified (negative)");
                    }
                    else
                        AsyncUpdateFilterTrace.StaticTrace(TraceLevels.Verbose, $"Qualified (negative) ignored because outdated");

                    // After a negative result, joined notifications are qualified next.
                    if (_queue != null) // Notifications joined during qualification?
                    {
                        //Restart loop
                        AsyncUpdateFilterTrace.StaticTrace(TraceLevels.Verbose, $"Direct restart of qualification");
                        StartQualification();
                    }
                }
            }
        }

        /// <summary>
        /// Don't let UI work flooded by blacklist trigger. Check for joining several refresh invocations.
        /// </summary>
        private void InitiateRefresh()
        {
            // Only one timer may be pending. Later requests are joined into it until
            // ScheduledRefresh clears the field.
            if (_delayedRefresh != null)
            {
                AsyncUpdateFilterTrace.StaticTrace(TraceLevels.Verbose, $"Refresh ignored because already scheduled");
                return;
            }

            TimeSpan delayFirst = TimeSpan.Zero;
            // -1 ms is Timeout.Infinite: the timer fires once.
            TimeSpan delayNext = TimeSpan.FromMilliseconds(-1); // = don't repeat

            if (_asyncRefresh == null || _asyncRefresh.IsCompleted)
            {
                _asyncRefresh = null;

                // Example: with a 1 s period and the last refresh started 300 ms ago, the first
                // delay is 700 ms.
                TimeSpan passed = DateTime.Now - _recentRefreshInitiationTimestamp;
                if (passed < _refteshTrottlingPeriod)
                {
                    delayFirst = _refteshTrottlingPeriod - passed;
                    AsyncUpdateFilterTrace.StaticTrace(TraceLevels.Verbose, $"Refresh delayed because too fast");
                }
                else
                    AsyncUpdateFilterTrace.StaticTrace(TraceLevels.Verbose, $"Refresh scheduled ASAP");
            }
            else // no refresh if the UI thread didn't end - it is to slow to to the following update now
            {
                // While the previous UI refresh is still running, the timer repeats every period
                // until ScheduledRefresh finds the UI done.
                delayFirst = _refteshTrottlingPeriod;
                delayNext = _refteshTrottlingPeriod; // = enter the loop - see ScheduledRefresh
                AsyncUpdateFilterTrace.StaticTrace(TraceLevels.Verbose, $"Refresh delayed because UI is too slow");
            }

            _delayedRefresh = new Timer(ScheduledRefresh);
            _delayedRefresh.Change(delayFirst, delayNext);
        }

        /// <summary>
        /// Pre initiation is possible
        /// </summary>
        private void ScheduledRefresh(object state)
        {
            try
            {
                lock (_lock)
                {
                    // Returning leaves the periodic timer active, so it tries again on the next
                    // tick.
                    if (_asyncRefresh != null && !_asyncRefresh.IsCompleted)
                    {
                        AsyncUpdateFilterTrace.StaticTrace(TraceLevels.Verbose, $"Scheduled refresh can't proceed because UI is too slow");
                        return; // don't refresh, relax (not dig)
                    }

                    _asyncRefresh = null;

                    // The field stays non-null until after the refresher call. InitiateRefresh
                    // meanwhile treats it as still scheduled and starts no second timer.
                    _delayedRefresh.Dispose();
                    _recentRefreshInitiationTimestamp = DateTime.Now;
                }

                IAsyncResult ar = null;
                try
                {
                    // Called outside the lock, so notifications and qualification results are not
                    // blocked while the refresher runs.
                    ar = _refresher.Invoke(); //invokes pump thread
                }
                catch (Exception ex)
                {
                    const string gCommandFailures = "Failure in UI referesher";
                    global::BasicTools.Logging.Logging.Log(ex, default(ColorProofProductThread), gCommandFailures);
                }

                lock (_lock)
                {
                    // If the refresher threw, ar is null, and the next InitiateRefresh treats the
                    // UI as idle.
                    _asyncRefresh = ar;
                    _delayedRefresh = null;
                    AsyncUpdateFilterTrace.StaticTrace(TraceLevels.Verbose, $"UI invoked");
                }
            }
            catch (Exception ex)
            {
                const string gCommandFailures = "General failure then trying to do refresh.";
                global::BasicTools.Logging.Logging.Log(ex, default(ColorProofProductThread), gCommandFailures);
            }
        }
    }
}
