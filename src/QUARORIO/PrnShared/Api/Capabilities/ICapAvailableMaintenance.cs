using System;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnShared.Api.Capabilities
{
  /// <summary>
  /// One maintenance command offered by a printer, with the action type it creates.
  /// </summary>
  public interface ICapAvailableMaintenance
  {
    /// <summary>
    /// The type of action to be created by this maintenance
    /// </summary>
    Type CpActionType { get; }

    /// <summary>
    /// Meet the action which can be executed on the printer
    /// </summary>
    IcpMaintenance CreateCpAction();
  }
}
