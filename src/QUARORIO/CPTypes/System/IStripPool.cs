using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.Strip;
using QUARORIO.CPInterop;

namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// Contract for the measurement strip cache. Lookups by ID or name return null when nothing
    /// matches, per the member docs. Context variants are restricted to strips of the current
    /// context ID. InUseStrip-style usage checks live on the printer and workflow pools, not here.
    /// </summary>
    public interface IStripPool
    {
        /// <summary>
        /// gets the XML represantation of the strips currently in cache
        /// </summary>
        string LaststripXML { get; }

        /// <summary>
        /// Generates and Writes to Strip cache
        /// </summary>
        /// <returns>true if go right otherwise false</returns>
        bool MakeStripCache();

        /// <summary>
        /// Gets all Strip Elements.
        /// </summary>
        /// <returns>An array containing all strip elements</returns>
        GUIControlingElement[] GetStrips();

        /// <summary>
        /// Returns a List, while GetStrips returns an array.
        /// </summary>
        List<GUIControlingElement> GetUserDefinedStrips();

        /// <summary>
        /// Gets the Proof standard strips.
        /// </summary>
        /// <param name="includeUserDefined">if set to <c>true</c> [include user defined].</param>
        GUIControlingElement[] GetProofStandardStrips(bool includeUserDefined);

        /// <summary>
        /// Gets the Calibartion strips.
        /// </summary>
        /// <param name="includeUserDefined">if set to <c>true</c> [include user defined].</param>
        GUIControlingElement[] GetCalibartionStrips(bool includeUserDefined);

        /// <summary>
        /// Gets all strips that are supported by the specific measurement device.
        /// </summary>
        /// <param name="measDevID">The ID of the measurement device for which the strip is searched.</param>
        /// <returns>The strip for the given id.Otherwise returns NULL</returns>
        StripCacheItem[] GetStripsForMeasurementDevice(Guid measDevID);

        /// <summary>
        /// Gets the strip settings for a strip with the given id.
        /// </summary>
        /// <param name="stripID">The id of the strip.</param>
        /// <returns>The strip for the given id.Otherwise returns NULL</returns>
        StripCacheItem GetStripInfo(Guid stripID);

        /// <summary>
        /// Gets all items within the cache which are matching the strip settings for a specific strip.
        /// </summary>
        /// <returns>Returns all items within the cache which are matching the strip based on the strips settings.</returns>
        List<StripCacheItem> GetStripsInfo();

        /// <summary>
        /// Guid is a value type, so this can never return null. A caller cannot detect a missing
        /// strip with a null check.
        /// </summary>
        Guid GetStripTypeIdForStripWhichSupportsEyeOneForRequiredStripName(string stripName);

        /// <summary>
        /// Gets the strip setting for the strip wich has the parameters as specified
        /// </summary>
        /// <param name="stripParams">all parameters of the strip as xml</param>
        /// <returns>the strip for the given param sof null if no one exist</returns>
        StripCacheItem GetStripWithTheSameParams(string stripParams);

        /// <summary>
        /// Updates the Strips with the specified XML.
        /// Strip Changes will overwrite existing strips.
        /// New strip(s) will be added.
        /// Strip(s) not in the XML will remain as they were.
        /// </summary>
        /// <param name="stripsXML">The strips XML document.</param>
        /// <returns>true if update successful</returns>
        bool SetStrips(string stripsXML);

        /// <summary>
        /// Deletes the specified strip.
        /// </summary>
        /// <param name="id">The id of the strip to delete.</param>
        /// <param name="errMsg">
        /// Contains the error/warning message upon method end Or
        /// <c>string.Empty</c> if the deletion was successful with
        /// no warnings.
        /// </param>
        /// <returns>
        /// <c>true</c> if successful.
        /// </returns>
        bool DeleteStrip(Guid id, out string errMsg);

        /// <summary>
        /// Gets the params strip for the given strip name.
        /// </summary>
        /// <param name="stripDescription">Name of the strip.</param>
        ParamsStrip GetParamsStrip(string stripDescription);

        /// <summary>
        /// Gets the edit params strip.
        /// </summary>
        /// <param name="stripDescription">Name of the strip.</param>
        ParamsStrip GetEditParamsStrip(string stripDescription);

        /// <summary>
        /// Gets the params strip for the given strip name.
        /// </summary>
        /// <param name="stripName">Name of the strip.</param>
        /// <param name="measDevId">id of the measurement device.</param>
        StripCacheItem GetStripByName(string stripName, Guid measDevId);

        /// <summary>
        /// Gets the params strip for given user defined strip name.
        /// </summary>
        /// <param name="stripName">Name of the strip.</param>
        StripCacheItem GetCustomStripByName(string stripName);

        /// <summary>
        /// Gets all strips that are supported by the specific measurement device.
        /// This method will return only the strips related to the currentContext ID.
        /// </summary>
        /// <param name="measDevID">The ID of the measurement device for which the strip is searched.</param>
        /// <returns>The strip for the given id.Otherwise returns NULL</returns>
        StripCacheItem[] GetContextStripsForMeasurementDevice(Guid measDevID);

        /// <summary>
        /// Gets the strip settings for a strip with the given id.
        /// This method will return only the strips related to the currentContext ID.
        /// </summary>
        /// <param name="stripID">The id of the strip.</param>
        /// <returns>The strip for the given id.Otherwise returns NULL</returns>
        StripCacheItem GetContextStripInfo(Guid stripID);

        /// <summary>
        /// Removes the from context dependent list
        /// </summary>
        /// <param name="contextID">the context ID</param>
        /// <returns>
        ///   <c>true</c> if the context ID is removed from the local cache successfully; otherwise, <c>false</c>.
        /// </returns>
        bool RemoveStripIdByContextId(Guid contextID);

        /// <summary>
        /// Get Strips ID's by ContextId 
        /// </summary>
        /// <param name="contextId">the context ID</param>
        /// <returns>list of stripsId who corresponding with the contextId</returns>
         List<Guid> GetStripIdsByContextId(Guid contextId);

        /// <summary>
        /// Fixes the strip file names after a row update.
        /// Must be made if the path is changed to a different machine.
        /// </summary>
        /// <param name="hfTools">The hot folder tools dll.</param>
        void FixStrips(IInteropHFTools hfTools);
   }
}
