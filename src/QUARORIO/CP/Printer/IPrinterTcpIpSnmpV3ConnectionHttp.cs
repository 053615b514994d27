namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// Printer connection via ethernet.
    /// </summary>
    public interface IPrinterTcpIpSnmpV3ConnectionHttp
    {
        /// <summary>
        /// Http username for the printer admin.
        /// </summary>
        /// <value>The  Http username for the printer administrator.</value>
        string HttpUsername { get; set; }

        /// <summary>
        /// HTTP admin password for the printer.
        /// </summary>
        /// <value>The HTTP admin password.</value>
        string HttpPassword { get; set; }
    }
}
