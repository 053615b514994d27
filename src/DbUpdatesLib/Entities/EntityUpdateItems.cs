namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table EntityUpdateItems; the observer factory finds it by its class name.
    /// </summary>
    internal class EntityUpdateItems : TableEntityBase
    {
        public EntityUpdateItems() : base(TableName.EntityUpdateItems)
        {
        }
    }
}
