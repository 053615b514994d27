namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table FileMovedTo; the observer factory finds it by its class name.
    /// </summary>
    internal class FileMovedTo : TableEntityBase
    {
        public FileMovedTo() : base(TableName.FileMovedTo)
        {
        }
    }
}
