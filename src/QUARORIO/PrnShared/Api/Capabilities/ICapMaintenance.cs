using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnShared.Api.Capabilities
{
  /// <summary>
  /// Maintenance capabilities: the available commands and a check of whether a given maintenance
  /// action can run.
  /// </summary>
  public interface ICapMaintenance
  {
    /// <summary>
    /// true if the given IcpMaintenance instance can be executed
    /// </summary>
    bool IsExecutable(IcpMaintenance cpMaintenanceJob);

    /// <summary>
    /// The list of available commands for the maintenance
    /// </summary>
    ICapAvailableMaintenance[] AvailableMaintenance { get; }
  }
}
