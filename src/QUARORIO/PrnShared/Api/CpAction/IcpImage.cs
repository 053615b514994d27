using System;

namespace QUARORIO.PrnShared.Api.CpAction
{
  /// <summary>
  /// Image data: its strips, the profiles for each proof style and its spot colours.
  /// </summary>
  public interface IcpImage
  {
    /// <summary>
    /// Id of the job. To identify all strips in the job.
    /// </summary>
    Guid Id { get; }

    /// <summary>
    /// The name of the device profile used for contone proofing style
    /// </summary>
    string ContoneProfile { get; }

    /// <summary>
    /// The name of the device profile used for dotproof proofing style
    /// </summary>
    string DotProofProfile { get; }

    /// <summary>
    /// Strips that share this Id.
    /// </summary>
    IcpStrip[] Strips { get; }

    string[] SpotColors { get; }

    string[] EnabledSpotColorChannels { get; }

    Guid StandardID { get; }

    string PCILabelMarketingText { get; }

    bool IsQUARORIOQuality { get; }

    string PCIConformanceLevelString { get; }
  }
}
