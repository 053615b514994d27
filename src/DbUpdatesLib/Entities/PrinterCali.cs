namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table PrinterCali; the observer factory finds it by its class name.
    /// </summary>
    internal class PrinterCali : TableEntityBase
    {
        public PrinterCali() : base(TableName.PrinterCali)
        {
        }
    }
}
