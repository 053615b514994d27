/*
 * Bundles what a spot color loader needs: spot color database access through the spot set tool and
 * the underlying connector, plus the controller being updated. It also carries three callbacks
 * that publish a status result, integer progress with a message, and the loaded list back to that
 * controller.
 */
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Controller.SpotColorIteration.Helper;
using QUARORIO.CPTypes.System;
using System.Collections.Generic;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CP.Controller.SpotColorIteration
{
    /// <summary>
    /// Internal, so only code in this assembly can implement or consume it. The properties are
    /// get-only, so holders of this interface can read but not replace them.
    /// </summary>
    internal interface ISpotColorLoaderThreadParams
    {
        /// <summary>
        /// Interface to access spot colors from db
        /// </summary>
        ISpotSetTool SpotSetTool
        {
            get;
        }

        /// <summary>
        /// Most underlying database connector
        /// </summary>
        IDb3Connector Connector
        {
            get;
        }

        /// <summary>
        /// Gets the controller to update
        /// </summary>
        SpotColorIterationController Controller
        {
            get;
        }

        /// <summary>
        /// Publish results to spot color iteration controller
        /// </summary>
        /// <param name="result">Result to publish</param>
        void OnLoadSpotColorsStatusChanged(IQuarorioResult result);

        /// <summary>
        /// Publish progress to spot color iteration controller
        /// </summary>
        /// <param name="progress">Progress (0-100)</param>
        /// <param name="message">Progress message</param>
        void OnLoadingSpotColorsProgressChanged(int progress, string message);

        /// <summary>
        /// Publishes results to spot color iteration controller
        /// </summary>
        /// <param name="_allSpotColors">Result list</param>
        /// <param name="resetSelection">TRUE to reset selection, FALSE to keep previous selection</param>
        void ReloadFilteredSpotColorsIntern(List<SpotColorItem> _allSpotColors, bool resetSelection);
    }
}
