namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table StandardDetails; the observer factory finds it by its class name.
    /// </summary>
    internal class StandardDetails : TableEntityBase
    {
        public StandardDetails() : base(TableName.StandardDetails)
        {
        }
    }
}
