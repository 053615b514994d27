namespace DbUpdatesLib
{
    /// <summary>
    /// Kind of a row change.
    /// </summary>
    public enum RowChageType
    {
        Insert,
        Update,
        Delete,
    }
}
