/*
 * Scheduler event data: a FullRefresh flag and an array of UpdateItem entries.
 */
using QUARORIO.CPTypes.System;

namespace QUARORIO.CPTypes.Scheduler
{
    public interface ISchedulerEventArgs
    {
        bool FullRefresh { get; set; }

        UpdateItem[] UpdateItems { get; set; }
    }
}
