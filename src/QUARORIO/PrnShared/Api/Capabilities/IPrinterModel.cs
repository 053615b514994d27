using System.Collections.Generic;
using QUARORIO.CPTypes.Printer;

namespace QUARORIO.PrnShared.Api.Capabilities
{
  /// <summary>
  /// The interface IPrinterModel describes the common functionality which is
  /// necessary for a Printer instance to be able to print. The clients are 
  /// recommended to supply their own implementation of IPrinterModelPersistentState
  /// to restore an instance of IPrinterModel. (Cached in settings for example)
  /// </summary>
  public interface IPrinterModel
  {
    /// <summary>
    /// Connection types supported by this model.
    /// </summary>
    ICapConnection[] SupportedConnections { get; }

    /// <summary>
    /// Return a list of options which extend some basic capabilities of this model;
    /// For example an inkset, additional white ink, rotary device
    /// </summary>
    ICapOption[] SupportedOptions { get; }

    /// <summary>
    /// Get printing capabilities of such a printer. Null if not capable.
    /// </summary>
    ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed);

    /// <summary>
    /// Get maintenance capabilities of such a printer. Null if not capable.
    /// </summary>
    ICapMaintenance GetMaintenanceCapabilities(ICapConnection c, IEnumerable<ICapOption> installed);

    /// <summary>
    /// Get measurement capabilities of such a printer. Null if not capable.
    /// </summary>
    ICapMeasurement GetMeasurementCapabilities(ICapConnection c, IEnumerable<ICapOption> installed);

    /// <summary>
    /// Status capabilities for the connection and installed options.
    /// </summary>
    ICapStatusRequest GetStatusRequestCapabilities(ICapConnection c, IEnumerable<ICapOption> installed);

    /// <summary>
    /// Rebuilds the model from stored state and returns the state it keeps.
    /// </summary>
    IPrinterModelPersistentState MeetPersistentState(IPrinterModelPersistentState state);

    IPrinterModelPersistentState PersistentState { get; }  
  
  }
}
