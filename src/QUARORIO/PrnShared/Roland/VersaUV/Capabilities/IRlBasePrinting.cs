using System.Collections.Generic;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnShared.Roland.VersaUV.Capabilities
{
    /// <summary>
    /// The ResolutionId should come from GetResolutionList for the same paper and color mode.
    /// </summary>
    public interface IRlBasePrinting
    {
        #region Methods

        /// <summary>
        /// Gets the resolutions list.
        /// </summary>
        /// <param name="paper">The paper.</param>
        /// <param name="colorMode">The color mode.</param>
        /// <returns></returns>
        List<long> GetResolutionList(ICapPaper paper, RlColorModeEnum colorMode);

        /// <summary>
        /// Gets the default settings.
        /// </summary>
        /// <param name="paper">The paper.</param>
        /// <param name="colorMode">The color mode.</param>
        /// <param name="ResolutionId">The ResolutionId ID.</param>
        /// <returns></returns>
        RlPrintModeBase GetDefaultSettings(ICapPaper paper, RlColorModeEnum colorMode, long ResolutionId);

        /// <summary>
        /// Gets the printmodes.
        /// </summary>
        /// <param name="paper">The paper.</param>
        /// <returns></returns>
        ICapPrintmode[] GetPrintmodes(ICapPaper paper);
        #endregion Methods     
    }
}
