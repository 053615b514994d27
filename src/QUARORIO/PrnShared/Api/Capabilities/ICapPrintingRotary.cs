using System.Collections.Generic;
using QUARORIO.PrnShared.Roland.VersaUV.Capabilities;

namespace QUARORIO.PrnShared.Api.Capabilities
{
  /// <summary>
  /// Printing capability with rotary configurations keyed by machine name.
  /// </summary>
  public interface ICapPrintingRotary : ICapPrinting
  {
    /// <summary>
    /// The list of rotary configs. Key is a machine name
    /// </summary>
    Dictionary<string, RotaryConfig> GetRotaryConfigs();
  }
}
