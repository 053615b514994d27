/*
 * A list header that exposes status, message and progress as read-only values, together with the
 * typed items it heads.
 */
using System.Collections.Generic;
using QUARORIO.Caching.JobListView;

namespace QUARORIO.Caching.JobListView
{
    public interface IListHeader<T>: IListProperties
    {
        int HeaderStatus { get; }
        string HeaderMessage { get; }
        int HeaderProgress { get; }
        List<T> Items { get; }
    }
}
