/*
 * Reports how many input and output channels a mode or color mode handles.
 */
namespace QUARORIO.PrnShared.Api.Capabilities
{
  public interface ICapChannelCount
  {
    int InputChannels { get; }

    int OutputChannels { get; }
  }
}
