/*
 * Holds one changed row as a table observer reports it: the kind of change, the transaction number
 * it came from, and the row's observed column values keyed by column. Values are added one at a
 * time after construction and read back by column.
 */
using System.Collections.Generic;
using BasicTools.Logging;

namespace DbUpdatesLib
{
    [Log("ManagedDbUpdates")]
    public class ChangeResultEntry : IChangeResultEntry
    {
        private readonly RowChageType _changeType;
        private readonly Dictionary<ColumnName, ColumnResultDataTypeStruct> _resultEntryValues;
        private readonly long _txBsn;

        public RowChageType ResultChangeType
        {
            get { return _changeType; }
        }

        public ColumnResultDataTypeStruct GetResultEntryValue(ColumnName columnName)
        {
            // Throws KeyNotFoundException when the column was never added.
            return _resultEntryValues[columnName];
        }

        public long GetTxBsn
        {
            get { return _txBsn; }
        }

        public ChangeResultEntry(RowChageType changeType, long txBsn)
        {
            _changeType = changeType;
            _txBsn = txBsn;
            _resultEntryValues = new Dictionary<ColumnName, ColumnResultDataTypeStruct>();
        }

        public void AddResultEntry(ColumnName columnName, ColumnResultDataTypeStruct valueTypeStruct)
        {
            // Adding the same column twice throws ArgumentException.
            _resultEntryValues.Add(columnName, valueTypeStruct);
        }
    }
}
