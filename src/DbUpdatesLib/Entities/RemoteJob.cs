namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table RemoteJob; the observer factory finds it by its class name.
    /// </summary>
    internal class RemoteJob : TableEntityBase
    {
        public RemoteJob() : base(TableName.RemoteJob)
        {
        }
    }
}
