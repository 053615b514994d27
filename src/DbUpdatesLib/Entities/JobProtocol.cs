namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table JobProtocol; the observer factory finds it by its class name.
    /// </summary>
    internal class JobProtocol : TableEntityBase
    {
        public JobProtocol() : base(TableName.JobProtocol)
        {
        }
    }
}
