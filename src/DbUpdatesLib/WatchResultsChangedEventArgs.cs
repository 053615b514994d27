using System;
using System.Collections.Generic;

namespace DbUpdatesLib
{
    /// <summary>
    /// Changes one table observer collected in one cycle.
    /// </summary>
    public class WatchResultsChangedEventArgs : EventArgs
    {
        public WatchResultsChangedEventArgs(List<IChangeResultEntry> changedResultEntries)
        {
            ChangedResultEntries = changedResultEntries;
        }

        public List<IChangeResultEntry> ChangedResultEntries { get; }
    }
}
