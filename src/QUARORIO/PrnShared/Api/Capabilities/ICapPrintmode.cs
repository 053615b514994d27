using System;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.PrnShared.Api.Capabilities
{
  /// <summary>
  /// A print mode whose processing resolution and chain version depend on the proof type, with
  /// output depth 16 or 24 bits.
  /// </summary>
  public interface ICapPrintmode
  {
    /// <summary>
    /// The guid to identify the given print mode.
    /// </summary>
    Guid Id { get; }

    /// <summary>
    /// The name of this print mode. Usually print quality.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// returns the resolution of the printmode. Some printers have lower resolution when
    /// they deal with QUARORIO Proof Style. Such a constraint may caust small print failure because
    /// of not enough memory.
    /// </summary>
    double ProcessingResolutionDpi(ProofType forProofStyle);

    /// <summary>
    /// Return the processing chain version to be compatible with ASTV2
    /// </summary>
    int ProcessingChainVersion(ProofType forProofStyle);

    /// <summary>
    /// The horizontal resolution 
    /// </summary>
    int HorizontalResolution { get; }
    
    /// <summary>
    /// The vertical resolution 
    /// </summary>
    int VerticalResolution { get; }

    /// <summary>
    /// The profile extension profiles shall be extended when this printmode is choosed.
    /// </summary>
    ProfileExtensionType RequiredCaliType { get; }

    /// <summary>
    /// Enables an option not to apply any caliper profiles.
    /// </summary>
    bool QuarorioPrintMode { get; }

    /// <summary>
    /// The output bit precision of this print mode. (16, 24)
    /// </summary>
    int OutputBitDepth { get; }

    /// <summary>
    /// Returns a value in all justified channels ie. with supplied spot colors
    /// </summary>
    ICapChannelCount ChannelCount { get; }

    /// <summary>
    /// For some printing modes the sharper dots option must be set for best results.
    /// Set this prop manually
    /// </summary>
    bool UseSharperDots { get; set; }
  }
}
