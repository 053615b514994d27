/*
 * Holds ITask objects and exposes Matches and NotifyTasks, which both take ISchedulerEventArgs,
 * plus registration of entity/UI clients.
 */
using System;

namespace QUARORIO.CPTypes.Scheduler
{
    public interface ISchedulerRule
    {
        void AddTask(ITask task);

        void RemoveTask(ITask task);

        bool Matches(ISchedulerEventArgs ea);

        void NotifyTasks(ISchedulerEventArgs ea);

        void AddClient(Object entity, Object ui);

        void RemoveClient(Object entity, Object ui);
    }
}
