namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// handles changes of the printer search list
    /// </summary>
    public delegate void PrinterSearchListChangedEventHandler(object sender, PrinterSearchEventArgs e);
}
