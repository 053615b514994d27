using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BasicTools;
using BasicTools.Logging;

namespace QUARORIO.Cz.Publisher.Dispatcher
{
    /// <summary>
    /// Works off its tasks on a thread of its own: on every tick of <see cref="Timer"/> each queued
    /// task is run once, in the order it was registered, with <see cref="WaitingTime"/> ms between
    /// two tasks. A finished task leaves the queue; a failed one stays and waits its
    /// ErrorWaitingTime; a timer task stays. A task equal to a queued one is not queued twice, and
    /// a collector task is merged into a waiting one of its kind where it can be.
    /// </summary>
    [Log("GalvaFen")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class TasksDispatcher : TraceBase<TasksDispatcher>
    {
        private readonly object _lock = new object();
        private readonly List<Task> _tasks = new List<Task>();
        private readonly AutoResetEvent _wake = new AutoResetEvent(false);
        private Thread _worker;
        private volatile bool _enabled;
        private Task _current;

        public TasksDispatcher()
        {
            Timer = new System.Timers.Timer(1000) { AutoReset = true };
            Timer.Elapsed += (s, e) => _wake.Set();
        }

        public System.Timers.Timer Timer { get; private set; }

        public int WaitingTime { get; set; }

        public void Enable()
        {
            lock (_lock)
            {
                _enabled = true;
                if (_worker == null || !_worker.IsAlive)
                {
                    _worker = new Thread(Run) { IsBackground = true, Name = "CzTasksDispatcher" };
                    _worker.Start();
                }
            }
            Timer.Start();
            _wake.Set();
        }

        public void Stop()
        {
            _enabled = false;
            Timer.Stop();
            _wake.Set();
        }

        /// <summary>
        /// Drops every queued task.
        /// </summary>
        public void Reset()
        {
            lock (_lock)
                _tasks.Clear();
        }

        public void RegisterTask(Task task)
        {
            if (task == null)
                return;
            lock (_lock)
            {
                if (_tasks.Any(t => ReferenceEquals(t, task) || t.Equals(task)))
                    return;
                CollectorTask collector = task as CollectorTask;
                if (collector != null && _tasks.OfType<CollectorTask>().Any(t => !ReferenceEquals(t, _current) && t.Merge(collector)))
                    return;
                _tasks.Add(task);
            }
            if (_enabled)
                _wake.Set();
        }

        private void Run()
        {
            while (true)
            {
                _wake.WaitOne();
                if (!_enabled)
                    return;

                Task[] pass;
                lock (_lock)
                    pass = _tasks.ToArray();

                foreach (Task task in pass)
                {
                    if (!_enabled)
                        return;
                    lock (_lock)
                    {
                        // Reset or a task before it may have removed it
                        if (!_tasks.Contains(task))
                            continue;
                        if (task.IsWaiting)
                            continue;
                        _current = task;
                    }
                    try
                    {
                        task.Process();
                    }
                    catch (Exception ex)
                    {
                        Trace(ex, "Task " + task + " failed");
                        task.Result = TaskResult.Failed;
                    }
                    lock (_lock)
                    {
                        _current = null;
                        if (task.IsFinished)
                            _tasks.Remove(task);
                    }
                    if (WaitingTime > 0)
                        Thread.Sleep(WaitingTime);
                }
            }
        }
    }
}
