namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table InfoDetails; the observer factory finds it by its class name.
    /// </summary>
    internal class InfoDetails : TableEntityBase
    {
        public InfoDetails() : base(TableName.InfoDetails)
        {
        }
    }
}
