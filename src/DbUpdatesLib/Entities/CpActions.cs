namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table CpActions; the observer factory finds it by its class name.
    /// </summary>
    internal class CpActions : TableEntityBase
    {
        public CpActions() : base(TableName.CpActions)
        {
        }
    }
}
