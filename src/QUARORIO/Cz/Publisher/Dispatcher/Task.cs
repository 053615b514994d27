using System;

namespace QUARORIO.Cz.Publisher.Dispatcher
{
    /// <summary>
    /// A unit of work of the <see cref="TasksDispatcher"/>. Process runs ProcessInternal and keeps
    /// its result; after a failure the task is not run again before ErrorWaitingTime (ms) has passed.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Task
    {
        private DateTime _lastFailure = DateTime.MinValue;

        public TaskResult Result { get; set; }

        public int ErrorWaitingTime { get; set; }

        /// <summary>
        /// True while a failed task is still waiting for its next run.
        /// </summary>
        public bool IsWaiting
        {
            get { return Result == TaskResult.Failed && (DateTime.Now - _lastFailure).TotalMilliseconds < ErrorWaitingTime; }
        }

        public virtual void Process()
        {
            Result = ProcessInternal();
            if (Result == TaskResult.Failed)
                _lastFailure = DateTime.Now;
        }

        protected virtual TaskResult ProcessInternal()
        {
            return TaskResult.Succedeed;
        }

        /// <summary>
        /// Whether the task leaves the dispatcher after its last run.
        /// </summary>
        public virtual bool IsFinished
        {
            get { return Result == TaskResult.Succedeed; }
        }

        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
