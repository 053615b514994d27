namespace DbUpdatesLib
{
    /// <summary>
    /// One changed row as subscribers see it: the kind of change, the transaction sequence number
    /// it was ordered by, and the collected column values.
    /// </summary>
    public interface IChangeResultEntry
    {
        RowChageType ResultChangeType { get; }
        ColumnResultDataTypeStruct GetResultEntryValue(ColumnName columnName);
        long GetTxBsn { get; }
    }
}
