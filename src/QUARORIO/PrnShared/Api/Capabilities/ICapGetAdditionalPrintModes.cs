using System;

namespace QUARORIO.PrnShared.Api.Capabilities
{
  /// <summary>
  /// Extra print modes tied to a base print mode; the resolution and id depend on the paper.
  /// Returns empty when none exist and null from the channels query when nothing is found.
  /// </summary>
  public interface ICapGetAdditionalPrintModes
  {
    /// <summary>
    /// Returns additional print mode; Canon has additional white ink.
    /// </summary>
    /// <param name="printModeId">an id of the print mode. Depending on the paper chosen, 
    /// the resolution and id can differ from the same printmode with other paper
    /// </param>
    /// <returns>empty list if no additional mode is supportd</returns>
    Guid[] GetAdditionalPrintModes(Guid printModeId);

    /// <summary>
    ///  Return additional print channels xml; Canon has additional white ink.
    /// </summary>
    /// <param name="printModeId">an id of the print mode. Depending on the paper chosen, 
    /// the resolution and id can differ from the same printmode with other paper
    /// </param>
    /// <returns>null if nothing found</returns>
    string GetAdditionalPrintModesChannels(Guid printModeId);
  }
}
