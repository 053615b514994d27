namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table Standard; the observer factory finds it by its class name.
    /// </summary>
    internal class Standard : TableEntityBase
    {
        public Standard() : base(TableName.Standard)
        {
        }
    }
}
