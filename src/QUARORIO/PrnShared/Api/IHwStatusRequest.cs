namespace QUARORIO.PrnShared.Api
{
  /// <summary>
  /// A hardware job that requests status from the device.
  /// </summary>
  public interface IHwStatusRequest : IHwJob
  {
  }
}
