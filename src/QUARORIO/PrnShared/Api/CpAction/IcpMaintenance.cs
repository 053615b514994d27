namespace QUARORIO.PrnShared.Api.CpAction
{
  /// <summary>
  /// A maintenance action (head clean, nozzle check ...); its type selects the command.
  /// </summary>
  public interface IcpMaintenance : IcpAction
  {
  }
}
