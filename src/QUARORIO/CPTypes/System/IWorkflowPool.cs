using System;
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Types;

namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// Contract for the workflow pool. CloneWorkflow and DuplicateWorkflow return null when
    /// creation fails. The InUse methods return the names of users, and an empty list means nothing
    /// uses the item. InUsePaper and InUseStrip have the same signatures as on IPrinterPool, so a
    /// class implementing both answers both with one public method unless it implements them
    /// explicitly.
    /// </summary>
    public interface IWorkflowPool
    {
        /// <summary>
        /// Creates a workflow.
        /// </summary>
        /// <param name="initXML">The initial settings XML.</param>
        /// <returns>Returns a result.</returns>
        IQuarorioResult CreateWorkflow(string initXML, out IWorkflow workflow);

        /// <summary>
        /// Updates a workflow in the workflow pool or adds it.
        /// </summary>
        /// <param name="workflow">The workflow.</param>
        /// <returns>Returns a result.True if updating was successful otherwise false.</returns>
        IQuarorioResult UpdateWorkflowPool(IWorkflow workflow);

        /// <summary>
        /// Clones and adds a clone of an existing workflow to the pool.
        /// </summary>
        /// <param name="workflowID">The GUID of the workflow to clone.</param>
        /// <returns>Returns null if the creation failed otherwise the new workflow.</returns>
        IWorkflow CloneWorkflow(Guid workflowID);

        /// <summary>
        /// Duplicates and adds the settings of an existing workflow to the pool.
        /// </summary>
        /// <param name="workflowID">The ID of the workflow to duplicate.</param>
        /// <returns>Returns null if the creation failed otherwise the new workflow.</returns>
        IWorkflow DuplicateWorkflow(Guid workflowID);

        /// <summary>
        /// Removes a workflow from the workflow pool.
        /// </summary>
        /// <param name="workflowID">The GUID of the workflow to remove.</param>
        /// <returns>True if the removal was successful otherwise false.</returns>
        IQuarorioResult RemoveWorkflow(Guid workflowID);

        /// <summary>
        /// Gets the JobPolicyContainer for a given GUID.
        /// </summary>
        /// <param name="workflowID">The GUID for which a workflow shall be searched for.</param>
        /// <returns>Returns a job policy container or null if none was found for the given GUID.</returns>
        IWorkflow GetWorkflow(Guid workflowID);

        /// <summary>
        /// Gets the JobPolicyContainer for a given workflow name.
        /// </summary>
        /// <param name="workflowName">The GUID for which a workflow shall be searched for.</param>
        /// <returns>Returns a job policy container or null if none was found for the given name.</returns>
        IWorkflow GetWorkflowByName(string workflowName);

        /// <summary>
        /// Returns an array. The hotfolder variants return lists.
        /// </summary>
        IWorkflow[] GetAllWorkflows();

        /// <summary>
        /// Get all workflows for one hotfolder.
        /// </summary>
        /// <param name="hotfolderID">specify hotfolder</param>
        /// <returns>Returns a List</returns>
        List<IWorkflow> GetAllWorkflowsForHotfolder(Guid hotfolderID);

        /// <summary>
        /// Gets the number of workflows for the given hotfolder.
        /// </summary>
        /// <param name="hotfolderID">The hotfolderID.</param>
        int GetNumberOfWorkflowsForHotfolder(Guid hotfolderID);

        /// <summary>
        /// Gets the ID's of all workflows for the given hotfolder.
        /// </summary>
        /// <param name="hotfolderID">The hotfolderID.</param>
        List<Guid> GetAllWorkflowsIDsForHotfolder(Guid hotfolderID);

        /// <summary>
        /// Get all workflows for one hotfolder sorted by action Order of Hotfolder .
        /// </summary>
        /// <param name="hotfolderID">specify hotfolder</param>
        /// <returns>Returns a sorted IList</returns>
        IList<IWorkflow> GetAllWorkflowsForHotfolderSorted(Guid hotfolderID);

        /// <summary>
        /// Updates the given Dictionary with all workflows for the given hotfolderIds sorted.
        /// </summary>
        /// <param name="hotfolderWorkflowCollection">The hotfolderWorkflowCollection to be updated.</param>
        void GetAllWorkflowsForHotfoldersSorted(ref IDictionary<Guid, SortedList<int, IWorkflow>> hotfolderWorkflowCollection);

        /// <summary>
        /// Gets a value determining whether a workflow with the given Name exists.
        /// Note: Name comparison is done case insensitive.
        /// </summary>
        /// <param name="workflowID">The ID of the workflow.</param>
        /// <param name="workflowName">String</param>
        bool IsWorkflowNameInUse(Guid workflowID, String workflowName);

        /// <summary>
        /// Sets a the state of a given workflow with a given message.
        /// </summary>
        /// <param name="workflowID">The ID of the workflow to set the state.</param>
        /// <param name="state">The state to set.</param>
        /// <param name="message">The message to set.</param>
        IQuarorioResult SetWorkflowState(Guid workflowID, WorkflowState state, String message);

        /// <summary>
        /// Retrieves a Dictionary with Id , Name from all Workflows
        /// </summary>
        /// <returns>Dictionary</returns>
        Dictionary<Guid, string> GetWorkflowList();

        /// <summary>
        /// Retrieves the workflow from defaults.
        /// </summary>
        IWorkflow GetWorkflowFromDefaults();

        /// <summary>
        /// Gets the impose prooferworkflows from defaults.
        /// </summary>
        /// <param name="printerId">The printer identifier.</param>
        IWorkflow GetImpositionProoferWorkflowFromDefaults(Guid printerId);

        /// <summary>
        /// Sets the JobMarks default values from Settings to the Frame and all underlying subframes
        /// </summary>
        /// <param name="defaultFrame">the default frame to which settings are to be set</param>
        bool SetJobMarksDefaultValues(IFrame defaultFrame);

        /// <summary>
        /// Checks if a given caliContainer is in use.
        /// </summary>
        /// <param name="caliContainerId">The caliContainer identifier.</param>
        /// <returns>Returns a list with the names where the caliContainer is in use.</returns>
        IList<String> InUseCaliContainer(Guid caliContainerId);

        /// <summary>
        /// Checks if a given paper is in use.
        /// </summary>
        /// <param name="paperId">The paper identifier.</param>
        /// <returns>Returns a list with the names where the paper is in use.</returns>
        IList<String> InUsePaper(Guid paperId);

        /// <summary>
        /// Checks if a given spotColor is in use.
        /// </summary>
        /// <param name="spotColorId">The SpotColors identifier.</param>
        /// <param name="spotColorDetail">The SpotColors details identifier.</param>
        /// <returns>Returns a list with the names where the spotColor is in use.</returns>
        IList<String> InUseSpotColor(Guid spotColorId, Guid spotColorDetail);

        /// <summary>
        /// Checks if a given standard is in use.
        /// </summary>
        /// <param name="StandardId">The standard identifier.</param>
        /// <param name="standardDetail">The standard details identifier.</param>
        /// <returns>Returns a list with the names where the standard is in use.</returns>
        IList<String> InUseStandard(Guid StandardId, Guid standardDetail);

        /// <summary>
        /// Checks if a given strip is in use.
        /// </summary>
        /// <param name="stripId">The strip identifier.</param>
        /// <returns>Returns a list with the names where the strip is in use.</returns>
        IList<String> InUseStrip(Guid stripId);

        /// <summary>
        /// Checks if a given channelMappingRule is in use.
        /// </summary>
        /// <param name="channelMappingRuleId">The channelMappingRule identifier.</param>
        /// <returns>Returns a list with the names where this channelMappingRule is in use.</returns>
        IList<String> InUseChannelMappingRule(Guid channelMappingRuleId);

        /// <summary>
        /// Checks if a given labelTemplate is in use.
        /// </summary>
        /// <param name="labelId">The labelTemplate identifier.</param>
        /// <returns>Returns a list with the names where this labelTemplate is in use.</returns>
        IList<String> InUseLabelTemplate(Guid labelId);

        /// <summary>
        /// Checks if a given channelMappingRule is in use in ChannelMixerMarks and returns the workflow where it is used.
        /// </summary>
        /// <param name="workflowId">Workflow that uses the  channelMappingRuleId.</param>
        /// <param name="channelMappingRuleId"> The channelMappingRule Id.</param>
        /// <returns>Returns a list with the names where this channelMappingRule is in use.</returns>
        IList<String> InUseChannelMappingRule(Guid workflowId, Guid channelMappingRuleId);

        /// <summary>
        /// Checks if a ProofControl with a given remote site workflow is in use.
        /// </summary>
        /// <param name="id">The remote site id</param>
        /// <returns>Returns a IList with all names where the remote site is in use. Empty IList if remote site not in use. </returns>
        IList<String> InUseRemoteSite(Guid id);

        /// <summary>
        /// Gets all jobs who are based on this workflow.
        /// </summary>
        /// <returns>A list of job names</returns>
        IList<String> GetActiveJobsForWorkflow(Guid id);

        /// <summary>
        /// Determines if a hotfolder has an active workflow assigned
        /// </summary>
        /// <param name="hotfolderID">The ID of hotfolder to check.</param>
        /// <returns>Returns true if hotfolder 'has' an active workflow assigned, otherwise false.</returns>
        bool HasActiveWorkflowAssigned(Guid hotfolderID);

        /// <summary>
        /// This and the next three members return void, so a failure can reach the caller only as
        /// an exception.
        /// </summary>
        void ValidateCompletePool();

        void FixWorkflowsAfterUpdate();

        void CheckForNotActivatedItems(IWorkflow wf);

        void UpdateWorkflowsOnPatternChange(Guid patternId);
    }
}
