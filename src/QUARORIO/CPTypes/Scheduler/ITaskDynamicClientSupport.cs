/*
 * Lets a task take and drop entity/UI client pairs, with the same signatures as ISchedulerRule.
 */
using System;

namespace QUARORIO.CPTypes.Scheduler
{
    public interface ITaskDynamicClientSupport
    {
        void AddClient(Object entity, Object ui);

        void RemoveClient(Object entity, Object ui);
    }
}
