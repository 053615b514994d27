using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnShared.Api
{
  /// <summary>
  /// Status request whose three flags split the printer state into ready-idle, ready-busy and not
  /// ready.
  /// </summary>
  public interface IHwPrinterStatusRequest : IHwStatusRequest
  {
    /// <summary>
    /// If enum is present use this, but legacy printers may still return int
    /// </summary>
    bool IsReadyAndIdle { get; }

    /// <summary>
    /// If enum is present use this, legacy printers may still return int only
    /// </summary>
    bool IsReadyAndNotIdle { get; }

    /// <summary>
    /// True when the printer cannot take work in either ready state.
    /// </summary>
    bool IsNotReady { get; }

  }
}
