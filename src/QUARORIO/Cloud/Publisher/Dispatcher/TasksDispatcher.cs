using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BasicTools;
using BasicTools.Logging;
using CPTools.Pools.Interfaces;

namespace QUARORIO.Cloud.Publisher.Dispatcher
{
    /// <summary>
    /// Works off its tasks on a thread of its own: every second (and when a task is added) each
    /// queued task is processed once, in the order it was added. A task with a final result leaves the queue,
    /// a timer task stays until it is unregistered. An exception ends the task with TaskError.
    /// </summary>
    [Log("Dispatcher")]
    public class TasksDispatcher : TraceBase<TasksDispatcher>, ITasksDispatcher
    {
        private readonly object _lock = new object();
        private readonly List<Task> _tasks = new List<Task>();
        private readonly AutoResetEvent _wake = new AutoResetEvent(false);
        private readonly bool _isBackground;
        private Thread _worker;
        private volatile bool _enabled;

        /// <param name="isBackground">true: the worker thread does not keep the program alive at exit</param>
        public TasksDispatcher(bool isBackground)
        {
            _isBackground = isBackground;
            _timer = new System.Timers.Timer(1000) { AutoReset = true };
            _timer.Elapsed += (s, e) => _wake.Set();
        }

        private readonly System.Timers.Timer _timer;

        public bool Enabled
        {
            get { return _enabled; }
        }

        public void Enable()
        {
            lock (_lock)
            {
                if (_enabled)
                    return;
                _enabled = true;
                if (_worker == null || !_worker.IsAlive)
                {
                    _worker = new Thread(Run) { IsBackground = _isBackground, Name = "TasksDispatcher" };
                    _worker.Start();
                }
            }
            _timer.Start();
            _wake.Set();
        }

        public void Stop()
        {
            _enabled = false;
            _timer.Stop();
            // wakes the worker so it ends; a task running now is finished first
            _wake.Set();
        }

        public void AddTask(Task task)
        {
            if (task == null)
                return;
            lock (_lock)
                _tasks.Add(task);
            if (_enabled)
                _wake.Set();
        }

        public void AddTasks(IEnumerable<Task> tasks)
        {
            if (tasks == null)
                return;
            lock (_lock)
                _tasks.AddRange(tasks.Where(t => t != null));
            if (_enabled)
                _wake.Set();
        }

        public bool Contains(Task task)
        {
            lock (_lock)
                return _tasks.Any(t => t.Equals(task));
        }

        public void RegisterTask(Task task)
        {
            if (task == null)
                return;
            lock (_lock)
            {
                if (_tasks.Any(t => ReferenceEquals(t, task)))
                    return;
                _tasks.Add(task);
            }
            if (_enabled)
                _wake.Set();
        }

        public void UnregisterTask(Task task)
        {
            lock (_lock)
                _tasks.RemoveAll(t => ReferenceEquals(t, task));
        }

        private bool IsQueued(Task task)
        {
            lock (_lock)
                return _tasks.Any(t => ReferenceEquals(t, task));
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
                    // a task may have been unregistered by one processed before it
                    if (!IsQueued(task))
                        continue;
                    try
                    {
                        task.Process();
                    }
                    catch (Exception ex)
                    {
                        Trace(ex, "Task " + task + " failed");
                        task.Result = TaskResult.TaskError;
                    }
                    if (task.IsFinished && !(task is TimerTask))
                        UnregisterTask(task);
                }
            }
        }
    }
}
