using System.Collections.Generic;
using QUARORIO.Cloud.Publisher.Dispatcher;

namespace CPTools.Pools.Interfaces
{
    /// <summary>
    /// Queue of background tasks worked off one after the other.
    /// </summary>
    public interface ITasksDispatcher
    {
        /// <summary>Queues a task that leaves the queue once its result is final.</summary>
        void AddTask(Task task);
        void AddTasks(IEnumerable<Task> tasks);
        /// <summary>True when an equal task (Task.Equals) is queued.</summary>
        bool Contains(Task task);
        /// <summary>Registers a (timer) task once; it stays until unregistered or finished.</summary>
        void RegisterTask(Task task);
        void UnregisterTask(Task task);
        void Enable();
        void Stop();
        bool Enabled { get; }
    }
}
