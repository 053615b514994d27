namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table PrintStatus; the observer factory finds it by its class name.
    /// </summary>
    internal class PrintStatus : TableEntityBase
    {
        public PrintStatus() : base(TableName.PrintStatus)
        {
        }
    }
}
