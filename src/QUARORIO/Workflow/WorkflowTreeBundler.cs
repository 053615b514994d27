/*
 * Collects change notifications from proxies, queues each distinct one, and processes the queue on
 * a timer after a latency delay, or holds it while a transaction is open. Processing resolves a
 * notification's validation root to the nearest workflow element by walking up its parents,
 * write-locks it, and runs the visitor on it. Every element touched is recorded per update group
 * in a log list. Subscribers then get a snapshot of that list and a flag telling whether more work
 * is queued. Notifications raised on the bundling thread itself are recorded directly rather than
 * queued. A counter tracks open transactions, and the last commit re-arms the timer.
 */
using System;
using System.Collections.Generic;

using BasicTools;
using BasicTools.Logging;
using BasicTypes;

using QUARORIO.CP.Proxy;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;

using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Transactions;

using QUARORIO.Types;

namespace QUARORIO.Workflow
{
    [System.Runtime.InteropServices.ComVisible(false)]
    [Log("Workflow")]
    public class WorkflowTreeBundler : TraceBase<WorkflowTreeBundler>, IBundler<IWorkflowElement>, IBundler, IBundlerTransaction, IDisposable
    {
        public WorkflowTreeBundler(ICPSystem cpSystem)
        {
            // The visitor starter gets this bundler and the system; after each run its
            // VisitErrorList is read in ProcessChangeNotification.
            _visitorStarter = new WFVisitorStarter(this, cpSystem);
            // Elapsed runs as the timer callback on a thread-pool thread and drains the whole
            // working list.
            _timer = new DeferredExecutor(Elapsed);
            // Transactions made by CreateTransaction come from this manager, so these handlers
            // keep _transactionStarted in step with open transactions; Dispose removes them again.
            _transactionManager.OnTranscationStarted += DoStartTransaction;
            _transactionManager.OnTranscationCommitted += DoCommitTransaction;
        }

        #region IBundler<IWorkflowElement> Members

        /// <summary>
        /// Subscribers receive the elements touched per update group and a flag that is true when
        /// further queued notifications will follow.
        /// </summary>
        event OnEndUpdateHandler<IWorkflowElement> IBundler<IWorkflowElement>.OnEndUpdate
        {
            add
            {
                Trace(TraceLevels.Info, "OnEndUpdate: subscriber registered");
                _onEndUpdate += value;
            }
            remove
            {
                Trace(TraceLevels.Info, "OnEndUpdate: subscriber UN-registered");
                _onEndUpdate -= value;
            }
        }

        event OnStartUpdateHandler IBundler<IWorkflowElement>.OnStartUpdate
        {
            add
            {
                _onStartUpdate += value;
            }
            remove
            {
                _onStartUpdate -= value;
            }
        }

        #endregion

        /// <summary>
        /// Public entry point for proxy change events; a null argument is traced as an error and
        /// dropped.
        /// </summary>
        public void ParameterChange(Object sender, ProxyArgs proxyArgs)
        {
            if (proxyArgs == null)
            {
                Trace(TraceLevels.Error, "Variable proxyArgs is null.");
                return;
            }

            AcceptChangeNotification(proxyArgs);
        }

        public void Dispose()
        {
            // Handlers are removed before the timer is disposed, so a later commit can no longer
            // reach ScheduleAction on a disposed timer.
            _transactionManager.OnTranscationStarted -= DoStartTransaction;
            _transactionManager.OnTranscationCommitted -= DoCommitTransaction;

            _timer.Dispose();
        }

        /// <summary>
        /// Picks one of three paths: queue during a transaction, record directly during bundling on
        /// the same thread, or queue and (re)start the timer.
        /// </summary>
        private void AcceptChangeNotification(ProxyArgs proxyArgs)
        {
            // No timer is scheduled here; DoCommitTransaction schedules it once the last open
            // transaction commits.
            if (_transactionStarted > 0) // bundling is handled by transaction.
            {
                Trace(TraceLevels.Info, "ParameterChange for transaction");
                _workingList.Enqueue(proxyArgs);
            }
            else if (_bundlingStatus.IsCalledFromBundling)
            {
                Trace(TraceLevels.Info, $"Bundler: bundling started already!");
                var element = GetWfElementFromProxyArgs(proxyArgs.ValidationRoot);
                if (element != null)
                {
                    _logList.Add(proxyArgs.Group, element);
                }
            }
            else
            {
                Trace(TraceLevels.Info, "ParameterChange with timer");
                _workingList.Enqueue(proxyArgs);
                // ScheduleAction restarts a pending delay, so a burst is processed once after the
                // last change: with latency 100 ms, changes at 0 and 30 ms run at about 130 ms.
                _timer.ScheduleAction(proxyArgs.LatencyPeriod);
            }
        }

        /// <summary>
        /// Loops until Dequeue returns null, so items queued while earlier ones are processed are
        /// handled in the same callback; an exception from one item is logged and the loop
        /// continues.
        /// </summary>
        private void Elapsed()
        {
            try
            {
                Trace(TraceLevels.Info, "++++++++++++++++++ timer start ++++++++++++++++++");
                LanguageUtil.SetThreadLanguage(); // make it translatable
                ProxyArgs proxyArgs = _workingList.Dequeue();

                while (proxyArgs != null) // Bundling for all queued parameters
                {
                    try
                    {
                        ProcessChangeNotification(proxyArgs);
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex);
                    }
                    proxyArgs = _workingList.Dequeue();
                }

                Trace(TraceLevels.Info, "++++++++++++++++++ timer end ++++++++++++++++++");
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Recurses up the ExtractParent chain until an IWorkflowElement is found; returns null
        /// when the chain ends first, and the depth equals the number of non-workflow ancestors
        /// passed.
        /// </summary>
        private IWorkflowElement GetWfElementFromProxyArgs(object proxyValRoot)
        {
            var valRoot = proxyValRoot as IWorkflowElement;
            if (valRoot == null)
            {
                var parentValRoot = ProxyUtil.ExtractParent(proxyValRoot);
                if (parentValRoot != null)
                {
                    valRoot = parentValRoot as IWorkflowElement;
                    if (valRoot == null)
                    {
                        return GetWfElementFromProxyArgs(parentValRoot);
                    }
                }
            }
            return valRoot;
        }

        /// <summary>
        /// Bundling only happens when the root is an ISyncItem and its write lock is obtained;
        /// otherwise an error is traced and nothing is visited.
        /// </summary>
        private void DoBundling(IWorkflowElement valRoot, UpdateGroup updateGroup)
        {
            Trace(TraceLevels.Info, $"DoBundling() update group: {updateGroup} valroot: id: " + valRoot.ToString());

            ISyncItem proxy = valRoot as ISyncItem;
            bool locked = false;
            if (proxy != null)
            {
                locked = proxy.Lock(true);
                TraceIf(locked, TraceLevels.Info, "  ---------- Lock item: " + valRoot.ToString());
            }

            if (!locked)
            {
                Trace(TraceLevels.Error, "Item not locked for writing: " + valRoot.ToString());
                return;
            }

            // The visitor walks the tree from valRoot for the given group while the write lock is
            // held.
            _visitorStarter.Launch(updateGroup, valRoot);

            if (proxy != null && locked)
            {
                bool retVal = proxy.Unlock(true);
                TraceIf(retVal, TraceLevels.Info, "  ---------- Unlock item: " + valRoot.ToString());
                TraceIf(!retVal, TraceLevels.Error, "Unable to unlock item: " + valRoot.ToString());
            }
        }

        /// <summary>
        /// Raises OnStartUpdate, records the root, bundles under the bundling marker, swaps out the
        /// log list, adds the root under Layout on errors, and always raises OnEndUpdate with the
        /// swapped-out content.
        /// </summary>
        private void ProcessChangeNotification(ProxyArgs proxyArgs)
        {
            Trace(TraceLevels.Info, "ProcessParameter");
            if (_onStartUpdate != null)
            {
                _onStartUpdate();
            }

            var valRoot = GetWfElementFromProxyArgs(proxyArgs.ValidationRoot);
            if (valRoot != null)
            {
                _logList.Add(proxyArgs.Group, valRoot);
            }

            LogList tmpLogList = null;
            try
            {
                // While this scope is open, notifications on this thread take the direct log-list
                // path in AcceptChangeNotification.
                using (_bundlingStatus.StartBundling())
                {
                    // The inner finally swaps the log list even when bundling throws, so the catch
                    // and the OnEndUpdate below work on the content collected so far; the swap
                    // happens inside the bundling scope, so nested additions made before it are
                    // included.
                    try
                    {
                        if (valRoot != null)
                        {
                            DoBundling(valRoot, proxyArgs.Group);
                        }
                    }
                    finally
                    {
                        // Create Copy of current LogList
                        tmpLogList = _logList.SpawnContentAndClear();
                    }

                    // Visitor errors are logged and the root is reported under Layout, so
                    // subscribers learn about it even if the visitor recorded nothing.
                    if (_visitorStarter.VisitErrorList.Count != 0)
                    {
                        Trace(TraceLevels.Error, $"Error exist in proces parameter.");
                        foreach (IQuarorioResult result in _visitorStarter.VisitErrorList)
                        {
                            QuarorioResultLogging.Log(result, global::BasicTools.Logging.ColorProofProductThread.Workflow);
                        }

                        if (valRoot != null)
                        {
                            tmpLogList.Add(UpdateGroup.Layout, valRoot);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                // On an exception the root is also reported under Layout before the exception is
                // rethrown to Elapsed, which logs it and moves on.
                if (valRoot != null)
                {
                    tmpLogList.Add(UpdateGroup.Layout, valRoot);
                }
                throw;
            }
            finally
            {
                // Raised from finally, so subscribers are told even when processing failed; the
                // second argument is true when more notifications wait in the queue.
                if (_onEndUpdate != null)
                {
                    Trace(TraceLevels.Info, "Trigger OnEndUpdate");
                    _onEndUpdate(tmpLogList.CreateEndUpdateEventArg(), !_workingList.IsEmpty);
                }
            }
        }

        /// <summary>
        /// Number of open transactions; nested transactions each add one.
        /// </summary>
        private int _transactionStarted;
        private readonly LogList _logList = new LogList();
        private readonly WorkingList _workingList = new WorkingList();
        private readonly TransactionManager _transactionManager = new TransactionManager();

        /// <summary>
        /// Empty names are rejected with an error result and do not change the counter.
        /// </summary>
        private IQuarorioResult DoStartTransaction(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return QuarorioResultFactory.GetCustomError("StartTransaction: Bundler empty transaction name not allowed");
            }

            ++_transactionStarted;
            return QuarorioResultFactory.GetSuccess();
        }

        private IQuarorioResult DoCommitTransaction(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return QuarorioResultFactory.GetCustomError("CommitTransaction: Bundler empty transaction name not allowed");
            }

            --_transactionStarted;
            // Clamped at zero so surplus commits cannot leave a negative count that would keep
            // changes queued without a timer.
            if (_transactionStarted <= 0)
            {
                _transactionStarted = 0;
                // On the bundling thread no timer is needed, because the running Elapsed loop
                // keeps dequeuing until the list is empty.
                if (!_bundlingStatus.IsCalledFromBundling)
                {
                    // The latency of the most recently queued notification is used: with queued
                    // items of 50 and 200 ms latency, the latest one's 200 ms decides.
                    ProxyArgs pArgs = _workingList.PeekRecentlyAdded();
                    if (pArgs != null)
                    {
                        _timer.ScheduleAction(pArgs.LatencyPeriod);
                    }
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public ITransaction CreateTransaction(String name)
        {
            return _transactionManager.CreateAndStart(name);
        }

        event OnStartUpdateHandler _onStartUpdate;
        event OnEndUpdateHandler<IWorkflowElement> _onEndUpdate;

        private readonly DeferredExecutor _timer;
        /// <summary>
        /// Locked FIFO of pending notifications that ignores a notification matching one already
        /// queued.
        /// </summary>
        [Log("Workflow")]
        private class WorkingList : TraceBase<WorkingList>
        {
            public void Enqueue(ProxyArgs e)
            {
                lock (_lock)
                {
                    // A duplicate keeps the earlier item's queue position and latency; the new one
                    // is simply dropped.
                    if (_workingList.Count == 0 || !WorklistContainsAlready(e))
                    {
                        Trace(TraceLevels.Info, $"transaction: added {e.Group} to working list!");
                        _workingList.Add(e);
                    }
                }
            }

            public ProxyArgs Dequeue()
            {
                ProxyArgs result = null;

                lock (_lock)
                {
                    if (_workingList.Count > 0)
                    {
                        result = _workingList[0];
                        _workingList.RemoveAt(0);

                        Trace(TraceLevels.Info, "WorkingTask: Remove " + result.Group.ToString());
                    }
                }

                return result;
            }

            /// <summary>
            /// Returns the last item, or null when empty; DoCommitTransaction uses it to choose the
            /// delay.
            /// </summary>
            public ProxyArgs PeekRecentlyAdded()
            {
                lock (_lock)
                {
                    if (_workingList.Count > 0)
                    {
                        return _workingList[_workingList.Count - 1];
                    }
                }

                return null;
            }

            public bool IsEmpty
            {
                get
                {
                    lock (_lock)
                    {
                        return _workingList.Count == 0;
                    }
                }
            }

            private bool WorklistContainsAlready(ProxyArgs e)
            {
                // Duplicates are matched on both Group and ValidationRoot; the same root in
                // another group is queued separately.
                return _workingList.FindLast(x => x.Group == e.Group && x.ValidationRoot == e.ValidationRoot) != null;
            }

            private readonly Object _lock = new Object();
            private readonly List<ProxyArgs> _workingList = new List<ProxyArgs>();
        }

        /// <summary>
        /// Per update group, an ordered list of elements that holds each element ID at most once;
        /// access is guarded by _lock.
        /// </summary>
        [Log("Workflow")]
        private class LogList : TraceBase<LogList>
        {
            private readonly object _lock = new object();
            private Dictionary<UpdateGroup, List<Entry>> _content = new Dictionary<UpdateGroup, List<Entry>>();

            /// <summary>
            /// Stores the ID read when added; duplicate checks compare this Guid.
            /// </summary>
            private struct Entry
            {
                public readonly IWorkflowElement Element;
                public readonly Guid Id;

                public Entry(IWorkflowElement element)
                {
                    Element = element;
                    Id = element.ID;
                }
            }

            public void Add(UpdateGroup group, IWorkflowElement jobElement)
            {
                lock (_lock)
                {
                    Add(group, jobElement, false);
                }
            }

            /// <summary>
            /// Adds only when the group has no list yet; an existing group is left unchanged.
            /// </summary>
            public void AddIfGroupNotExistsYet(UpdateGroup group, IWorkflowElement jobElement)
            {
                lock (_lock)
                {
                    Add(group, jobElement, true);
                }
            }

            /// <summary>
            /// Swaps dictionaries instead of copying: the returned list owns the collected content
            /// and this one continues with an empty dictionary.
            /// </summary>
            public LogList SpawnContentAndClear()
            {
                lock (_lock)
                {
                    LogList newList = new LogList();

                    var tmp = newList._content;
                    newList._content = _content;
                    _content = tmp;

                    return newList;
                }
            }

            public bool Remove(UpdateGroup group)
            {
                lock (_lock)
                {
                    return _content.Remove(group);
                }
            }

            /// <summary>
            /// Returns the first element recorded for the group, or false when the group is absent
            /// or empty.
            /// </summary>
            public bool TryGetFirstElement(UpdateGroup group, out IWorkflowElement dependencyRoot)
            {
                dependencyRoot = null;
                lock (_lock)
                {
                    List<Entry> list = null;
                    if (_content.TryGetValue(group, out list))
                    {
                        if (list != null && list.Count > 0)
                        {
                            dependencyRoot = list[0].Element;
                            return true;
                        }
                    }
                }

                return false;
            }

            /// <summary>
            /// Builds new lists for subscribers, so changes they make do not affect this log list.
            /// </summary>
            public Dictionary<UpdateGroup, List<IWorkflowElement>> CreateEndUpdateEventArg()
            {
                lock (_lock)
                {
                    var result = new Dictionary<UpdateGroup, List<IWorkflowElement>>(_content.Count);
                    foreach (var keyValuePair in _content)
                    {
                        result.Add(keyValuePair.Key, keyValuePair.Value.ConvertAll(e => e.Element));
                    }
                    return result;
                }
            }

            /// <summary>
            /// Does not lock itself; both public Add methods hold _lock when calling it.
            /// </summary>
            private void Add(UpdateGroup group, IWorkflowElement jobElement, bool dontAddToExistingGroup)
            {
                List<Entry> list = null;
                if (!_content.TryGetValue(group, out list))
                {
                    list = new List<Entry>();
                    _content.Add(group, list);
                }
                else if (dontAddToExistingGroup)
                {
                    return;
                }

                Entry newEntry = new Entry(jobElement);

                // An element already in the group is not added again, e.g. adding the same element
                // twice to Layout leaves one entry, though it can still appear in other groups.
                if (!list.Exists(e => e.Id == newEntry.Id))
                {
                    list.Add(newEntry);
                }
            }

        }

        private readonly WFVisitorStarter _visitorStarter;
        private readonly BundlingStatus _bundlingStatus = new BundlingStatus();

        /// <summary>
        /// Records the managed thread ID of the thread that is bundling, or null when none is.
        /// </summary>
        private class BundlingStatus
        {
            private readonly Object _lock = new Object();
            private int? _threadId;

            private void EndBundling()
            {
                lock (_lock)
                {
                    _threadId = null;
                }
            }

            /// <summary>
            /// Meant for a using block; disposing the returned object clears the thread ID.
            /// </summary>
            public IDisposable StartBundling()
            {
                lock (_lock)
                {
                    _threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
                }

                return new BundlingInProgress(this);
            }

            public Boolean IsBundlingActive
            {
                get
                {
                    lock (_lock)
                    {
                        return _threadId.HasValue;
                    }
                }
            }

            /// <summary>
            /// True only on the bundling thread, which separates re-entrant notifications from ones
            /// on other threads, which are queued.
            /// </summary>
            public Boolean IsCalledFromBundling
            {
                get
                {
                    lock (_lock)
                    {
                        return _threadId.HasValue && System.Threading.Thread.CurrentThread.ManagedThreadId == _threadId.Value;
                    }
                }
            }

            private class BundlingInProgress : IDisposable
            {
                private readonly BundlingStatus _status;

                public BundlingInProgress(BundlingStatus status)
                {
                    _status = status;
                }

                void IDisposable.Dispose()
                {
                    _status.EndBundling();
                }
            }
        }

        /// <summary>
        /// Runs an action once after a delay, restarting the delay on each new request and
        /// deferring requests made while the action runs.
        /// </summary>
        private class DeferredExecutor : IDisposable
        {
            public delegate void ActionDelegate();

            public DeferredExecutor(ActionDelegate action)
            {
                if (action == null)
                {
                    throw new ArgumentNullException();
                }

                _timer = new System.Threading.Timer(TimerElapsed);
                _action = action;
            }

            public void ScheduleAction(int latency)
            {
                lock (_lock)
                {
                    // A request made outside the callback restarts the timer: Change(-1, -1) stops
                    // it and Change(latency, -1) arms a single firing with no period.
                    if (_executingCallback == 0)
                    {
                        _timer.Change(-1, -1);
                        _timer.Change(latency, -1);
                        _isActive = true;
                    }
                    else
                    {
                        // During the callback only the latest requested latency is kept;
                        // TimerElapsed re-arms with it when the callback finishes.
                        _nextLatency = latency;
                    }
                }
            }

            public Boolean IsActive
            {
                get
                {
                    return _isActive;
                }
            }

            public void Dispose()
            {
                lock (_lock)
                {
                    _timer.Dispose();
                }
            }

            /// <summary>
            /// Counts running callbacks so ScheduleAction knows to defer, and in finally re-arms
            /// the timer if a request arrived meanwhile.
            /// </summary>
            private void TimerElapsed(object state)
            {
                lock (_lock)
                {
                    ++_executingCallback;
                }

                try
                {
                    _action();
                }
                finally
                {
                    lock (_lock)
                    {
                        if (--_executingCallback == 0)
                        {
                            // For example, ScheduleAction(100) during the callback stores 100;
                            // when the callback ends the timer fires again 100 ms later to pick up
                            // the new work.
                            if (_nextLatency != -1)
                            {
                                _timer.Change(-1, -1);
                                _timer.Change(_nextLatency, -1);
                                _nextLatency = -1;
                            }
                            else
                            {
                                _isActive = false;
                            }
                        }
                    }
                }
            }

            private readonly ActionDelegate _action;
            private readonly System.Threading.Timer _timer;

            /// <summary>
            /// True from a schedule until a callback ends with no pending request.
            /// </summary>
            private Boolean _isActive;
            private Int32 _executingCallback;

            private readonly Object _lock = new Object();
            /// <summary>
            /// -1 means no deferred request is pending.
            /// </summary>
            private Int32 _nextLatency = -1;
        }
    }
}
