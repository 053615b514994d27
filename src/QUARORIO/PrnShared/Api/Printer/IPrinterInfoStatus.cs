namespace QUARORIO.PrnShared.Api.Printer
{
  /// <summary>
  /// Model, serial number and firmware version reported by the printer.
  /// </summary>
  interface IPrinterInfoStatus
  {
    /// <summary>
    /// Printer Model number
    /// </summary>
    string PrinterModel { get; }

    /// <summary>
    /// Printer serial number
    /// </summary>
    string SerialNo { get; }

    /// <summary>
    /// Printer software version
    /// </summary>
    string Version { get; }
  }
}
