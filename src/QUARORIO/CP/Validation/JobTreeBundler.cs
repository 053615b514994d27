/*
 * Collects change notifications from proxies, groups them into blocks and runs validation visitors
 * over the affected job elements on a timer thread, then reports per update group which elements
 * were touched. ParameterChange feeds AcceptChangeNotification, which queues requests in
 * WorkingList and debounces processing through DeferredExecutor. While a transaction is open,
 * requests are only queued, and the outermost commit schedules the run. Elapsed drains WorkingList
 * block by block into ProcessChangeNotification, which runs DoBundling for each request and
 * gathers the results in LogList instances before raising OnEndUpdate. BundlingStatus marks the
 * processing thread, so notifications raised during a visit are logged directly instead of queued
 * again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CacheStructure;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CP.Validation.Interfaces;

using QUARORIO.CPTypes.Transactions;
using QUARORIO.UIErrorUpdater;
using EndUpdateEventArg = System.Collections.Generic.Dictionary<QUARORIO.CP.Validation.UpdateGroup, System.Collections.Generic.List<QUARORIO.Caching.Interfaces.IJobElement>>;



namespace QUARORIO.CP.Validation
{
  [Log(("Job"))]
  public class JobTreeBundler :
    TraceBase<JobTreeBundler>,
    IBundler<IJobElement>,
    IBundler,
    IBundlerTransaction,
    IBundlingErrors
  {
    /// <summary>
    /// Captures the creating thread's cultures so Elapsed can apply them on the timer's thread-pool
    /// thread. It also subscribes to the transaction manager, so transactions from
    /// CreateTransaction drive DoStartTransaction and DoCommitTransaction.
    /// </summary>
    private JobTreeBundler(CPTypes.System.ICPSystem iSystem)
    {
      _visitorStarter = new QUARORIO.CacheStructure.JobTreeBundler.VisitorStarter(iSystem, this);
      _currentUICulture = Thread.CurrentThread.CurrentUICulture;
      _currentCulture = Thread.CurrentThread.CurrentCulture;
      _timer = new DeferredExecutor(Elapsed);
      _transactionManager.OnTranscationStarted += DoStartTransaction;
      _transactionManager.OnTranscationCommitted += DoCommitTransaction;
    }

    /// <summary>
    /// This is the only way to get an instance, since the constructor is private.
    /// </summary>
    public static IBundler<IJobElement> GetTreeBundler(CPTypes.System.ICPSystem iSystem)
    {
      return new JobTreeBundler(iSystem);
    }

    public event OnStartUpdateHandler OnStartUpdate;
    public event OnEndUpdateHandler<IJobElement> OnEndUpdate;

    /// <summary>
    /// A null argument is only traced and nothing is queued; otherwise the notification goes to
    /// AcceptChangeNotification.
    /// </summary>
    public void ParameterChange(object sender, ProxyArgs e)
    {
      if (e == null)
      {
        TraceIf(QUARORIO_UI_PROXY_ACCESS_TRACE, TraceLevels.Error, "JobTreeBundler: Check your USCHI Attributes");
      }
      else
      {
        TraceIf(QUARORIO_UI_PROXY_ACCESS_TRACE, TraceLevels.Error,
                String.Format("Bundler: parameter {0} change event called with root {1} - {2}!",
                              e.Group, e.ValidationRoot, ((IJobElement)e.ValidationRoot).ID));
        AcceptChangeNotification(e);
      }
    }

    public ITransaction CreateTransaction(string name)
    {
      return _transactionManager.CreateAndStart(name);
    }

    public IList<IQuarorioResult> ErrorDuringBundlingCollection
    {
      get { return _visitorStarter.VisitErrorList; }
    }

    /// <summary>
    /// A locked queue of pending notifications in which transaction markers split the requests into
    /// blocks. Each Dequeue returns one block: either a single request or everything between a
    /// begin marker and the next marker.
    /// </summary>
    [Log(("Job"))]
    private class WorkingList :
      TraceBase<WorkingList>
    {
      /// <summary>
      /// A marker entry that carries the transaction name in ValidationRoot and the group Nothing;
      /// IsBegin tells an opening marker from a closing one.
      /// </summary>
      private class TransactionBoundary : ProxyArgs
      {
        public readonly bool IsBegin;

        public TransactionBoundary(string name, bool enter) : base(name, UpdateGroup.Nothing, 0)
        {
          IsBegin = enter;
        }

        public string Name
        {
          get { return (string)ValidationRoot; }
        }
      }

      private readonly object _lock = new object();
      private readonly List<ProxyArgs> _workingList = new List<ProxyArgs>();

      /// <summary>
      /// Skips a request whose group and validation root (compared by reference) already appear
      /// anywhere in the list, even across transaction markers. This way repeated changes to the
      /// same element collapse into one pending request.
      /// </summary>
      public void Enqueue(ProxyArgs e)
      {
        lock (_lock)
        {
          if (_workingList.Count == 0 || !WorklistContainsAlready(e))
          {

            TraceIf(JobTreeBundler.QUARORIO_UI_PROXY_ACCESS_TRACE, TraceLevels.Error,
              $"Bundler transaction: added {e.Group} to working list!");
            _workingList.Add(e);
          }
        }
      }

      public void EnterTransaction(string name)
      {
        lock (_lock){
          TraceIf(JobTreeBundler.QUARORIO_UI_PROXY_ACCESS_TRACE, TraceLevels.Error,
                  $"Bundler transaction: entering transaction block {name} in working list!");
          _workingList.Add(new TransactionBoundary(name, true));
        }
      }

      /// <summary>
      /// If the last entry is a request, an end marker is appended. If it is this transaction's own
      /// begin marker, the transaction queued nothing and the marker is removed. If it is any other
      /// marker, or the list is empty, nothing is added.
      /// </summary>
      public void LeaveTransaction(string name)
      {
        lock (_lock){
          TraceIf(JobTreeBundler.QUARORIO_UI_PROXY_ACCESS_TRACE, TraceLevels.Error,
                  $"Bundler transaction: leaving transaction block {name} in working list!");

          if (_workingList.Count > 0)
          {
            var tb = _workingList[_workingList.Count - 1] as TransactionBoundary;
            if (tb == null)
              _workingList.Add(new TransactionBoundary(name, false));
            else if (tb.IsBegin && tb.Name == name)
              _workingList.RemoveAt(_workingList.Count - 1);
          }
        }
      }

      /// <summary>
      /// Returns null when the list is empty or when the first block's transaction is still open,
      /// which stops the loop in Elapsed until a commit schedules it again. Example: [Begin t, a,
      /// b, End t, c] gives end = 3, returns [a, b] and removes four entries, leaving [c]. When the
      /// block ends at a nested Begin marker, that marker is kept so it opens the next block. A
      /// Begin directly followed by a marker yields an empty array, not null.
      /// </summary>
      public ProxyArgs[] Dequeue()
      {
        ProxyArgs[] result = null;

        lock (_lock){
          if (_workingList.Count > 0)
          {
            ProxyArgs request = _workingList[0];
            var tb = request as TransactionBoundary;
            if (null != tb)
            {
              if (tb.IsBegin)
              {
                var end = -1;
                if (_workingList.Count > 1)
                  end = _workingList.FindIndex(1, x => x is TransactionBoundary);

                if (end >= 0)
                {
                  result = new ProxyArgs[end - 1];
                  _workingList.CopyTo(1, result, 0, end - 1);

                  var nextTb = (TransactionBoundary)_workingList[end];
                  _workingList.RemoveRange(0, nextTb.IsBegin ? end : end + 1);
                }
              }
              else
              {
                // A leading end marker has no requests of its own, so it is dropped and the next
                // entry is tried.
                _workingList.RemoveAt(0);
                result = Dequeue();
              }
            }
            else
            {
              result = new[] { request };
              _workingList.RemoveAt(0);
            }
          }
        }
        return result;
      }

      /// <summary>
      /// Used after a commit to pick the latency for the deferred run; the entry returned may also
      /// be a transaction marker.
      /// </summary>
      public ProxyArgs PeekRecentlyAdded()
      {
        lock (_lock){
          if (_workingList.Count > 0)
            return _workingList[_workingList.Count - 1];
        }
        return null;
      }

      public bool IsEmpty
      {
        get { lock (_lock){ return _workingList.Count == 0; } }
      }

      private bool WorklistContainsAlready(ProxyArgs e)
      {
        return null != _workingList.FindLast(x => x.Group == e.Group && x.ValidationRoot == e.ValidationRoot);
      }
    }

    /// <summary>
    /// Holds, per update group, the job elements touched during bundling, in insertion order and
    /// without duplicate element IDs within a group; its content becomes the OnEndUpdate payload.
    /// </summary>
    [Log(("Job"))]
    private class LogList :
      TraceBase<LogList>
    {
      private readonly object _lock = new object();
      private Dictionary<UpdateGroup, List<Entry>> _content = new Dictionary<UpdateGroup, List<Entry>>();

      /// <summary>
      /// Merges from into to, locking to first and then from. When to is null it simply takes from,
      /// or a new empty list, so callers can start accumulating from a null variable.
      /// </summary>
      public static void Append(ref LogList to, LogList from)
      {
        if (to == null)
        {
          to = from ?? new LogList();
          return;
        }

        if (from != null)
        {
          lock (to._lock)
          lock (from._lock)
          {
            foreach (var entry in from._content)
              to.Add(entry.Key, entry.Value);
          }
        }
      }

      public void Add(UpdateGroup group, IJobElement jobElement)
      {
        lock (_lock)
          Add(group, jobElement, false);
      }

      /// <summary>
      /// Adds nothing when the group already has a list, even if this element is not in it.
      /// </summary>
      public void AddIfGroupNotExistsYet(UpdateGroup group, IJobElement jobElement)
      {
        lock (_lock)
          Add(group, jobElement, true);
      }

      /// <summary>
      /// Moves the content out by swapping dictionaries with a fresh instance. The returned LogList
      /// owns the old entries and this one is left empty, with no copying.
      /// </summary>
      public LogList SpawnContentAndClear()
      {
        lock (_lock)
        {
          var result = new LogList();

          var t = result._content;
          result._content = _content;
          _content = t;

          return result;
        }
      }

      /// <summary>
      /// Yields the first element recorded for the group; DoBundling uses it as the root for a
      /// dependent group's visit.
      /// </summary>
      public bool TryGetFirstElement(UpdateGroup group, out IJobElement dependencyRoot)
      {
        dependencyRoot = null;

        lock (_lock){
          List<Entry> subList = null;
          if (_content.TryGetValue(group, out subList)
          &&  subList != null  &&  subList.Count > 0) {
            dependencyRoot = subList[0].Element;
            return true;
          }
        }

        return false;
      }

      public EndUpdateEventArg CreateEndUpdateEventArg()
      {
        lock (_lock)
        {
          var result = new EndUpdateEventArg(_content.Count);
          foreach (var subList in _content)
          {
            result.Add(subList.Key, subList.Value.ConvertAll(e => e.Element));
          }
          return result;
        }
      }

      /// <summary>
      /// The caller holds _lock. An element whose ID is already in the group's list is ignored.
      /// </summary>
      private void Add(UpdateGroup group, IJobElement jobElement, bool dontAddToExistingGroup)
      {
        List<Entry> subList = null;
        if (false == _content.TryGetValue(group, out subList))
        {
          subList = new List<Entry>();
          _content.Add(group, subList);
        }
        else
        {
          if (dontAddToExistingGroup)
            return;
        }

        Entry newEntry = new Entry(jobElement);
        if (false == subList.Exists(e => e.Id == newEntry.Id))
          subList.Add(newEntry);
      }

      /// <summary>
      /// The merge helper for Append, called while the target's lock is held; deduplication uses
      /// the IDs stored in the entries.
      /// </summary>
      private void Add(UpdateGroup group, List<Entry> entries)
      {
        List<Entry> subList = null;
        if (false == _content.TryGetValue(group, out subList))
        {
          subList = new List<Entry>();
          _content.Add(group, subList);
        }

        foreach (Entry e in entries)
        {
          if (false == subList.Exists(i => i.Id == e.Id))
            subList.Add(e);
        }
      }

      /// <summary>
      /// Takes the element's ID once, at creation; deduplication compares this Guid, not the
      /// element reference.
      /// </summary>
      private struct Entry
      {
        public readonly IJobElement Element;
        public readonly Guid Id;

        public Entry(IJobElement element)
        {
          Element = element;
          Id = element.ID;
        }
      }
    }

    /// <summary>
    /// Debounces calls to one action on a thread-pool timer. Each ScheduleAction restarts the
    /// countdown, and a request made while the action runs is held back and applied once the action
    /// finishes.
    /// </summary>
    private class DeferredExecutor {
      public delegate void ActionDelegate();
      private readonly ActionDelegate _action;
      private readonly Timer _timer;
      private bool _isActive;
      private int _executingCallback;
      private readonly object _lock = new object();
      private int _nextLatency = -1;

      public DeferredExecutor(ActionDelegate action){
        if (action == null)
          throw new ArgumentNullException();

        _timer = new Timer(TimerElapsed);
        _action = action;
      }

      /// <summary>
      /// Example: calls with latency 500 and then 200 before the timer fires leave a single run 200
      /// ms after the second call. While the callback is running, only the last requested latency
      /// is kept.
      /// </summary>
      public void ScheduleAction(int latency){
        lock (_lock){
          if (_executingCallback == 0){
            _timer.Change(Timeout.Infinite, Timeout.Infinite);
            _timer.Change(latency, Timeout.Infinite);
            _isActive = true;
          } else {
            _nextLatency = latency;
          }
        }
      }

      public bool IsActive{ get { return _isActive; } }

      /// <summary>
      /// _executingCallback counts running callbacks so ScheduleAction knows to defer. When the
      /// last one finishes, a pending latency re-arms the timer; otherwise the executor is marked
      /// inactive. The finally block does this even if the action throws.
      /// </summary>
      private void TimerElapsed(object state){
        lock (_lock)
          _executingCallback++;
        try{
          _action();
        }
        finally{
          lock (_lock){
            if ((--_executingCallback) == 0){
              if (_nextLatency != -1){
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
                _timer.Change(_nextLatency, Timeout.Infinite);
                _nextLatency = -1;
              }  else {
                _isActive = false;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Records which thread is currently bundling, so a call reached from inside a visitor can be
    /// told apart from calls on other threads. Only one thread ID is held, and disposing the token
    /// from StartBundling clears it.
    /// </summary>
    private class BundlingStatus{
      private class BundlingInProgress : IDisposable{
        private readonly BundlingStatus _status;

        public BundlingInProgress(BundlingStatus status){
          _status = status;
        }

        void IDisposable.Dispose(){
          _status.EndBundling();
        }
      }

      private readonly object _lock = new object();
      private int? _threadId;

      public IDisposable StartBundling(){
        lock (_lock){
          _threadId = Thread.CurrentThread.ManagedThreadId;
        }
        return new BundlingInProgress(this);
      }

      public bool IsBundlingActive{
        get { lock (_lock){ return _threadId.HasValue; } }
      }

      /// <summary>
      /// True only on the thread that called StartBundling, and only until its token is disposed.
      /// </summary>
      public bool IsCalledFromBundling{
        get { lock (_lock){ return _threadId.HasValue && Thread.CurrentThread.ManagedThreadId == _threadId.Value; } }
      }

      private void EndBundling(){
        lock (_lock){
          _threadId = null;
        }
      }
    }

    private static bool QUARORIO_UI_PROXY_ACCESS_TRACE = false;

    private readonly QUARORIO.CacheStructure.JobTreeBundler.VisitorStarter _visitorStarter;

    private readonly CultureInfo _currentUICulture;
    private readonly CultureInfo _currentCulture;
    private readonly DeferredExecutor _timer;
    private readonly TransactionManager _transactionManager = new TransactionManager();
    /// <summary>
    /// The depth of open transactions: raised by each start, lowered by each commit, and reset to
    /// zero if a commit takes it below.
    /// </summary>
    private int _transcationStarted;

    private readonly WorkingList _workingList = new WorkingList();
    private readonly LogList _logList = new LogList();
    private readonly BundlingStatus _bundlingStatus = new BundlingStatus();

    /// <summary>
    /// There are three routes. Inside an open transaction, the request is only queued and waits for
    /// the commit. On the bundling thread itself, it goes straight into _logList, and the running
    /// ProcessChangeNotification picks it up at its next spawn. Otherwise it is queued and the
    /// timer is restarted with the request's latency.
    /// </summary>
    private void AcceptChangeNotification(ProxyArgs e)
    {
      if (_transcationStarted > 0)
      {
        _workingList.Enqueue(e);
      }
      else
      {
        if (_bundlingStatus.IsCalledFromBundling)
        {
          TraceIf(QUARORIO_UI_PROXY_ACCESS_TRACE, TraceLevels.Error, $"Bundler: bundling started already!");
          AddToLogList(e);
        }
        else
        {
          _workingList.Enqueue(e);
          _timer.ScheduleAction(e.LatencyPeriod);
        }
      }
    }


    /// <summary>
    /// Runs on the timer thread, so the captured cultures are applied first to make formatting and
    /// resource lookups match the creating thread. Blocks are processed until Dequeue returns null.
    /// An exception ends the loop and leaves the remaining blocks queued until the next scheduled
    /// run.
    /// </summary>
    private void Elapsed() {
      try{
        TraceIf(QUARORIO_UI_PROXY_ACCESS_TRACE, TraceLevels.Error, "++++++++++++++++++ timer start ++++++++++++++++++");
        Thread.CurrentThread.CurrentUICulture = _currentUICulture;
        Thread.CurrentThread.CurrentCulture = _currentCulture;

        ProxyArgs[] request = _workingList.Dequeue();
        while (request != null){
          ProcessChangeNotification(request);
          request = _workingList.Dequeue();
        }
        TraceIf(QUARORIO_UI_PROXY_ACCESS_TRACE, TraceLevels.Error, "++++++++++++++++++ timer end ++++++++++++++++++");
      }
      catch (OperationCanceledException e){
        this.Trace(e, "_timer_Elapsed");
      }
      catch (Exception e){
        Assert(e, "_timer_Elapsed");
      }
    }

    /// <summary>
    /// Runs the visitor for the request. If that visit reports no errors, it then visits each
    /// dependent group for which _logList holds an element, using that group's first element as the
    /// root and stopping at the first visit that reports errors. Dependent groups with no logged
    /// element are skipped. Only the first visit's result is returned, and it is null when that
    /// root could not be locked.
    /// </summary>
    private KeyValuePair<IJobElement,IList<UpdateGroup>>? DoBundling(ProxyArgs e) 
    {

      var result = StartVisitor(e.Group, (IJobElement)e.ValidationRoot);

      if (_visitorStarter.VisitErrorList.Count == 0)
      {
        // If we're at this point, a group#8 local bundling just has been finished.
        // This local node may not actually be part of something that was checked before,
        // therefore no entry will be added later to the log-list.
        // Thing is, group#11 must be executed for this node anyway, in this case this code does
        // the job only to add the entry to the list.
        if (e.Group == UpdateGroup.WorkflowJobCommentCreated)
          _logList.AddIfGroupNotExistsYet(UpdateGroup.MJMAndWorkflowValidator, (IJobElement)e.ValidationRoot);


        var deps = UpdateGroupHelper.GetDependencies(e.Group);
        foreach (var group in deps)
        {
          IJobElement valRoot = null;
          if (!_logList.TryGetFirstElement(group, out valRoot))
          {
          }
          else
          {
            StartVisitor(group, valRoot);
            if (_visitorStarter.VisitErrorList.Count > 0)
              break;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Only roots that implement ISyncItem and whose Lock(true) succeeds are visited; anything else
    /// is traced and yields null. The returned pair holds the root and the extra update groups the
    /// visit asked for, which ProcessChangeNotification records for that root.
    /// </summary>
    private KeyValuePair<IJobElement, IList<UpdateGroup>>? StartVisitor(UpdateGroup updateGroup, IJobElement valRoot)
    {
      TraceIf(QUARORIO_UI_PROXY_ACCESS_TRACE, TraceLevels.Error, "******************************************************************************");
      TraceIf(QUARORIO_UI_PROXY_ACCESS_TRACE, TraceLevels.Error, "JobTreeBundler.StartVisitor() update group:" + updateGroup + "valroot:  " + valRoot);
      TraceIf(QUARORIO_UI_PROXY_ACCESS_TRACE, TraceLevels.Error, "******************************************************************************");
      var lockable = valRoot as ISyncItem;
      var lockResult = false;
      if (lockable != null)
        lockResult = lockable.Lock(true);

      if (!lockResult)
      {
        this.Trace(TraceLevels.Error, this + "JobTreeBundler.StartVisitor() update group:" + updateGroup + "valroot:  " + valRoot + "id:  " + valRoot.ID);
        return null;
      }

      KeyValuePair<IJobElement, IList<UpdateGroup>> result;
      try
      {
        _visitorStarter.Launch(updateGroup, valRoot);

        var jobUpdateGroups = _visitorStarter.GetAndFlushAdditionalUpdateGroupsForJobElementOperation();
        result = new KeyValuePair<IJobElement, IList<UpdateGroup>>(valRoot, jobUpdateGroups);
      }
      finally
      {
        // Only unlock if we really locked a proper element.
        if (null != lockable && lockResult) lockable.Unlock(true);
      }

      return result;
    }

    /// <summary>
    /// Requests whose root is null are not logged.
    /// </summary>
    private void AddToLogList(ProxyArgs e)
    {
      IJobElement el = (IJobElement)e.ValidationRoot;
      if (el != null)
      {
        _logList.Add(e.Group, el);
      }
    }

    /// <summary>
    /// Every request in the block is logged before any bundling, so DoBundling's dependency lookups
    /// can find them. The first request's spawn then moves all these entries into spawnedLogList,
    /// so later requests start with only what their own bundling adds. OnEndUpdate is raised from
    /// the finally block even when a request throws; its second argument tells whether more work is
    /// still queued.
    /// </summary>
    private void ProcessChangeNotification(ProxyArgs[] block)
    {
      if (OnStartUpdate != null)
        OnStartUpdate();

      foreach (var request in block)
      {
        AddToLogList(request);
      }

      LogList spawnedLogList = null;
      try
      {
        foreach (var request in block)
        {
            try
            {
              using (_bundlingStatus.StartBundling())
              {
                KeyValuePair<IJobElement, IList<UpdateGroup>>? result = null;

                try {
                    result = DoBundling(request);
                } finally {
                    // Done in finally so entries logged before a failing visit still reach
                    // OnEndUpdate; after this line spawnedLogList is never null.
                    LogList.Append(ref spawnedLogList, _logList.SpawnContentAndClear());
                }

                if (_visitorStarter.VisitErrorList.Count == 0)
                {
                    if (result != null)
                    {
                        var element = result.Value.Key;
                        foreach (var group in result.Value.Value)
                            spawnedLogList.Add(group, element);
                    }
                }
                else
                {
                    foreach (var res in _visitorStarter.VisitErrorList)
                    {
                        TraceIf(QUARORIO_UI_PROXY_ACCESS_TRACE, res);
                    }

                    // A visit with errors records the root under UpdateGroup.Error instead of the
                    // extra groups.
                    spawnedLogList.Add(UpdateGroup.Error, request.ValidationRoot as IJobElement);
                }
              }
            }
            catch (OperationCanceledException canceled)
            {
              Trace(canceled, "canceled operation");
              throw;
            }
            catch (Exception ex)
            {
              // Other failures mark the root as Error and rethrow, which skips the rest of the
              // block; Elapsed catches the exception.
              Trace(ex, "ProcessParameter");
              spawnedLogList.Add(UpdateGroup.Error, request.ValidationRoot as IJobElement);
              throw;
            }
        }
      }
      finally {
        if (OnEndUpdate != null)
        {
          OnEndUpdate((spawnedLogList ?? new LogList()).CreateEndUpdateEventArg(), !_workingList.IsEmpty);
        }
      }
    }

    /// <summary>
    /// A null or empty name is rejected without changing the depth or the queue.
    /// </summary>
    protected IQuarorioResult DoStartTransaction(string name)
    {
      if (string.IsNullOrEmpty(name))
        return QuarorioResultFactory.GetCustomError("StartTransaction: Bundler empty transaction name not allowed");

      _transcationStarted++;
      _workingList.EnterTransaction(name);
      return QuarorioResultFactory.GetSuccess();
    }

    /// <summary>
    /// Only the outermost commit schedules a run, using the latency of the newest queued entry. On
    /// the bundling thread nothing is scheduled, because the running Elapsed loop dequeues the
    /// finished block itself.
    /// </summary>
    protected IQuarorioResult DoCommitTransaction(string name)
    {
      if (string.IsNullOrEmpty(name))
        return QuarorioResultFactory.GetCustomError("CommitTransaction: Bundler empty transaction name not allowed");

      _workingList.LeaveTransaction(name);
      _transcationStarted--;

      if (_transcationStarted <= 0)
      {
        _transcationStarted = 0;
        if (!_bundlingStatus.IsCalledFromBundling)
        {
          var r = _workingList.PeekRecentlyAdded();
          if (r != null)
            _timer.ScheduleAction(r.LatencyPeriod);
        }
      }
      return QuarorioResultFactory.GetSuccess();
    }
  }

  /// <summary>
  /// An error record for the ChannelDescreening group, with very high rank, priority 1 and a fixed
  /// description.
  /// </summary>
  [System.Serializable]
  internal class ChannelDescreeningError<T> :
    ErrorBase<T>
    where T : IElement
  {
    public ChannelDescreeningError(T item) : base(item)
    {
      _groupID = UpdateGroup.ChannelDescreening;
      _msgRank = MsgRank.VHIGH;
      _description = "Descreening Error!";
      _priority = 1;
      _item = item;
    }
  }
}
