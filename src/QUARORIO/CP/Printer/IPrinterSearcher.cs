namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// Delegate for getting a list of printers.
    /// </summary>
    /// <returns>A list of printers or null in case of error</returns>
    public delegate ICommsItem[] GetPrintersDelegate();

    /// <summary>
    /// Delegate for getting a list of printers by printer type.
    /// </summary>
    /// <param name="iPrinterTypeID">The printer type</param>
    /// <returns>A list of printers or null in case of error</returns>
    public delegate ICommsItem[] GetPrintersFromTypeDelegate(System.Guid iPrinterTypeID);

    /// <summary>
    /// Printer search interface.
    /// </summary>
    public interface IPrinterSearcher
    {
        /// <summary>
        /// Gets the printer(s).
        /// </summary>
        /// <returns>Array of ICommsItem</returns>
        ICommsItem[] GetPrinters();
    }
}
