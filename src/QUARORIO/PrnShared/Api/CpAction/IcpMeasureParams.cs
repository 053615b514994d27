using QUARORIO.CPTypes.Types;

namespace QUARORIO.PrnShared.Api.CpAction
{
  /// <summary>
  /// Parameters for a measurement run.
  /// </summary>
  public interface IcpMeasureParams
  {
    /// <summary>
    /// Measurement xml containes a property which contains a file name what type of Control Filter is prefered by
    /// the creator of measurement xml. Measuring device at CP80 context needs to guess which control filter it should use to
    /// measure the spots.
    /// </summary>
    StandardProofControlFilter PreferedSoftwareFilter { get; }
  }
}
