using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.CaliContainers.Interfaces;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.QuarorioResult;
using System;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// Contract for the spot colour pool. GetSpotColor and GetSpotColorByName hand out the pooled
    /// object itself, so changing it changes pool state, while the Copy methods return copies. The
    /// Context variants mirror their plain counterparts for the current context ID. Several members
    /// share names with IStandardPool but return different types. C# cannot overload on return
    /// type, so a class implementing both interfaces must implement at least one of each such pair
    /// explicitly.
    /// </summary>
    public interface ISpotColorPool
    {
        #region creating/updating/deleting
        /// <summary>
        /// creates a new Spot color
        /// </summary>
        /// <returns>an empty Spot color with new GUID's for its SpotSet and ID</returns>
        SpotColor CreateSpotColor();

        /// <summary>
        /// Updates a user-defined spot color or adds it to the pool.
        /// Built-in spot colors cannot be updated and are omitted.
        /// </summary>
        /// <param name="newSpotColor">The spot color.</param>
        /// <returns>true if everything goes right, false if not.</returns>
        bool UpdateSpotColorPool(SpotColor newSpotColor);


        /// <summary> Updates a detail of an existing (user-defined) spot color.
        /// Shouldn't be used for other spot colors.</summary>
        /// <param name="updateCalibrations">Updates the calibration used by the detail or not</param>
        /// <returns>true if successful, false otherwise.</returns>
        bool UpdateSpotColorDetail(SpotColorDetail spotColorDetail, bool updateCalibrations = true);
        #endregion

        #region Finding/Extracting
        /// <summary>
        /// Finds all spotcolors using the given output type (except "signal"-spotcolors).
        /// </summary>
        /// <param name="outputType">the OutputType</param>
        /// <returns>a SpotColor array or null</returns>
        SpotColor[] GetSpotColors(Guid outputType);

        /// <summary>
        /// Takes no output type, unlike GetSpotColors(Guid), which is documented to leave out
        /// signal spot colours.
        /// </summary>
        SpotColor[] Get();

        /// <summary>
        /// Finds a spot color detail in the pool and returns it.
        /// </summary>
        /// <param name="id">The ID of the spot color detail to search.</param>
        /// <returns>A spot color detail or null.</returns>
        SpotColorDetail GetDetail(Guid id);
        /// <summary>
        /// Returns every detail as a list. The Guid overload above returns one detail or null.
        /// </summary>
        List<SpotColorDetail> GetDetail();

        /// <summary>
        /// Finds all spot color details referenced by a process context.
        /// </summary>
        /// <param name="contextId">The ID of the context.</param>
        /// <returns>A list of spot color details.</returns>
        List<SpotColorDetail> GetDetailsByContext(Guid contextId);

        /// <summary>
        /// Checks weather a detail is a QUARORIO delivered one or not.
        /// If it is (probably) user-defined, check only if no inputFile is given.
        /// </summary>
        /// <param name="id">the details' ID</param>
        /// <returns>true, if it is a QUARORIO detail, false if not</returns>
        bool IsQuarorioDetail(Guid id);

        /// <summary>
        /// finds a SpotColor and all its details by its ID and returns a copy of it
        /// </summary>
        /// <param name="selSpotColor">the SpotColos ID</param>
        /// <param name="selSpotColorDetail">the ID of one of its Details</param>
        /// <param name="exportSpotColorCopy">true if we are exporting</param>
        /// <returns>null or the single SpotColor</returns>
        SpotColor GetSpotColorCopy(Guid selSpotColor, Guid selSpotColorDetail, bool exportSpotColorCopy);

        /// <summary>
        /// finds a SpotColor and its details by IDs and returns a copy of it
        /// </summary>
        /// <param name="selSpotColorID">the ID of the SpotColor</param>
        /// <param name="selSpotColorDetailIDs">the ID of the Details</param>
        /// <param name="exportSpotColorCopy">true if we are exporting</param>
        /// <returns>null or the single SpotColor</returns>
        SpotColor GetSpotColorCopy(Guid selSpotColorID, List<Guid> selSpotColorDetailIDs, bool exportSpotColorCopy);

        /// <summary>
        /// finds a Spotcolor by its ID and returns it (not a copy!!!)
        /// </summary>
        /// <param name="selSpotColor">the SpotColors ID</param>
        /// <returns>null or the single SpotColor</returns>
        SpotColor GetSpotColor(Guid selSpotColor);

        /// <summary>
        /// Gets a SpotColor by its name (not a copy!!!)
        /// </summary>
        /// <param name="name">SpotColor name</param>
        /// <returns>null or a SpotColor</returns>
        SpotColor GetSpotColorByName(string name);

        /// <summary>
        /// Removes the Spot Color without performing validation checks.
        /// </summary>
        /// <param name="selSpotColor">The selected Spot Color.</param>
        /// <param name="selSpotColorDetail">The selected Spot Color detail.</param>
        /// <returns>
        /// returns true if the spot color is removed from the cache successfully. Otherwise returns false.
        /// </returns>
        bool RemoveSpotColorWithoutValidation(Guid selSpotColor, Guid selSpotColorDetail);

        /// <summary>
        /// resturns all details referencing the selected caliBindings
        /// </summary>
        /// <param name="selectedContainerID">the ID of the selected caliContainer</param>
        /// <returns>a list of details using the caliBindings of the container</returns>
        List<SpotColorDetail> DetailsUseCaliContainer(Guid selectedContainerID);

        /// <summary>
        /// Gets the Info of a specific Spot color "Detail".
        /// </summary>
        /// <param name="scDetailID">Detail ID</param>
        /// <returns>Result with scID, scName, proofType of spotColorDetail</returns>
        IQuarorioResult GetSpotColorDetailInfo(Guid scDetailID, out Guid scID, out string scName, out int proofType);
        #endregion

        /// <summary>
        /// Retrieves all Gradation Contexts for each spotcolorDetail from which the stripModel may be interpolated.
        /// </summary>
        /// <param name="connector">The DB connection</param>
        /// <param name="curSet">List of ScSet(=SpotSetItem) where the Version and the FirstDetailID are important;
        /// FirstDetailID is the ID of the very first detail and same for all items and
        /// Version is specific for an item and not set for all items
        /// </param>
        void GetGradationContextForSpotcolorSets(IDb3Connector connector, IList<ISpotSetItem> curSet, ref IDictionary<string, IList<KeyValuePair<string, string>>> gradationContextLUT);

        Guid[] GetAllNonDevelopmentPrinterTypeIDs();

        #region Spot Color For Context
        /// <summary>
        /// Finds all spotcolors using the given output type (except "signal"-spotcolors).
        /// This method will return Spot Color which are associated with the current Context ID.
        /// </summary>
        /// <param name="outputType">the OutputType</param>
        /// <returns>a SpotColor array or null</returns>
        SpotColor[] GetContextSpotColors(Guid outputType);

        /// <summary>
        /// Gets a SpotColor by its name (not a copy!!!).
        /// This method will return Spot Color which are associated with the current Context ID.
        /// </summary>
        /// <param name="name">SpotColor name</param>
        /// <returns>null or a SpotColor</returns>
        SpotColor GetContextSpotColorByName(string name);

        /// <summary>
        /// Removes a Spot Color from the list with the given context id.
        /// Removes all relevant stored item for each stored key-value-pair
        /// </summary>
        /// <param name="contextId"> to identify the relevant Standard Items from the Local cache</param>
        /// <returns>
        ///     <c>true</c> if [the Standard is removed from the local cache successfully]; otherwise, <c>false</c>.
        /// </returns>
        bool RemoveContextSpotColorsByContextID(Guid contextId);

        /// <summary>
        /// finds a SpotColor and all its details by its ID and returns a copy of it.
        /// This method will return Spot Color which are associated with the current Context ID.
        /// </summary>
        /// <param name="selSpotColor">the SpotColos ID</param>
        /// <param name="selSpotColorDetail">the ID of one of its Details</param>
        /// <param name="exportSpotColorCopy">true if we are exporting</param>
        /// <returns>null or the single SpotColor</returns>
        SpotColor GetContextSpotColorCopy(Guid selSpotColor, Guid selSpotColorDetail, bool exportSpotColorCopy);
        #endregion

        ICaliContainerCollection GetCaliContainerCollection(SpotColorDetail detail);

        void LoadSpotColor();

        /// <summary>
        /// Returns IDs only. IStandardPool declares the same signature, so one public method in a
        /// class implementing both would answer both.
        /// </summary>
        List<Guid> GetDeactivatedDetailIDs();
    }
}
