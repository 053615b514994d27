namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table RemoteSite; the observer factory finds it by its class name.
    /// </summary>
    internal class RemoteSite : TableEntityBase
    {
        public RemoteSite() : base(TableName.RemoteSite)
        {
        }
    }
}
