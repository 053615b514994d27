/*
 * Exposes a channel configuration as a reference to an external file capability.
 */
namespace QUARORIO.PrnShared.Api.Capabilities
{
  public interface ICapChannelConfig
  {
    ICapExternalFile ConfigFile { get; }
  }
}
