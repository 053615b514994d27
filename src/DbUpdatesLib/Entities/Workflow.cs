namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table Workflow; the observer factory finds it by its class name.
    /// </summary>
    internal class Workflow : TableEntityBase
    {
        public Workflow() : base(TableName.Workflow)
        {
        }
    }
}
