namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table PrinterTypePaper; the observer factory finds it by its class name.
    /// </summary>
    internal class PrinterTypePaper : TableEntityBase
    {
        public PrinterTypePaper() : base(TableName.PrinterTypePaper)
        {
        }
    }
}
