/*
 * Describes a color mode by its id, long and short names, horizontal and vertical mirroring flags,
 * channel mask and channel counts.
 */
using System;

namespace QUARORIO.PrnShared.Api.Capabilities
{
  public interface ICapColorMode
  {

    Guid Id { get; }


    string Name { get; }


    string ShortName { get; }


    bool HorizontalMirror { get; }


    bool VerticalMirror { get; }


    int[] ChannelMask { get; }


    ICapChannelCount ChannelCount { get; }
  }

}
