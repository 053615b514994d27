/*
 * A job's list properties plus events for when it changes and completes.
 */
using System;
using QUARORIO.Caching.JobListView;

namespace QUARORIO.CPTypes.JobList
{
    public interface IActiveJob : IListProperties
    {
        event EventHandler<ChangedEventArgs>? Changed;
        event EventHandler<ChangedEventArgs>? Completed;
    }
}
