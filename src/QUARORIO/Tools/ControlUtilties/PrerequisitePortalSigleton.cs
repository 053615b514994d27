using System;
using System.Collections.Generic;
using System.Threading;
using BasicTools.Logging;

namespace QUARORIO.Tools.ControlUtilties
{
  /// <summary>
  /// The one PrerequisitePortal of the process. The portal creates each prerequisite once: a
  /// background thread works off the enqueued tasks, highest priority first; a caller that waits
  /// for a prerequisite gets it at once if it is there, else it is created on the caller's thread
  /// (or the caller waits while the background thread creates it).
  /// </summary>
  internal static class PrerequisitePortalSigleton
  {
    private static readonly object s_lock = new object();
    private static PrerequisitePortal s_instance;

    public static IPrerequisitePortal Instance
    {
      get
      {
        lock (s_lock)
        {
          if (s_instance == null)
            s_instance = new PrerequisitePortal();
          return s_instance;
        }
      }
    }

    /// <summary>
    /// stops the background thread: Regular aborts it if it doesn't end soon, AvoidAbort lets
    /// it end after its current task, WaitTillCompletion works off the queue first
    /// </summary>
    public static void StopPrerequisiteThread(ShutdownBehaviour behaviour)
    {
      PrerequisitePortal portal;
      lock (s_lock)
      {
        portal = s_instance;
      }
      if (portal != null)
        portal.Stop(behaviour);
    }

    /// <summary>
    /// forgets all prerequisites; the next use starts a new portal
    /// </summary>
    public static void DeletePrerequisitePortal_ForTest()
    {
      PrerequisitePortal portal;
      lock (s_lock)
      {
        portal = s_instance;
        s_instance = null;
      }
      if (portal != null)
        portal.Stop(ShutdownBehaviour.Regular);
    }

    private class Entry
    {
      public readonly object Lock = new object();
      public bool Created;
      public object Prerequisite;
    }

    private class PrerequisitePortal : IPrerequisitePortal
    {
      private const int AbortTimeout = 2000;
      private readonly object _lock = new object();
      private readonly Dictionary<string, Entry> _entries = new Dictionary<string, Entry>();
      private readonly List<KeyValuePair<int, PrerequisitePortalTask>> _queue = new List<KeyValuePair<int, PrerequisitePortalTask>>();
      private readonly Thread _thread;
      private bool _stopRequested;
      private bool _finishQueue;

      public PrerequisitePortal()
      {
        _thread = new Thread(Work);
        _thread.Name = "PrerequisitePortal";
        _thread.IsBackground = true;
        _thread.Start();
      }

      public void CreatePrerequisiteAsyncEnqueue(PrerequisitePortalTask task, int priority)
      {
        lock (_lock)
        {
          if (_stopRequested)
            return;
          Entry entry = GetEntry(task);
          if (entry.Created)
            return;
          foreach (KeyValuePair<int, PrerequisitePortalTask> queued in _queue)
          {
            if (queued.Value.Key == task.Key)
              return;
          }
          int index = _queue.FindIndex(item => item.Key < priority);
          _queue.Insert(index < 0 ? _queue.Count : index, new KeyValuePair<int, PrerequisitePortalTask>(priority, task));
          Monitor.Pulse(_lock);
        }
      }

      public object CreatePrerequisiteWaitForResult(PrerequisitePortalTask task)
      {
        Entry entry;
        lock (_lock)
        {
          entry = GetEntry(task);
          _queue.RemoveAll(item => item.Value.Key == task.Key);
        }
        return Create(entry, task);
      }

      public void Stop(ShutdownBehaviour behaviour)
      {
        lock (_lock)
        {
          _stopRequested = true;
          _finishQueue = behaviour == ShutdownBehaviour.WaitTillCompletion;
          if (!_finishQueue)
            _queue.Clear();
          Monitor.PulseAll(_lock);
        }
        if (Thread.CurrentThread == _thread)
          return;
        switch (behaviour)
        {
          case ShutdownBehaviour.WaitTillCompletion:
            _thread.Join();
            break;
          case ShutdownBehaviour.AvoidAbort:
            break;
          default:
            if (!_thread.Join(AbortTimeout))
              _thread.Abort();
            break;
        }
      }

      private Entry GetEntry(PrerequisitePortalTask task)
      {
        Entry entry;
        if (!_entries.TryGetValue(task.Key, out entry))
        {
          entry = new Entry();
          _entries.Add(task.Key, entry);
        }
        return entry;
      }

      private static object Create(Entry entry, PrerequisitePortalTask task)
      {
        lock (entry.Lock)
        {
          if (!entry.Created)
          {
            entry.Prerequisite = task.Create();
            entry.Created = true;
          }
          return entry.Prerequisite;
        }
      }

      private void Work()
      {
        while (true)
        {
          PrerequisitePortalTask task;
          Entry entry;
          lock (_lock)
          {
            while (_queue.Count == 0 && !_stopRequested)
              Monitor.Wait(_lock);
            if (_queue.Count == 0 || (_stopRequested && !_finishQueue))
              return;
            task = _queue[0].Value;
            _queue.RemoveAt(0);
            entry = GetEntry(task);
          }
          try
          {
            Create(entry, task);
          }
          catch (ThreadAbortException)
          {
            throw;
          }
          catch (Exception ex)
          {
            // a prerequisite that fails here is created again by the caller that needs it
            Logging.LogException(ex);
          }
        }
      }
    }
  }
}
