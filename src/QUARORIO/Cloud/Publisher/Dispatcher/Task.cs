using BasicTools;
using BasicTools.Logging;

namespace QUARORIO.Cloud.Publisher.Dispatcher
{
    /// <summary>
    /// A unit of work run by the <see cref="TasksDispatcher"/>. Process runs ProcessInternal and keeps
    /// its result; a task whose result is final (OK, ProcessingError, TaskError) leaves the dispatcher,
    /// any other result keeps it queued for the next pass.
    /// </summary>
    [Log("Dispatcher")]
    public class Task : TraceBase<Task>
    {
        public TaskResult Result { get; set; } = TaskResult.Init;

        public virtual void Process()
        {
            Result = TaskResult.NotRun;
            Result = ProcessInternal();
        }

        protected virtual TaskResult ProcessInternal()
        {
            return TaskResult.OK;
        }

        /// <summary>
        /// True when the last result ends the task.
        /// </summary>
        public bool IsFinished
        {
            get { return Result == TaskResult.OK || Result == TaskResult.ProcessingError || Result == TaskResult.TaskError; }
        }

        /// <summary>
        /// Tasks of the same type are equal unless a derived task compares its own data; the
        /// dispatcher's Contains uses this to find duplicates.
        /// </summary>
        public override bool Equals(object other)
        {
            return other != null && other.GetType() == GetType();
        }

        public override int GetHashCode()
        {
            return GetType().GetHashCode();
        }

        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
