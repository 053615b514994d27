namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table SpotColorDetails; the observer factory finds it by its class name.
    /// </summary>
    internal class SpotColorDetails : TableEntityBase
    {
        public SpotColorDetails() : base(TableName.SpotColorDetails)
        {
        }
    }
}
