namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table Strip; the observer factory finds it by its class name.
    /// </summary>
    internal class Strip : TableEntityBase
    {
        public Strip() : base(TableName.Strip)
        {
        }
    }
}
