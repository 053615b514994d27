namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table PrinterCaliContainer; the observer factory finds it by its class name.
    /// </summary>
    internal class PrinterCaliContainer : TableEntityBase
    {
        public PrinterCaliContainer() : base(TableName.PrinterCaliContainer)
        {
        }
    }
}
