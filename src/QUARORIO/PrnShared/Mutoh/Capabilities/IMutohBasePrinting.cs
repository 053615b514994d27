using System.Collections.Generic;

using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnShared.Mutoh.Capabilities
{
    /// <summary>
    /// Resolutions depend on both paper and color mode. The ResolutionId passed to
    /// GetDefaultSettings should come from GetResolutionList for the same paper and mode.
    /// </summary>
    public interface IMutohBasePrinting
    {
        #region Methods

        /// <summary>
        /// Gets the resolutions list.
        /// </summary>
        /// <param name="paper">The paper.</param>
        /// <param name="colorMode">The color mode.</param>
        /// <returns></returns>
        List<long> GetResolutionList(ICapPaper paper, MutohColorModeEnum colorMode);

        /// <summary>
        /// Gets the default settings.
        /// </summary>
        /// <param name="paper">The paper.</param>
        /// <param name="colorMode">The color mode.</param>
        /// <param name="ResolutionId">The ResolutionId ID.</param>
        /// <returns></returns>
        MutohPrintMode GetDefaultSettings(ICapPaper paper, MutohColorModeEnum colorMode, long ResolutionId);

        /// <summary>
        /// Gets the printmodes.
        /// </summary>
        /// <param name="paper">The paper.</param>
        /// <returns></returns>
        ICapPrintmode[] GetPrintmodes(ICapPaper paper);

        #endregion Methods
    }
}
