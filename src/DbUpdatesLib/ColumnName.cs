namespace DbUpdatesLib
{
    /// <summary>
    /// Columns that observers can collect. ID comes first: a column left at its default is ID.
    /// </summary>
    public enum ColumnName
    {
        ID,
        State,
        Printer,
        Job,
        JobID,
        PaperType,
        Info,
        DetailsKey,
        Padding,
    }
}
