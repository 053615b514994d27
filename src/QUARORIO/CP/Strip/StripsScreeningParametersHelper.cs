/*
 * Builds StripScreenInfo screening records for strip channels, either from an image file header
 * read through ImageCOMInfo or from a screen set channel, and normalizes channel names for
 * matching. Both readers start from the same defaults: type Unknown, angle 0, and 60 lpi converted
 * to the system default screen unit. When source values exist, an angle of at least 0 with a
 * positive frequency yields Screened; otherwise the record becomes Continuous and angle and
 * frequency fall back to those defaults.
 */
using BasicTools.Logging;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Tools;
using static QUARORIO.CPTypes.Strip.ParamsStrip;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.CPTypes.Strip;

namespace QUARORIO.CP.Strip
{
  internal static class StripsScreeningParametersHelper
  {
    /// <summary>
    /// Removes every dash and uppercases only the first remaining character, so "cyan-light"
    /// becomes "Cyanlight". Input made only of dashes leaves an empty string, and First() then
    /// throws InvalidOperationException.
    /// </summary>
    public static string CreateFinalChannelName(string input)
    {
      if (string.IsNullOrEmpty(input))
        throw new ArgumentException();

      string noDashes = input.Replace("-", string.Empty);
      return noDashes.First().ToString().ToUpper() + noDashes.Substring(1);
    }

    /// <summary>
    /// Extract the reference information from the file with the given pathname.
    /// Attention: Calling of this function will change the Bild referenced by info.
    /// </summary>
    public static StripScreenInfo ReadScreeningParameterFromFile(
      ImageCOMInfo info,
      string file,
      ICPSystemDefaults systemDefaults)
    {
      // These request flags are set before the header read so GetFileInfo fills the complete and
      // raster output; they stay set on info even when the method returns null.
      info.InParams.CompleteInfo = true;
      info.InParams.RasterInfo = true;

      if (string.IsNullOrEmpty(file))
      {
        Logging.LogMessage("Internal Error: Invalid file path name for getting screening information.");
        return null;
      }

      if (!info.GetFileInfo(file))
      {
        Logging.LogMessage("Internal Error: Error reading file header for getting screening information.");
        return null;
      }

      StripScreenInfo refInfo = new StripScreenInfo
      {
        ModeOfLastSearch = global::QUARORIO.BasicTypes.Types.SearchMode.Initial,
        FreqUnit = systemDefaults.DefaultScreenUnit,
        ScreenAngle = 0.0,
        ScreenFreq = UnitConverter.Convert(60.0, global::QUARORIO.BasicTypes.Types.ScreenSizeUnit.lpi, systemDefaults.DefaultScreenUnit),
        ScreenType = ScreenState.Unknown
      };
      if (info.OutParams.HasRasterParams)
      {
        refInfo.ScreenAngle = info.OutParams.RasterAngle;
        // The size is converted from the unit stored in the file, so FreqUnit matches the stored
        // frequency.
        refInfo.ScreenFreq = UnitConverter.Convert((double)info.OutParams.RasterSize, info.OutParams.RasterSizeUnit, systemDefaults.DefaultScreenUnit);
        refInfo.FreqUnit = systemDefaults.DefaultScreenUnit;

        // Example: a raster angle of -1 or a size of 0 selects Continuous, discarding the file
        // values.
        if (info.OutParams.RasterAngle >= 0.0 && info.OutParams.RasterSize > 0.0)
          refInfo.ScreenType = ScreenState.Screened;
        else
        {
          refInfo.ScreenType = ScreenState.Continuous;
          refInfo.ScreenAngle = 0.0;
          refInfo.ScreenFreq = UnitConverter.Convert(60.0, global::QUARORIO.BasicTypes.Types.ScreenSizeUnit.lpi, systemDefaults.DefaultScreenUnit);
        }
      }
      return refInfo;
    }

    internal static IScreenSetChannel GetScreenSetChannelForChannelNameFromRipChannels(string channelName, 
      IList<IScreenSetChannel> screenSetChannels)
    {
      // Spaces are stripped only from the candidate names, not from channelName, and the
      // comparison is case-sensitive; returns null when no channel matches.
      return screenSetChannels.FirstOrDefault(x => x.ChannelName.Replace(" ", string.Empty).Equals(channelName));
    }

    /// <summary>
    /// Extract the reference information from the ScreesSetChannel.
    /// </summary>
    internal static StripScreenInfo ReadScreeningParameterFromScreenSetChannel(
      IScreenSetChannel screenSetChannel,
      ICPSystemDefaults systemDefaults)
    {
      StripScreenInfo refInfo = new StripScreenInfo
      {
        ModeOfLastSearch = global::QUARORIO.BasicTypes.Types.SearchMode.Initial,
        FreqUnit = systemDefaults.DefaultScreenUnit,
        ScreenAngle = 0.0,
        ScreenFreq = UnitConverter.Convert(60.0, global::QUARORIO.BasicTypes.Types.ScreenSizeUnit.lpi, systemDefaults.DefaultScreenUnit),
        ScreenType = ScreenState.Unknown
      };

      // A null channel gives the default record with type Unknown rather than null.
      if (screenSetChannel != null)
      {
        refInfo.ScreenAngle = screenSetChannel.NominalScreenAngle;
        // The nominal frequency is taken without unit conversion, yet FreqUnit is labelled as the
        // default unit.
        refInfo.ScreenFreq = screenSetChannel.NominalScreenFrequency;
        refInfo.FreqUnit = systemDefaults.DefaultScreenUnit;

        if (refInfo.ScreenAngle >= 0.0 && refInfo.ScreenFreq > 0.0)
          refInfo.ScreenType = ScreenState.Screened;
        else
        {
          refInfo.ScreenType = ScreenState.Continuous;
          refInfo.ScreenAngle = 0.0;
          refInfo.ScreenFreq = UnitConverter.Convert(60.0, global::QUARORIO.BasicTypes.Types.ScreenSizeUnit.lpi, systemDefaults.DefaultScreenUnit);
        }
      }

      return refInfo;
    }
  }
}
