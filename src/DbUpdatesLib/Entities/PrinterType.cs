namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table PrinterType; the observer factory finds it by its class name.
    /// </summary>
    internal class PrinterType : TableEntityBase
    {
        public PrinterType() : base(TableName.PrinterType)
        {
        }
    }
}
