namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table Printer; the observer factory finds it by its class name.
    /// </summary>
    internal class Printer : TableEntityBase
    {
        public Printer() : base(TableName.Printer)
        {
        }
    }
}
