/*
 * Event data that names a table and carries the changed row entries for it. The list starts empty
 * and grows through AddResultEntryRange.
 */
using System;
using System.Collections.Generic;

namespace DbUpdatesLib
{
    public class EngineResultsChangedEventArgs : EventArgs
    {
        private List<IChangeResultEntry> _resultEntries;
        private TableName _tableName;

        /// <summary>
        /// Returns the internal list itself, so a caller that adds to it or clears it changes this
        /// event's entries.
        /// </summary>
        public List<IChangeResultEntry> ChangedResultEntries
        {
            get { return _resultEntries; }
        }

        public TableName TableName
        {
            get { return _tableName; }
            set { _tableName = value; }
        }

        public EngineResultsChangedEventArgs(TableName tableName)
        {
            _resultEntries = new List<IChangeResultEntry>();
            _tableName = tableName;
        }
        public void AddResultEntryRange(IEnumerable<IChangeResultEntry> entryRange)
        {
            _resultEntries.AddRange(entryRange);
        }
    }
}
