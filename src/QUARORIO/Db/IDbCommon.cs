using System;
using System.Collections.Generic;

using System.Xml;

using QUARORIO.CP.Standard;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Classes;

namespace QUARORIO.Db
{
	/// <summary>
	/// Most members report success as a bool and return data as XML strings through ref or out.
	/// </summary>
	public interface IDbCommon
	{
        /// <summary>
        /// Gets the root path to the data storage.
        /// </summary>
        string DataSource { get; }

        /// <summary>
        /// Gets a value indicating whether the application will connect to
        /// the data source using the legacy database access code (depcrecated),
        /// or the new Entity Framework database access code.
        /// </summary>
        bool UseLegacySql { get; }

        /// <summary>
        /// The dictionary is keyed by ID, so names may repeat but IDs cannot.
        /// </summary>
        Dictionary<Guid, string> GetStandardNamesForJobCreation();

        Standard[] GetStandards();
        /// <summary>
        /// Get id of a proof standard by name
        /// </summary>
        bool GetStandardIdByName(string standardName, ref Guid stdId);

        /// <summary>
        /// A ref argument must be initialized by the caller before the call, whereas out arguments
        /// need no initial value.
        /// </summary>
        bool GetAllTypes(ref string typesXML);

        bool GetNativeTypes(ref string typesXML);

        bool GetImageTypes(ref string typesXML);

        /// <summary>
        /// Get file settings, max number of browsed files for job input/output path and if to be recursive searched or not
        /// </summary>
        /// <returns>string representation of file settings</returns>
        string GetDbFileSettings();

        bool GetImageTypesForPattern(Guid patternID, ref string typesXML);

        SpotColor[] GetSpotColorsForOutputType(Guid outputTypeID);

        SpotColor[] GetSpotColor();

        List<Guid> GetMediaUsedInJobs();

        List<Guid> GetMediaUsedInWorkflows();

        ChannelMappingRuleEntity GetChannelMappingRuleSet(Guid id);

        ChannelMappingRuleEntity GetChannelMappingRuleSet(string name);

        bool GetChannelMapingRuleSets(ref string channelMappingRulesXML);

        bool AddChannelMappingRuleSet(XmlDocument channelMappingRuleXML);

        bool RemoveChannelMappingRuleSet(Guid id);

        bool GetSingleChannelMapingRuleSet(Guid id, ref string channelMappingRulesXML);

        bool UpdateChannelMappingRuleSet(XmlDocument channelMappingRuleXML);

        bool ClearRipProtocolTable();

        bool GetSmartHotfolderRuleSets(ref string smartHotfolderRulesXML);

        bool GetSingleSmartHotfolderRuleSet(Guid id, ref string smartHotfolderRulesXML);

        bool AddSmartHotfolderRuleSet(XmlDocument smartHotfolderRuleXML);

        bool RemoveSmartHotfolderRuleSet(Guid id);

        bool UpdateSmartHotfolderRuleSet(XmlDocument smartHotfolderRuleXML);

        bool IfExistRuleWithSameName(string name);
        bool GetJobsInFTPHotfolder(ref string jobsInFtpHotfolderXML);

        bool UpdateJobInFTPHotfolder(string jobInFtpHotfolderXML, bool isUpdate);

        bool RemoveJobInFTPHotfolder(Guid id);

        bool GetRemoteSites(ref string remoteSitesXML);

        bool UpdateRemoteSite(string remoteSiteXML, bool isUpdate);

        bool RemoveRemoteSite(Guid id);

        bool GetPatterns(ref string patternsXML);

        bool GetPatternsForImageType(Guid imageTypeID, ref string patternsXML);

        /// <summary>
        /// The byte count travels beside the array, so keep size and data in step.
        /// </summary>
        bool SetPreview(Guid imageID, byte[] data, int size);

        bool GetPreview(Guid imageID, out byte[] data, out int size);

        bool GetUnits(ref string unitsXML);

        bool SetStrips(string stripsXML);

        bool GetStrips(ref string stripsXML);

        bool GetStripPreview(Guid stripID, out byte[] data, out int size);

        bool RemoveStrip(Guid stripID, out string errorXml);

        bool WriteDbInfo(string id, string key, string value);

        bool ReadDbInfo(string id, string key, out string value);

        /// <summary>
        /// Both dictionaries are outputs, and either may be replaced by the callee.
        /// </summary>
        bool ReadAllDetails(string key, out IDictionary<string, string> details, out IDictionary<Guid, string> ids);

        bool ReadAllTitles(out List<string> titles);

        bool CleanDBForRestore();

        /// <summary>
        /// Check this before any Remove call, passing the table identifier together with the item
        /// ID.
        /// </summary>
        bool AllowToRemove(string tableIdentifier, Guid itemId);

        bool WriteApplicationEvent(string source, string message);

        bool IsProofStandardXMLFromQUARORIOStandard(string xmlPath);

        bool GetWorkflows(ref string workflowsXML);

        List<WorkflowLight> GetWorkflowDefsOptimized();

        bool GetHotfolders(ref string hotfoldersXML);

        bool GetPrinters(ref string printerXML);
        /// <summary>
        /// The out parameter ignores the caller's prior value, unlike the ref-based GetHotfolder
        /// and GetPrinter.
        /// </summary>
        bool GetWorkflow(Guid workflowID, out string workflowXML);

        bool GetHotfolder(Guid hotfolderID, ref string hotfolderXML);

        bool GetPrinter(Guid printerID, ref string printerXML);

        bool RemovePrinter(Guid printerID);

        bool GetMeasurementDevices(ref string measDevXML);

        /// <summary>
        /// The status is a plain int, so the compiler does not reject values outside the intended
        /// range.
        /// </summary>
        bool SetWorkflowStatus(Guid workflowID, int workflowStatus, string stateMessage);

        bool GetWorkflowStatus(Guid workflowID, ref int workflowStatus, ref string stateMessage);

        bool SetHotfolderStatus(Guid hotfolderID, int hotfolderStatus, string stateMessage);

        bool SetJobState(Guid jobID, int jobState, string stateMessage);

        bool SetJobStateWithPutOnHold(Guid jobID, int jobState, bool putOnHold, string stateMessage);

        bool SetJobStateWithUserAction(Guid jobID, int jobState, int waitForUserActionUseCase, string stateMessage);

        bool ResetJobStateMachine();

        /// <summary>
        /// Update PrependJobFrameParameters flag in the JobState table for the Rip Service
        /// </summary>
        /// <param name="jobId">Id of the subject job</param>
        /// <returns>true for success, false otherwise</returns>
        bool UseScreeningParametersFromFrame(Guid jobId);

        bool SetJobExportedStatus(Guid jobID, bool isExported);

        bool SetJobName(Guid jobID, string jobName);

        /// <summary>
        /// Sets the priority for a job
        /// </summary>
        /// <param name="jobID">The job to modify</param>
        /// <param name="jobPriority">The new priority</param>
        bool SetJobPriority(Guid jobID, int jobPriority);

        bool SetFrameState(Guid frameID, int frameState, string stateMessage);
        bool SetOutputStatus(Guid outputID, int outputStatus, string outputMessage);
        bool GetPrintStatus(Guid jobID, ref int status, ref string stateMessage);
        /// <summary>
        /// This reports only through its ref parameters and has no success flag, unlike
        /// GetPrintStatus.
        /// </summary>
        void GetJobState(Guid jobID, ref PrintStatus state, ref string stateMessage);
    }
}
