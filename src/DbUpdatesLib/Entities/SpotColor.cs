namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table SpotColor; the observer factory finds it by its class name.
    /// </summary>
    internal class SpotColor : TableEntityBase
    {
        public SpotColor() : base(TableName.SpotColor)
        {
        }
    }
}
