namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table File; the observer factory finds it by its class name.
    /// </summary>
    internal class File : TableEntityBase
    {
        public File() : base(TableName.File)
        {
        }
    }
}
