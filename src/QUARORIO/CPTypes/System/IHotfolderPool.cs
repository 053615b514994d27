using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Types;

namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// Defines interface for operations with QUARORIO Hotfolder items
    /// </summary>
    public interface IHotfolderPool
    {
        /// <summary>
        /// Checks if the current state of the service has a valid StandardAPI licence
        /// </summary>
        void CheckForStandardAPILicence();

        /// <summary>
        /// Updates an Hotfolder in the pool
        /// </summary>
        /// <param name="hotfolder">Hotfolder object to update</param>
        /// <remarks>This method should always be called after any property value of <see cref="QUARORIO.Types.IHotfolder"/> is changed</remarks>
        IQuarorioResult UpdateHotfolderPool(IHotfolder hotfolder);

        /// <summary>
        /// Duplicates an Hotfolder in the pool
        /// </summary>
        /// <param name="hotfolderID">Guid of Hotfolder object to clone</param>        
        QUARORIO.Types.IHotfolder CloneHotfolder(Guid hotfolderID);

        /// <summary>
        /// Duplicates an Hotfolder in the pool
        /// </summary>
        /// <param name="hotfolderID">Guid of Hotfolder object to clone</param>        
        QUARORIO.Types.IHotfolder DuplicateHotfolder(Guid hotfolderID);

        /// <summary>
        /// Removes an Hotfolder from the pool
        /// </summary>
        /// <param name="hotfolderID">Unique identifier of the hotfolder to delete.</param>
        IQuarorioResult RemoveHotfolder(Guid hotfolderID);

        /// <summary>
        /// Gets an Hotfolder by its ID
        /// </summary>
        /// <param name="hotfolderID">identifier of the Hotfolder</param>
        /// <returns>The desired object or null</returns>
        IHotfolder GetHotfolder(Guid hotfolderID);

        /// <summary>
        /// Gets an Hotfolder by its Name
        /// </summary>
        /// <param name="hotfolderName">Name of the Hotfolder to retrieve</param>
        /// <returns>The desired object or null</returns>
        IHotfolder GetHotfolder(string hotfolderName);

        /// <summary>
        /// Gets a list of all Hotfolders
        /// </summary>
        /// <returns>List of Hotfolders</returns>
        IHotfolder[] GetAllHotfolders();

        /// <summary>
        /// Checks if a Hotfolder name is already in use. If hotfolderId is <see cref="Guid.Empty"/>, 
        /// all Hotfolders are checked otherwise all only other Hotfolders are checked!
        /// </summary>
        /// <param name="hotfolderId">Id of Hotfolder to check names for or empty</param>
        /// <param name="hotfolderName">the name to check</param>
        /// <returns>true if name is in use</returns>
        bool IsHotfolderNameInUse(Guid hotfolderId, string hotfolderName);

        /// <summary>
        /// Checks if a folder is an imposition hotfolder
        /// </summary>        
        /// <param name="hotfolder">the hotfolder to check</param>
        bool IsImpositionHotfolder(Guid hotfolder);

        /// <summary>
        /// Sets the state of an hotfolder.
        /// </summary>
        /// <param name="hotfolderID">Unique Identifier of the Hotfolder</param>
        /// <param name="state">The new state of the Hotfolder.</param>
        /// <param name="message">Message for "FailedReasonDetail"</param>                
        IQuarorioResult SetHotfolderState(Guid hotfolderID, HotFolderState state, string message);

        /// <summary>
        /// Gets a dictionary of all Hotfolders.
        /// </summary>
        /// <returns>dictionary of GUID and name of all Hotfolders</returns>
        Dictionary<Guid, string> GetHotfoldersList();

        /// <summary>
        /// Validates the watchfolders inside the pool
        /// </summary>
        void ValidateCompletePool();

        /// <summary>
        /// The caller supplies hasRelatedWorkflows. The validation outcome comes back in the
        /// result, not as an exception parameter.
        /// </summary>
        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult ValidateHotfolder(QUARORIO.Types.IHotfolder hf, bool hasRelatedWorkflows);
        /// <summary>
        /// Existence check by id. GetHotfolder(Guid) instead returns null when the hotfolder is
        /// absent, per its doc.
        /// </summary>
        bool CheckDoesHotfolderExist(Guid hotfolderId);

        /// <summary>
        /// Reports the usages of a smart hotfolder rule as strings, in the same shape as
        /// ICaliContainerPool.InUsePaperType.
        /// </summary>
        IList<string> InUseSmartHotfolderRule(Guid ruleId);
        /// <summary>
        /// hfWithConflict is passed by ref, so the method can fill the caller's dictionary or
        /// replace it entirely. It groups conflicting hotfolders by validation error type. Read the
        /// variable again after the call, not an earlier copy of the reference.
        /// </summary>
        bool IsHFContainValidPath(IHotfolder hotfolder, ref Dictionary<HFValidationErrorTypes, List<IHotfolder>> hfWithConflict);
    }
}
