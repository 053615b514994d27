using System;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnShared.Api.Capabilities
{
  /// <summary>
  /// One status request offered by a printer, with the action type it creates.
  /// </summary>
  public interface ICapAvailableStatusRequest
  {
    /// <summary>
    /// The type of action to be created by this status
    /// </summary>
    Type CpActionType { get; }

    /// <summary>
    /// Meet the action which can be executed on the printer
    /// </summary>
    IcpStatusRequest CreateCpAction();
  }
}
