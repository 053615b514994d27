using QUARORIO.BasicTypes.Types;

namespace QUARORIO.PrnShared.Api.Capabilities
{
  /// <summary>
  /// A length in millimetres.
  /// </summary>
  public interface ICapSize
  {
    /// <summary>
    /// Size measured in mm
    /// </summary>
    double Size { get; }
  }
}
