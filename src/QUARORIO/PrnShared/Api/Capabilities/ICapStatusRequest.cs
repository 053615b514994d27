using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnShared.Api.Capabilities
{
  /// <summary>
  /// Status capabilities; InkStatus, PrinterStatus, PrinterInfo and PaperType are specific entries
  /// besides the general list.
  /// </summary>
  public interface ICapStatusRequest
  {
    /// <summary>
    /// true if the given IcpStatus instance can be executed
    /// </summary>
    bool IsExecutable(IcpStatusRequest cpStatusRequest);

    /// <summary>
    /// The list of available commands for the status
    /// </summary>
    ICapAvailableStatusRequest[] AvailableStatusRequest { get; }

    /// <summary>
    /// Ink status request
    /// </summary>
    ICapAvailableStatusRequest InkStatus { get; }

    /// <summary>
    /// Printer status request
    /// </summary>
    ICapAvailableStatusRequest PrinterStatus { get; }

    /// <summary>
    /// Printer information such as model, version or serial No.
    /// </summary>
    ICapAvailableStatusRequest PrinterInfo { get; }

    /// <summary>
    /// Get information about paper inserted.
    /// </summary>
    ICapAvailableStatusRequest PaperType { get; }
  }
}
