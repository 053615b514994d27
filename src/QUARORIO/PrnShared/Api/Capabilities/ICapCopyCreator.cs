namespace QUARORIO.PrnShared.Api.Capabilities
{
  /// <summary>
  /// Describes how copies or layers are produced.
  /// </summary>
  public interface ICapCopyCreator
  {
    /// <summary>
    /// true if this copy creator can create the layers on the host computer.
    /// </summary>
    bool HostBasedCopy { get; }
  }
}
