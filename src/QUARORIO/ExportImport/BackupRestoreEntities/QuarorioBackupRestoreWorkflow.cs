/*
 * Backs up and restores workflow definitions as XML, as one task in an environment backup, using
 * the base task for logging, progress, events and archived-file handling. Backup copies each
 * workflow the pool returns, trims its spot sets and unused printer settings, serializes it to a
 * WorkflowDef node, rewrites that node's file paths and appends it under a Workflows root. Restore
 * reads the EnvironmentBackup/Workflows/WorkflowDef nodes and skips those whose hotfolder, license
 * or printer is not available. It fixes paths, recreates each workflow and repairs its color and
 * spot settings, then pushes all of them into the pool in a second pass and reapplies their saved
 * order indexes in a third. The spot set cache field is shared by every Backup call on one
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BasicTools.Logging;
using QUARORIO.CP.ImpositionProofer;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.ImpositionProofer;
using QUARORIO.CPTypes.System;
using QUARORIO.ExportImport.CommonHelpers;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.Shared.Tools;
using CP = QUARORIO.CP;


namespace QUARORIO.ExportImport.BackupRestoreEntities
{
    /// <summary>
    /// Workflow task of the backup and restore set. Its only own state is the spot set cache; the
    /// system object and removed-entities handler come from the base class.
    /// </summary>
    public class QuarorioBackupRestoreWorkflow : QuarorioBaseBackupRestoreTask
    {
        /// <summary>
        /// Available spot sets per printer type ID and calibration container ID pair, filled lazily
        /// by CheckSpotColorSets. Nothing in this class clears it, so entries found in one Backup
        /// run are reused by later runs on the same instance.
        /// </summary>
        private List<SpotSetCache> _spotSetCache = new List<SpotSetCache>();

        /// <summary>
        /// Hands both dependencies to the base and puts the localized task name on the shared log
        /// item, which the started and finished events report.
        /// </summary>
        public QuarorioBackupRestoreWorkflow(ICPSystem cpSystem, IRemovedEntitiesHandler removedEntitiesHandler) : base(cpSystem, removedEntitiesHandler)
        {
            _logItem.TaskName = QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_Workflows_task_name;
        }

        /// <summary>
        /// Returns a document whose root is Workflows with one WorkflowDef child per workflow; when
        /// the pool has none, the root stays empty. One localized name-and-ID line per workflow
        /// goes into the result list sent with the finished event.
        /// </summary>
        public override System.Xml.XmlDocument Backup()
        {
            // Raised before the pool is read, so listeners see the task start even when there is
            // nothing to back up.
            OnBackupStarted(new BackupRestoreJobStartedEventArgs(_logItem.TaskName, _logItem.ID));

            var backupResult = new List<string>();
            var workflows = _cpSystem.SystemPools.WorkflowPool.GetAllWorkflows();
            System.Xml.XmlDocument workflowXmlDoc = new System.Xml.XmlDocument();
            // Root element that each imported WorkflowDef node is appended to.
            workflowXmlDoc.LoadXml(string.Format("<{0}/>", "Workflows"));

            if (workflows.Length > 0)
            {
                string workflowXml = string.Empty;
                List<QUARORIO.Types.IWorkflow> clonedWorkflows = new List<QUARORIO.Types.IWorkflow>();
                // First pass gets a CloneWorkflow result for every workflow, so the trimming steps
                // in the second pass act on those returned objects and not on the pool's own list
                // items. The current state is read from the pool workflow and set on the copy, so
                // the serialized XML carries the state the workflow has now.
                foreach (QUARORIO.Types.IWorkflow wf in workflows)
                {
                    QUARORIO.Types.WorkflowState currentState = wf.CurrentWorkflowState;
                    QUARORIO.Types.IWorkflow tempWf = _cpSystem.SystemPools.WorkflowPool.CloneWorkflow(wf.ID);
                    tempWf.CurrentWorkflowState = currentState;
                    clonedWorkflows.Add(tempWf);
                }

                // Starts at 1 so that the last workflow reports exactly 100 percent.
                int wfIndex = 1;
                foreach (QUARORIO.Types.IWorkflow workflow in clonedWorkflows)
                {
                    // Both trimming steps run before serialization, so the XML holds only the spot
                    // sets found in the available list and only printer settings marked InUse.
                    CheckSpotColorSets(workflow);
                    RemoveUnusedWfPrinterSettings(workflow);

                    // The type name of IWorkflow selects the element kind to serialize; the XML
                    // text comes back through the out parameter.
                    _cpSystem.WorkflowAccessor.GetWorkflowElementXml(typeof(QUARORIO.Types.IWorkflow).ToString(), workflow, out workflowXml);

                    System.Xml.XmlDocument tempXmlDoc = new System.Xml.XmlDocument();
                    tempXmlDoc.LoadXml(workflowXml);
                    // Paths are rewritten on this standalone document, whose root is WorkflowDef,
                    // so the absolute /WorkflowDef XPaths in the UpdateFilePaths methods match
                    // before the node is moved.
                    UpdateFilePaths(tempXmlDoc);

                    // ImportNode makes a deep copy owned by the target document; a node from
                    // another XmlDocument cannot be appended directly.
                    System.Xml.XmlNode wfNode = workflowXmlDoc.ImportNode(tempXmlDoc.SelectSingleNode("WorkflowDef"), true);
                    workflowXmlDoc.DocumentElement.AppendChild(wfNode);

                    backupResult.Add(string.Format(QUARORIO.Localized.Resources.Properties.Resources.WorkflowNameAndId, workflow.Name, workflow.ID));

                    // Percentage of workflows done so far; with 4 workflows the calls report 25,
                    // 50, 75 and 100. The clone list has the same length as workflows.
                    CalculateProgress(0, 100, ((double)wfIndex / (double)workflows.Length) * 100);
                    wfIndex++;
                }
            }

            // The success message is logged whenever the loop completes; the task result is then
            // worked out from the log item.
            LogSuccess(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_Workflows_Bcp_success_msg);
            _logItem.TaskResult = CheckLogItemFinalResult();
            OnBackupFinished(new BackupRestoreJobFinishedEventArgs(_logItem, backupResult));

            return workflowXmlDoc;
        }

        /// <summary>
        /// Walks every WorkflowDef node of the backup and passes it with the caller's list to
        /// RestoreArchivedFolders, so folders that can't be restored from all workflows gather in
        /// one list.
        /// </summary>
        public override void RestoreFolders(System.Xml.XmlDocument restoreXmlDoc, List<UnrestorablePathNodeItem> unrestorableFoldersNodeList)
        {
            // Same XPath as Restore, so both methods handle the same set of workflow nodes.
            System.Xml.XmlNodeList rootNodes = restoreXmlDoc.SelectNodes("EnvironmentBackup/Workflows/WorkflowDef");

            //if the collection is empty then return as this means we have no workflows to restore
            if (rootNodes == null || rootNodes.Count == 0)
                return;

            // Each workflow node is handled on its own.
            foreach (System.Xml.XmlNode wfNode in rootNodes)
            {
                RestoreArchivedFolders(wfNode, unrestorableFoldersNodeList);
            }
        }

        /// <summary>
        /// Returns false when the document is null, a workflow cannot be created, one has profile
        /// files that are still missing, or one fails the pool update. Workflows skipped for
        /// license, hotfolder or printer reasons do not clear the result. Progress runs 0 to 33
        /// while creating, 33 to 66 while updating the pool and 66 to 100 while restoring order
        /// indexes.
        /// </summary>
        public override bool Restore(System.Xml.XmlDocument restoreXmlDoc)
        {
            // Progress is reset before any work, so a null document still moves from 0 to 100.
            CalculateProgress(0, 100, 0);
            List<string> restoreResult = new List<string>();
            // A null document skips all work but still computes the task result and raises the
            // finished event.
            bool success = (restoreXmlDoc != null);
            // Counts workflows left out on purpose for Imposition Proofer reasons, so the count
            // check after the loop does not report them as failures.
            int impositionProoferContinueCounter = 0;
            if (success)
            {
                // One node per workflow in the backup; a missing Workflows section gives an empty
                // list and the no-items branch.
                System.Xml.XmlNodeList workflowNodesList = restoreXmlDoc.SelectNodes("EnvironmentBackup/Workflows/WorkflowDef");
                List<QUARORIO.Types.IWorkflow> restoredWorkflow = new List<QUARORIO.Types.IWorkflow>();
                if (workflowNodesList != null && workflowNodesList.Count > 0)
                {
                    for (int i = 0; i < workflowNodesList.Count; i++)
                    {
                        // Per-workflow flag folded into the overall result; only failures after
                        // CreateWorkflow or in it clear it.
                        bool restoreWfResult = true;
                        // XPaths relative to the WorkflowDef node that RestoreArchivedFiles is
                        // asked to correct; it grows as the checks below find IDs that are not
                        // empty.
                        List<string> correctFilePathsNodesList = new List<string>();
                        QUARORIO.Types.IWorkflow wf;
                        // Any throw in this block, such as a missing node, a malformed GUID or an
                        // unknown hotfolder type name, is only logged. The rest of the block is
                        // skipped and the workflow is still restored, including the hotfolder
                        // checks that did not run. For example, if the StandardDetailID node is
                        // missing, neither the standard profile paths nor the spot database paths
                        // are corrected.
                        try
                        {
                            // Only workflows with a Hotfolder node are checked against license and
                            // pool.
                            var hfNode = workflowNodesList[i].SelectSingleNode("Hotfolder");
                            if (hfNode != null)
                            {
                                // The type is read from the Hotfolders section of the same backup
                                // document, and is Regular when no entry matches.
                                QUARORIO.Types.HotfolderType type = GetHFType(hfNode, restoreXmlDoc);

                                // An Imposition hotfolder without a proofer license on this system
                                // is counted as a deliberate skip and nothing is logged for it.
                                if (type == QUARORIO.Types.HotfolderType.Imposition && !_cpSystem.ProductInfo.IsImpositionProoferLicenseAvailable())
                                {
                                    impositionProoferContinueCounter++;
                                    continue;
                                }
                                else
                                {
                                    // Hotfolder text must be a GUID; otherwise the constructor
                                    // throws and the catch below logs it.
                                    Guid hfId = new Guid(hfNode.InnerText);
                                    // The hotfolder must already be in the local pool. Otherwise
                                    // the workflow is skipped with a warning and not counted, so
                                    // the count check after the loop also warns.
                                    if (!_cpSystem.SystemPools.HotfolderPool.CheckDoesHotfolderExist(hfId))
                                    {
                                        LogWarning(string.Format(QuarorioExportImportResource.WF_HF_Doesnt_Exist, workflowNodesList[i].SelectSingleNode("Name").InnerText));
                                        continue;
                                    }
                                }
                            }

                            // SelectSingleNode returns only the first match, so only the first
                            // printer setting's StandardDetailID decides whether the standard
                            // profile XPaths are added.
                            System.Xml.XmlNode tempNode = workflowNodesList[i].SelectSingleNode("WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/StandardDetailID");
                            // A set standard detail adds the eight standard profile XPaths.
                            if (new Guid(tempNode.InnerText) != Guid.Empty)
                            {
                                correctFilePathsNodesList.Add("WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MX/Contone");
                                correctFilePathsNodesList.Add("WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MX/DotProof");
                                correctFilePathsNodesList.Add("WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MX/ICCCharacterization");
                                correctFilePathsNodesList.Add("WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/ICC/Input");
                                correctFilePathsNodesList.Add("WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/ICC/Output");
                                correctFilePathsNodesList.Add("WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MXN/Input");
                                correctFilePathsNodesList.Add("WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MXN/Output");
                                correctFilePathsNodesList.Add("WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MXN/ICCCharacterization");
                            }

                            // Spot color sets of all printer settings are edited directly in the
                            // workflow node, before OuterXml is read, so the changed paths reach
                            // RestoreArchivedFiles.
                            System.Xml.XmlNodeList spotColorSetList = workflowNodesList[i].SelectNodes("WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/SpotSets/SpotColorSet");
                            CheckQuarorioSpotDb3Paths(spotColorSetList);
                        }
                        catch (Exception ex)
                        {
                            Logging.LogException(ex);
                        }

                        // A separate try makes the calibration check run even when the block above
                        // threw.
                        try
                        {
                            // Again only the first printer setting's calibration container is
                            // checked.
                            System.Xml.XmlNode tempNode = workflowNodesList[i].SelectSingleNode(
                                "WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessCalibration/CaliContainerID");
                            // A set calibration container adds the calibration file XPath.
                            if (new Guid(tempNode.InnerText) != Guid.Empty)
                            {
                                correctFilePathsNodesList.Add("WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessCalibration/Calibration");
                            }
                        }
                        catch (Exception ex)
                        {
                            Logging.LogException(ex);
                        }


                        // The strip file path is always added, whatever the checks above found.
                        correctFilePathsNodesList.Add("DefaultAdditionalJobElements/StripList/Strip/FilePathName");
                        string restoreResultXml;
                        // Takes the node's XML with the XPath list and returns the XML the
                        // workflow is created from.
                        RestoreArchivedFiles(workflowNodesList[i].OuterXml, correctFilePathsNodesList, out restoreResultXml);
                        // Creation failure logs an error, marks this workflow failed and leaves it
                        // out of restoredWorkflow.
                        if (_cpSystem.SystemPools.WorkflowPool.CreateWorkflow(restoreResultXml, out wf).Succeeded)
                        {
                            // An Imposition workflow whose printer is not installed here is
                            // counted like an unlicensed one. Its hotfolder is removed from the
                            // pool and it never reaches restoredWorkflow.
                            if (CheckImpositionProofer(wf))
                            {
                                impositionProoferContinueCounter++;
                                _cpSystem.SystemPools.HotfolderPool.RemoveHotfolder(wf.Hotfolder);
                                continue;
                            }
                            // No compatible printer gives a warning and a skip that is not
                            // counted, so the count check also warns.
                            if (!CheckPrintersOnImportSystem(wf))
                            {
                                LogWarning(string.Format(QuarorioExportImportResource.QuarorioExportImportWorkflow_CompatiblePrinterNotFound, wf.Name));
                                continue;
                            }

                            // Filled by the merge helper; each message is logged as a warning.
                            List<string> wfPrinterSettingRepMessages;
                            CommonWorkflowHelpers.MergeWFPrinterSettings(_cpSystem.SystemPools, _removedEntitiesHandler, wf, out wfPrinterSettingRepMessages);
                            if (wfPrinterSettingRepMessages != null && wfPrinterSettingRepMessages.Count > 0)
                            {
                                foreach (string infoMessage in wfPrinterSettingRepMessages)
                                    LogWarning(infoMessage);
                            }

                            // The RIP output folder always ends up as this system's default. It is
                            // assigned only when the text differs, compared culture-invariantly
                            // and case-sensitively.
                            string ripOutputFolder = _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder;
                            if (!string.Equals(wf.RipSettings.AdvancedRipProperties.RipOutputFolder, ripOutputFolder, StringComparison.InvariantCulture))
                            {
                                wf.RipSettings.AdvancedRipProperties.RipOutputFolder = ripOutputFolder;
                            }

                            UpdateStripNames(wf);

                            //filter templates referencing removed image type aren't imported at all thus they are remove from its workflow
                            CommonWorkflowHelpers.RemoveUnsupportedImageTypesFromFiltersCollection(wf);

                            // The workflow is queued before the repair loops, so the repairs below
                            // change the objects that the pool update pass stores.
                            restoredWorkflow.Add(wf);

                            foreach (QUARORIO.Types.IWFPrinterProperties wfPrinterProperties in wf.WFPrinterSettings.Values)
                            {
                                //Must be set in advance - could cause the ColorProcessCalibration gets automatically reset and the Extra Property causes an exception
                                RepairPrintOrderForSpotSets(wfPrinterProperties);
                            }
                            // Profile paths are checked after spot order repair and before the
                            // standard repair. A failure warns and marks the workflow failed, but
                            // it stays queued and is still pushed to the pool.
                            foreach (QUARORIO.Types.IWFPrinterProperties wfPrinterProperties in wf.WFPrinterSettings.Values)
                            {
                                if (!CheckStandardProfilePaths(wfPrinterProperties))
                                {
                                    LogWarning(string.Format(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_Workflows_WarningMessage_NonArchivedProfiles, wf.Name));
                                    restoreWfResult = false;
                                }
                            }

                            // Re-syncs each setting's profiles with its standard detail once the
                            // profile file check has run.
                            foreach (QUARORIO.Types.IWFPrinterProperties wfPrinterProperties in wf.WFPrinterSettings.Values)
                            {
                                RepairColorProcessCtandard(wfPrinterProperties);
                            }

                            // A separate try per setting keeps one failing name repair from
                            // stopping the rest.
                            foreach (QUARORIO.Types.IWFPrinterProperties wfPrinterProperties in wf.WFPrinterSettings.Values)
                            {
                                try
                                {
                                    CommonWorkflowHelpers.RepairColorProcessStandardName(wfPrinterProperties, _cpSystem.SystemPools.StdPool);
                                }
                                catch (Exception ex)
                                {
                                    Logging.LogException(ex);
                                }
                            }
                        }
                        else
                        {
                            LogError(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_Workflows_Rst_restoreFail_msg);
                            restoreWfResult = false;
                        }

                        // Once any workflow fails, success stays false for the rest of the run.
                        success &= restoreWfResult;

                        // Skipped nodes leave the loop through continue before this line, so they
                        // report no progress.
                        CalculateProgress(0, 33, workflowNodesList.Count, i);
                    }

                    // Example: 5 nodes, one without a local hotfolder, one proofer skip and 3
                    // restored give 3 + 1 = 4, which is not 5, so the warning is logged.
                    if ((restoredWorkflow.Count + impositionProoferContinueCounter) != workflowNodesList.Count)
                        LogWarning(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_Workflows_Rst_oneOrMoreFail_msg);

                    // Keyed by workflow ID; Add throws on a repeated ID and nothing in this loop
                    // catches it, so restored workflow IDs must be distinct.
                    var oldSequenceIndexList = new Dictionary<Guid, int>();
                    //update the imported workflows: remoteSites, oldSequenceIndexList and labelTemplate
                    for (int i = 0; i < restoredWorkflow.Count; i++)
                    {
                        // keep the order index of a workflow in order to be updated after the workflow is updated (resolve referenced Margins)
                        oldSequenceIndexList.Add(restoredWorkflow[i].ID, restoredWorkflow[i].SequenceOrderIndex);

                        bool isUpdateSucceded = true;
                        bool restoreSucceded = true;

                        // Remote site and label template adjustments run before the pool update so
                        // that the update stores them.
                        CheckRemoteSitesUsage(restoredWorkflow[i]);
                        CheckLabelTemplatesUsage(restoredWorkflow[i]);

                        // An unsuccessful result logs its user message as an error; a thrown
                        // exception is logged and gives a warning. Either way the workflow counts
                        // as failed.
                        try
                        {
                            var isUpdateWFSuccess = _cpSystem.SystemPools.WorkflowPool.UpdateWorkflowPool(restoredWorkflow[i]);
                            if (!isUpdateWFSuccess.Succeeded)
                            {
                                LogError(isUpdateWFSuccess.UserMessage);
                                isUpdateSucceded = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            Logging.LogException(ex);
                            LogWarning(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_Workflows_Rst_restoreFail_msg);
                            restoreSucceded = false;
                        }

                        // A workflow whose update failed is dropped from the index map, so the
                        // third pass does not update it again.
                        if (!isUpdateSucceded || !restoreSucceded)
                        {
                            oldSequenceIndexList.Remove(restoredWorkflow[i].ID);
                            LogSuccess(string.Format(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_Workflow_Rst_succes_msg, restoredWorkflow[i].Name));
                        }

                        // Middle third of the progress range, one step per queued workflow.
                        CalculateProgress(33, 66, restoredWorkflow.Count, i);

                        // Both flags must hold for the workflow to keep the overall result true.
                        success &= isUpdateSucceded && restoreSucceded;
                    }

                    //restore the order indexes
                    for (int i = 0; i < restoredWorkflow.Count; i++)
                    {
                        // Only workflows whose pool update passed still have an entry.
                        if (oldSequenceIndexList.ContainsKey(restoredWorkflow[i].ID))
                        {
                            // Puts back the index saved before the update pass and updates the
                            // pool again with it.
                            restoredWorkflow[i].SequenceOrderIndex = oldSequenceIndexList[restoredWorkflow[i].ID];
                            _cpSystem.SystemPools.WorkflowPool.UpdateWorkflowPool(restoredWorkflow[i]);

                            // Last third of progress; it is reported only for workflows that are
                            // re-indexed.
                            CalculateProgress(66, 100, restoredWorkflow.Count, i);
                        }
                    }
                }
                else
                {
                    // A backup with no workflow nodes counts as a success with nothing restored.
                    LogSuccess(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_Workflows_Rst_noItemsFound_msg);
                }
            }
            // Computed even when the document was null, from whatever the log item holds.
            _logItem.TaskResult = CheckLogItemFinalResult();

            // Progress is forced to 100 before the finished event, whatever the passes reported.
            CalculateProgress(0, 100, 100);
            OnRestoreFinished(new BackupRestoreJobFinishedEventArgs(_logItem, restoreResult));

            return success;
        }

        /// <summary>
        /// Restore side of the spot database path handling. With an empty detail ID on an
        /// Imposition Proofer printer, the path acronym is expanded to this system's base
        /// directory. With a known QUARORIO detail, the path is taken from the local spot pool. An
        /// unknown detail only gives a warning and the path is left as it is.
        /// </summary>
        private void CheckQuarorioSpotDb3Paths(System.Xml.XmlNodeList spotColorSetList)
        {
            // Edits each SpotColorSet node in place. A malformed SpotSetDetailID throws from the
            // Guid constructor, and the caller's catch logs it and skips the remaining sets.
            for (int spotIndex = 0; spotIndex < spotColorSetList.Count; spotIndex++)
            {
                var spotSetDetailIdNode = spotColorSetList[spotIndex].SelectSingleNode("SpotSetDetailID");
                var spotSetDetailId = new Guid(spotSetDetailIdNode.InnerText);
                if (spotSetDetailId == Guid.Empty)
                {
                    // Two ParentNode steps climb from SpotColorSet through SpotSets to
                    // WFPrinterProperties, where the printer type sits under
                    // ColorProcessCalibration.
                    var printerTypeIdNode = spotColorSetList[spotIndex].ParentNode.ParentNode.SelectSingleNode("ColorProcessCalibration/PrinterTypeID");
                    if (new Guid(printerTypeIdNode.InnerText) == ImpositionProoferConstants.ImpositionProoferTypeId)
                    {
                        // Reverse of the ReplaceBaseDirWithAcronym call made on backup for proofer
                        // printers, with the base directory taken from this system's DBCommon.
                        spotColorSetList[spotIndex].SelectSingleNode("SpotDBSource").InnerText = CommonHelpers.CommonHelpers.ReplaceAcronymWithBaseDir(spotColorSetList[spotIndex].SelectSingleNode("SpotDBSource").InnerText, _cpSystem.SystemDB.DBCommon);
                    }
                }
                else
                {
                    // The detail is looked up in the local spot pool; a known detail that is not
                    // QUARORIO leaves the path untouched.
                    var spotDetail = _cpSystem.SystemPools.SpotColorPool.GetDetail(spotSetDetailId);
                    if (spotDetail != null)
                    {
                        if (spotDetail.IsQUARORIO)
                        {
                            spotColorSetList[spotIndex].SelectSingleNode("SpotDBSource").InnerText = spotDetail.InputPath;
                        }
                    }
                    else
                    {
                        LogWarning(string.Format(QuarorioExportImportResource.QuarorioExportImportWorkflowJob_ImportCall_PrinterSpotColor_Warning, spotColorSetList[spotIndex].SelectSingleNode("Name").InnerText));
                    }
                }
            }
        }

        /// <summary>
        /// True only when the hotfolder is of Imposition type and at least one printer-settings key
        /// is not found in the local printer pool. A missing hotfolder gives a warning and false;
        /// exceptions are logged and give false, or move on to the next key. The local flag is not
        /// assigned again, so the final return yields false.
        /// </summary>
        private bool CheckImpositionProofer(QUARORIO.Types.IWorkflow workflow)
        {
            bool isImpositionProoferWorkflow = false;
            try
            {
                var hotfolder = _cpSystem.SystemPools.HotfolderPool.GetHotfolder(workflow.Hotfolder);
                if (hotfolder == null)
                {
                    LogWarning($"Internal Message: Hotfolder for workflow {workflow.Name} ({workflow.Hotfolder} not found)");
                    return false;
                }

                if (hotfolder.HotfolderType == QUARORIO.Types.HotfolderType.Imposition)
                {
                    // The settings keys are looked up as printer IDs; the first one missing from
                    // the pool decides the result.
                    foreach (var printerId in workflow.WFPrinterSettings.Keys)
                    {
                        try
                        {
                            if (_cpSystem.SystemPools.PrinterPool.GetPrinter(printerId) == null)
                                return true;
                        }
                        catch (Exception ex)
                        {
                            Logging.LogException(ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }

            return isImpositionProoferWorkflow;
        }

        /// <summary>
        /// Replaces each default strip's name with the name registered for its strip type in the
        /// local strip pool; strips of unknown types keep their backed-up name.
        /// </summary>
        private void UpdateStripNames(QUARORIO.Types.IWorkflow workflow)
        {
            foreach (QUARORIO.Caching.Interfaces.IStrip strip in workflow.PrerequisiteJobElements.DefaultStripList)
            {
                var stripInfo = _cpSystem.SystemPools.StripPool.GetStripInfo(strip.StripTypeID);
                if (stripInfo != null && strip.Name != stripInfo.Name)
                {
                    strip.Name = stripInfo.Name;
                }
            }
        }

        /// <summary>
        /// Only workflows with a default image label are handed to the helper, together with this
        /// system's label templates.
        /// </summary>
        private void CheckLabelTemplatesUsage(QUARORIO.Types.IWorkflow workflow)
        {
            if (workflow.PrerequisiteJobElements.DefaultImageLabel != null)
            {
                CommonWorkflowHelpers.UpdateWfImageLabel(workflow, _cpSystem.SystemDB.Entities.LabelTemplates);
            }
        }

        /// <summary>
        /// Checks run in order: an Imposition Proofer workflow passes, a system without installed
        /// printers fails, a workflow with no printer settings passes. Otherwise at least one
        /// setting in use must match an activated printer type, directly or through its printer
        /// family.
        /// </summary>
        private bool CheckPrintersOnImportSystem(QUARORIO.Types.IWorkflow workflow)
        {
            if (IsImpositionProoferWorkflow(workflow))
            {
                return true;
            }

            if (!_cpSystem.SystemPools.PrinterPool.HasInstalledPrinters)
                return false;

            if (workflow.WFPrinterSettings.Count == 0)
            {
                return true;
            }

            bool foundCompatiblePrinter = false;

            // Activated printer type IDs with no filtering, copied into a list for Contains
            // lookups.
            var availablePrinters = new List<Guid>(_cpSystem.SystemPools.PrinterPool.GetAllActivatedPrinterTypeIDs(PrinterTypeFilter.NoFilter));

            if (availablePrinters.Count > 0)
            {
                // The family structure is built again from the embedded resource on each call that
                // gets this far.
                CP.Printer.PrinterFamilies printerFamilies = new CP.Printer.PrinterFamilies();
                printerFamilies.InitializePrinterFamiliesStructure(QUARORIO.CPTypes.Properties.Resources.PrinterFamilies);

                foreach (var item in workflow.WFPrinterSettings.Values)
                {
                    // Settings not in use are ignored. If all of them are unused, the result stays
                    // false even though the dictionary is not empty.
                    if (!item.InUse)
                        continue;

                    if (availablePrinters.Contains(item.CalibrationSet.PrinterTypeID))
                    {
                        foundCompatiblePrinter = true;
                    }
                    else
                    {
                        // Fallback: a setting is compatible when any printer type in its family is
                        // activated; a type without a family is incompatible.
                        CP.Printer.PrinterFamily pf = printerFamilies.SearchForPrinterFamilyByPrinterTypeId(item.CalibrationSet.PrinterTypeID);
                        if (pf != null)
                        {
                            foreach (CP.Printer.PrinterType pt in pf.PrinterTypes)
                            {
                                if (availablePrinters.Contains(pt.PrinterTypeId))
                                {
                                    foundCompatiblePrinter = true;
                                    break;
                                }
                            }
                        }
                    }

                    // The first compatible setting ends the search.
                    if (foundCompatiblePrinter)
                        break;
                }
            }

            return foundCompatiblePrinter;
        }

        /// <summary>
        /// Looks up each settings key in the printer pool and returns true on the first installed
        /// printer whose type is the Imposition Proofer type; keys with no printer are passed over.
        /// </summary>
        private bool IsImpositionProoferWorkflow(QUARORIO.Types.IWorkflow workflow)
        {
            bool isImpositionProoferWorkflow = false;

            foreach (Guid printerTypeId in workflow.WFPrinterSettings.Keys)
            {
                var printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(printerTypeId);
                if (printer != null && printer.PrinterTypeID == ImpositionProoferConstants.ImpositionProoferTypeId)
                    return true;
            }

            return isImpositionProoferWorkflow;
        }

        /// <summary>
        /// Only workflows flagged for remote proofing are checked.
        /// </summary>
        private void CheckRemoteSitesUsage(QUARORIO.Types.IWorkflow iWorkflow)
        {
            if (!iWorkflow.ExportJobForRemoteProofing)
                return;

            var sites = _cpSystem.SystemPools.RemoteSitePool.GetAllRemoteSites();
            //System has no remote site the whole flag will be set to false
            if (sites.Length == 0)
                iWorkflow.ExportJobForRemoteProofing = false;
        }

        /// <summary>
        /// Tests eight profile paths: MX contone, dot proof and ICC characterization, ICC input and
        /// output, and MXN contone, dot proof and ICC characterization. An empty path or an
        /// existing file passes. A missing file first triggers a forced reload of paths from the
        /// standard detail, then a recheck. Returns false if any path is still missing after its
        /// recheck.
        /// </summary>
        private bool CheckStandardProfilePaths(QUARORIO.Types.IWFPrinterProperties printer)
        {
            bool properwatermarkText = true;
            // First throws when the color process has no profile of the requested type, and the as
            // cast gives null for a profile of another interface. Neither case is caught here or
            // in the caller's loop.
            IMX mx = printer.RelatedColorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxProfile) as IMX;
            IICC icc = printer.RelatedColorProcess.Profiles.First(item => item.ProfileType == ProfileType.ICCProfile) as IICC;
            IMXN mxn = printer.RelatedColorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxnProfile) as IMXN;

            // Example: the MX contone file is missing and the detail ID is set. If the pool
            // resolves the detail to a standard, paths are forced from it; if the file then
            // exists, the result stays true.
            if (!string.IsNullOrEmpty(mx.ContoneProfile) && !System.IO.File.Exists(mx.ContoneProfile))
            {
                //check first if the Printer Properties are set from Standard Detail
                //optionally update the paths and check again...
                Guid sID;
                // The reload runs only when a detail ID is set and the pool resolves it to a
                // standard ID that is not empty.
                if (printer.RelatedColorProcess.StandardDetailID != Guid.Empty)
                    if (_cpSystem.SystemPools.StdPool.GetStandardIDForStdDetail(printer.RelatedColorProcess.StandardDetailID, out sID).Succeeded && sID != Guid.Empty)
                        printer.RelatedColorProcess.SetFromStandardDetailWithForceProfilePathsUpdate(_cpSystem.SystemPools.StdPool, printer.RelatedColorProcess.StandardDetailID);

                // Recheck of the same path after the possible reload.
                if (!string.IsNullOrEmpty(mx.ContoneProfile) && !System.IO.File.Exists(mx.ContoneProfile))
                    properwatermarkText = false;
            }
            // Same reload-and-recheck pattern for the MX dot proof path.
            if (!string.IsNullOrEmpty(mx.DotProofProfile) && !System.IO.File.Exists(mx.DotProofProfile))
            {
                Guid sID;
                if (printer.RelatedColorProcess.StandardDetailID != Guid.Empty)
                    if (_cpSystem.SystemPools.StdPool.GetStandardIDForStdDetail(printer.RelatedColorProcess.StandardDetailID, out sID).Succeeded && sID != Guid.Empty)
                        printer.RelatedColorProcess.SetFromStandardDetailWithForceProfilePathsUpdate(_cpSystem.SystemPools.StdPool, printer.RelatedColorProcess.StandardDetailID);

                if (!string.IsNullOrEmpty(mx.DotProofProfile) && !System.IO.File.Exists(mx.DotProofProfile))
                    properwatermarkText = false;
            }
            // Same pattern for the MX ICC characterization path.
            if (!string.IsNullOrEmpty(mx.ICCCharacterizationProfile) && !System.IO.File.Exists(mx.ICCCharacterizationProfile))
            {
                Guid sID;
                if (printer.RelatedColorProcess.StandardDetailID != Guid.Empty)
                    if (_cpSystem.SystemPools.StdPool.GetStandardIDForStdDetail(printer.RelatedColorProcess.StandardDetailID, out sID).Succeeded && sID != Guid.Empty)
                        printer.RelatedColorProcess.SetFromStandardDetailWithForceProfilePathsUpdate(_cpSystem.SystemPools.StdPool, printer.RelatedColorProcess.StandardDetailID);

                if (!string.IsNullOrEmpty(mx.ICCCharacterizationProfile) && !System.IO.File.Exists(mx.ICCCharacterizationProfile))
                    properwatermarkText = false;
            }
            // The ICC profile has only input and output paths to check.
            if (!string.IsNullOrEmpty(icc.InputProfile) && !System.IO.File.Exists(icc.InputProfile))
            {
                Guid sID;
                if (printer.RelatedColorProcess.StandardDetailID != Guid.Empty)
                    if (_cpSystem.SystemPools.StdPool.GetStandardIDForStdDetail(printer.RelatedColorProcess.StandardDetailID, out sID).Succeeded && sID != Guid.Empty)
                        printer.RelatedColorProcess.SetFromStandardDetailWithForceProfilePathsUpdate(_cpSystem.SystemPools.StdPool, printer.RelatedColorProcess.StandardDetailID);

                if (!string.IsNullOrEmpty(icc.InputProfile) && !System.IO.File.Exists(icc.InputProfile))
                    properwatermarkText = false;
            }
            // Same pattern for the ICC output path.
            if (!string.IsNullOrEmpty(icc.OutputProfile) && !System.IO.File.Exists(icc.OutputProfile))
            {
                Guid sID;
                if (printer.RelatedColorProcess.StandardDetailID != Guid.Empty)
                    if (_cpSystem.SystemPools.StdPool.GetStandardIDForStdDetail(printer.RelatedColorProcess.StandardDetailID, out sID).Succeeded && sID != Guid.Empty)
                        printer.RelatedColorProcess.SetFromStandardDetailWithForceProfilePathsUpdate(_cpSystem.SystemPools.StdPool, printer.RelatedColorProcess.StandardDetailID);

                if (!string.IsNullOrEmpty(icc.OutputProfile) && !System.IO.File.Exists(icc.OutputProfile))
                    properwatermarkText = false;
            }
            // The MXN checks mirror the MX ones for the three MXN paths.
            if (!string.IsNullOrEmpty(mxn.ContoneProfile) && !System.IO.File.Exists(mxn.ContoneProfile))
            {
                Guid sID;
                if (printer.RelatedColorProcess.StandardDetailID != Guid.Empty)
                    if (_cpSystem.SystemPools.StdPool.GetStandardIDForStdDetail(printer.RelatedColorProcess.StandardDetailID, out sID).Succeeded && sID != Guid.Empty)
                        printer.RelatedColorProcess.SetFromStandardDetailWithForceProfilePathsUpdate(_cpSystem.SystemPools.StdPool, printer.RelatedColorProcess.StandardDetailID);

                if (!string.IsNullOrEmpty(mxn.ContoneProfile) && !System.IO.File.Exists(mxn.ContoneProfile))
                    properwatermarkText = false;
            }
            // Same pattern for the MXN dot proof path.
            if (!string.IsNullOrEmpty(mxn.DotProofProfile) && !System.IO.File.Exists(mxn.DotProofProfile))
            {
                Guid sID;
                if (printer.RelatedColorProcess.StandardDetailID != Guid.Empty)
                    if (_cpSystem.SystemPools.StdPool.GetStandardIDForStdDetail(printer.RelatedColorProcess.StandardDetailID, out sID).Succeeded && sID != Guid.Empty)
                        printer.RelatedColorProcess.SetFromStandardDetailWithForceProfilePathsUpdate(_cpSystem.SystemPools.StdPool, printer.RelatedColorProcess.StandardDetailID);

                if (!string.IsNullOrEmpty(mxn.DotProofProfile) && !System.IO.File.Exists(mxn.DotProofProfile))
                    properwatermarkText = false;
            }
            // Same pattern for the MXN ICC characterization path.
            if (!string.IsNullOrEmpty(mxn.ICCCharacterizationProfile) && !System.IO.File.Exists(mxn.ICCCharacterizationProfile))
            {
                Guid sID;
                if (printer.RelatedColorProcess.StandardDetailID != Guid.Empty)
                    if (_cpSystem.SystemPools.StdPool.GetStandardIDForStdDetail(printer.RelatedColorProcess.StandardDetailID, out sID).Succeeded && sID != Guid.Empty)
                        printer.RelatedColorProcess.SetFromStandardDetailWithForceProfilePathsUpdate(_cpSystem.SystemPools.StdPool, printer.RelatedColorProcess.StandardDetailID);

                if (!string.IsNullOrEmpty(mxn.ICCCharacterizationProfile) && !System.IO.File.Exists(mxn.ICCCharacterizationProfile))
                    properwatermarkText = false;
            }
            // Every path is tested, with no early exit, so each missing file gets its own reload
            // attempt.
            return properwatermarkText;
        }
        /// <summary>
        /// Copies profile paths from the standard detail into the printer settings when the detail
        /// fits the settings' printer, paper and calibration container. Settings with no detail ID
        /// are left as they are; a detail not found or not valid is only logged.
        /// </summary>
        private void RepairColorProcessCtandard(QUARORIO.Types.IWFPrinterProperties printer)
        {
            if (printer.RelatedColorProcess.StandardDetailID == Guid.Empty)
            {
                return;
            }

            CP.Standard.StandardDetail std = _cpSystem.SystemPools.StdPool.GetDetail(printer.RelatedColorProcess.StandardDetailID);
            if (std == null)
            {
                Logging.LogMessage("Standard detail not found in pool");
                return;
            }

            // The detail must be valid for the settings' printer and paper type and must list the
            // settings' calibration container.
            if (std.ParentStandard.IsDetailValidForPrinterPaper(printer.RelatedColorProcess.StandardDetailID, printer.CalibrationSet.PrinterTypeID, printer.CalibrationSet.PaperTypeID)
                && std.CaliContainerIDs.Contains(printer.CalibrationSet.CaliContainerID))
            {
                // Fresh property objects are filled from the detail's XML so they can be compared
                // with the settings' profiles.
                MxProperties mx = new MxProperties();
                IccProperties icc = new IccProperties();
                MxnProperties mxn = new MxnProperties();

                mx.SetXml(std.MX);

                IccProfiles icc_tmp = new IccProfiles();
                icc_tmp.SetXml(std.ICC);
                // An ICC input ending in .mxn, compared case-insensitively, is treated as MXN. For
                // example Press.MXN moves InUse, input into Contone and output into Output of the
                // MXN properties, and the ICC properties are not loaded.
                if (!string.IsNullOrEmpty(icc_tmp.InputProfile) && icc_tmp.InputProfile.ToLowerInvariant().EndsWith(".mxn"))
                {
                    mxn.InUse = icc_tmp.InUse;
                    mxn.ContoneProfile = icc_tmp.InputProfile;
                    mxn.OutputProfile = icc_tmp.OutputProfile;
                }
                else
                {
                    icc.SetXml(std.ICC);
                    mxn.SetXml(std.MXNProfile);
                }

                // The settings' own profile objects, one per type, that receive the detail's
                // values.
                IMX imx = printer.RelatedColorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxProfile) as IMX;
                IICC iicc = printer.RelatedColorProcess.Profiles.First(item => item.ProfileType == ProfileType.ICCProfile) as IICC;
                IMXN imxn = printer.RelatedColorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxnProfile) as IMXN;
                // Precedence is MX, then ICC, then MXN; only the first profile marked InUse in the
                // detail is applied.
                if (mx.InUse)
                {
                    // Paths already equal and the profile already in use mean nothing changes,
                    // including TypeOfProfile.
                    if (mx.ContoneProfile == imx.ContoneProfile
                        && mx.DotProofProfile == imx.DotProofProfile
                        && mx.ICCCharacterizationProfile == imx.ICCCharacterizationProfile
                        && imx.InUse)
                    {
                        return;
                    }
                    imx.ContoneProfile = mx.ContoneProfile;
                    imx.DotProofProfile = mx.DotProofProfile;
                    imx.ICCCharacterizationProfile = mx.ICCCharacterizationProfile;

                    // Exactly one profile type is left in use, and TypeOfProfile is set to match
                    // it.
                    imx.InUse = true;
                    iicc.InUse = false;
                    imxn.InUse = false;

                    printer.RelatedColorProcess.TypeOfProfile = ProfileType.MxProfile;
                }
                else if (icc.InUse)
                {
                    if (icc.InputProfile == iicc.InputProfile
                        && icc.OutputProfile == iicc.OutputProfile
                        && iicc.InUse)
                    {
                        return;
                    }

                    // Engine is copied but is not part of the equality check above.
                    iicc.Engine = icc.Engine;
                    iicc.InputProfile = icc.InputProfile;
                    iicc.OutputProfile = icc.OutputProfile;

                    imx.InUse = false;
                    iicc.InUse = true;
                    imxn.InUse = false;

                    printer.RelatedColorProcess.TypeOfProfile = ProfileType.ICCProfile;
                }
                else if (mxn.InUse)
                {
                    // The MXN branch compares and copies the same three paths as the MX branch.
                    if (mxn.ContoneProfile == imxn.ContoneProfile
                        && mxn.DotProofProfile == imxn.DotProofProfile
                        && mxn.ICCCharacterizationProfile == imxn.ICCCharacterizationProfile
                        && imxn.InUse)
                    {
                        return;
                    }

                    imxn.ContoneProfile = mxn.ContoneProfile;
                    imxn.DotProofProfile = mxn.DotProofProfile;
                    imxn.ICCCharacterizationProfile = mxn.ICCCharacterizationProfile;

                    imx.InUse = false;
                    iicc.InUse = false;
                    imxn.InUse = true;

                    printer.RelatedColorProcess.TypeOfProfile = ProfileType.MxnProfile;
                }
            }
            else
            {
                Logging.LogMessage("Error - Standard Detail set for Printer Properties is not valid for used Printer-Paper combination");
            }
        }
        /// <summary>
        /// Sorts spot set items by Priority, then numbers them again from zero for Index and from
        /// one for Priority. Priorities 5, 2, 9 become items in order 2, 5, 9 with Index 0, 1, 2
        /// and Priority 1, 2, 3.
        /// </summary>
        private void RepairPrintOrderForSpotSets(QUARORIO.Types.IWFPrinterProperties printerProperties)
        {
            // Items are prepared by the spot set tool before sorting.
            _cpSystem.SpotSetTool.PrepareSpotSetItems(printerProperties.SpotSetItems);
            printerProperties.SpotSetItems = printerProperties.SpotSetItems.OrderBy(x => x.Priority);
            int i = 0;
            int currentPriority = 0;
            foreach (var spotSetItem in printerProperties.SpotSetItems)
            {
                spotSetItem.Index = i;
                currentPriority = i + 1;
                spotSetItem.Priority = currentPriority;
                i++;
            }
        }

        /// <summary>
        /// Scans the backup's Hotfolders section for an ID whose text equals the node's text
        /// exactly. A matching entry without a HotfolderType node is passed over and the scan goes
        /// on; no match returns Regular.
        /// </summary>
        private QUARORIO.Types.HotfolderType GetHFType(System.Xml.XmlNode hfIDNode, System.Xml.XmlDocument restoreXmlDoc)
        {
            QUARORIO.Types.HotfolderType hfType = QUARORIO.Types.HotfolderType.Regular;
            string hfId = hfIDNode.InnerText;
            System.Xml.XmlNodeList nodeList = restoreXmlDoc.SelectNodes("EnvironmentBackup/Hotfolders/Hotfolder");
            if (nodeList != null && nodeList.Count != 0)
            {
                for (int i = 0; i < nodeList.Count; i++)
                {
                    System.Xml.XmlNode idNode = nodeList[i].SelectSingleNode("ID");
                    if (idNode != null && hfId == idNode.InnerText)
                    {
                        System.Xml.XmlNode hotfolderTypeNode = nodeList[i].SelectSingleNode("HotfolderType");
                        if (hotfolderTypeNode != null)
                        {
                            // Enum.Parse is case-sensitive here and throws on a name the enum does
                            // not define.
                            hfType = (QUARORIO.Types.HotfolderType)Enum.Parse(typeof(QUARORIO.Types.HotfolderType), hotfolderTypeNode.InnerText);
                            break;
                        }
                    }
                }
            }

            return hfType;
        }

        /// <summary>
        /// For each printer setting, keeps only spot sets whose name matches an available spot set
        /// for its printer type and calibration container.
        /// </summary>
        private void CheckSpotColorSets(QUARORIO.Types.IWorkflow workflow)
        {
            if (workflow != null)
            {
                QUARORIO.Types.IWFPrinterProperties printerProperties = null;
                foreach (KeyValuePair<Guid, QUARORIO.Types.IWFPrinterProperties> printerProperty in workflow.WFPrinterSettings)
                {
                    printerProperties = printerProperty.Value;

                    if (printerProperties != null)
                    {
                        // Working list prepared from the settings' items; it is filtered and then
                        // assigned back.
                        var defaultWfSpotSetItemList =
                            _cpSystem.SpotSetTool.PrepareSpotSetItemList(printerProperties.SpotSetItems);
                        // Cache lookup by printer type and calibration container before asking the
                        // spot set tool.
                        var foundSpotSetsList =
                            _spotSetCache.Find(x => x.PrinterId == printerProperties.CalibrationSet.PrinterTypeID && x.CaliId == printerProperties.CalibrationSet.CaliContainerID);

                        List<ISpotSetItem> availableSpotSetsList;
                        if (foundSpotSetsList != null)
                        {
                            availableSpotSetsList = foundSpotSetsList.SpotList;
                        }
                        else
                        {
                            // On a cache miss the available sets are fetched once and stored for
                            // the same pair.
                            availableSpotSetsList = _cpSystem.SpotSetTool.GetAvailableSpotSetsNotDeactivated(
                            printerProperties.CalibrationSet.PrinterTypeID,
                            printerProperties.CalibrationSet.CaliContainerID,
                            printerProperties.SpotSetItems,
                            _cpSystem.SystemPools.SpotColorPool,
                            null,
                            null);
                            SpotSetCache cache = new SpotSetCache(printerProperties.CalibrationSet.PrinterTypeID, printerProperties.CalibrationSet.CaliContainerID);
                            cache.SpotList = availableSpotSetsList;
                            _spotSetCache.Add(cache);
                        }

                        // j advances only when an item is kept, because RemoveAt shifts later
                        // items down. With items A, B, C and available a, c, B is removed at j =
                        // 1, C moves to index 1 and is kept, leaving A and C. Names are compared
                        // after ToLower.
                        int j = 0;
                        while (j < defaultWfSpotSetItemList.Count)
                        {
                            bool toremove = true;
                            for (int spotIndex = 0; spotIndex < availableSpotSetsList.Count; spotIndex++)
                            {
                                if (availableSpotSetsList[spotIndex].Name.ToLower().Equals(defaultWfSpotSetItemList[j].Name.ToLower()))
                                {
                                    toremove = false;
                                    break;
                                }

                            }
                            if (toremove)
                            {
                                defaultWfSpotSetItemList.RemoveAt(j);
                            }
                            else
                            {
                                j++;
                            }
                        }
                        // Replaces the setting's spot sets with the filtered list.
                        printerProperties.SpotSetItems = defaultWfSpotSetItemList;
                    }
                }
            }
        }

        /// <summary>
        /// Keys are collected first because a dictionary cannot have entries removed while it is
        /// being enumerated.
        /// </summary>
        private void RemoveUnusedWfPrinterSettings(QUARORIO.Types.IWorkflow workflow)
        {
            List<Guid> unusedPSDs = new List<Guid>();

            foreach (KeyValuePair<Guid, QUARORIO.Types.IWFPrinterProperties> kvP in workflow.WFPrinterSettings)
            {
                if (kvP.Value.InUse == false)
                    unusedPSDs.Add(kvP.Key);
            }

            foreach (Guid id in unusedPSDs)
                workflow.WFPrinterSettings.Remove(id);
        }

        /// <summary>
        /// Loops through the xml and searches for specific xNode path's for the ICC & MX profiles based on the ProfileType string value
        /// found at the specified node iteration and the passed in xpath param lists
        /// </summary>
        /// <param name="xmlDoc"></param>
        private void UpdateFilePaths(System.Xml.XmlDocument xmlDoc)
        {
            // SelectSingleNode takes only the first ICC profile filter's file.
            System.Xml.XmlNode tempNode = xmlDoc.SelectSingleNode("/WorkflowDef/FilterTemplate/ICCProfileFilters/ICCProfileFilter/ICCProfileFile");
            UpdateFilePathForSingleNode(xmlDoc, tempNode, true);

            // Update If Screen Set files
            System.Xml.XmlNodeList xmlNodeFilesIfScreenSet = xmlDoc.SelectNodes("/WorkflowDef/OneBitSearchModes/ScreenSet/ScreenChannelCollection/ScreenSetChannel/FilePathName");

            // Every screen set channel file is handled, not just the first.
            for (int i = 0; i < xmlNodeFilesIfScreenSet.Count; i++)
            {
                UpdateFilePathForSingleNode(xmlDoc, xmlNodeFilesIfScreenSet[i], true);
            }
            // Color management, RIP, printer settings and job element paths follow in this order.
            UpdateFilePathsForColorManagement(xmlDoc);
            UpdateFilePathsForRipProperties(xmlDoc);
            UpdateFilePathsForWFPrinterSettingsDic(xmlDoc);
            UpdateFilePathsForDefaultAdditionalJobElements(xmlDoc);

            // Export event back-up params
            tempNode = xmlDoc.SelectSingleNode("/WorkflowDef/CleanupBackupParams/DestinationFolder");
            // Folder node, passed with the same false and true flags as the other folder nodes.
            UpdateFilePathForSingleNode(xmlDoc, tempNode, false, true);
        }

        private void UpdateFilePathsForColorManagement(System.Xml.XmlDocument xmlDoc)
        {
            // The CT set is handled before the LW set, both through the same grouped path list.
            UpdateFilePathsForPreprocessSet(xmlDoc, GetXmlPathForCTPreprocessSet());
            UpdateFilePathsForPreprocessSet(xmlDoc, GetXmlPathForLWPreprocessSet());
            UpdateFilePathsForColorProcessStandard(xmlDoc);
        }

        /// <summary>
        /// If any printer setting names a standard detail, none of the ColorManagement standard
        /// paths are touched.
        /// </summary>
        private void UpdateFilePathsForColorProcessStandard(System.Xml.XmlDocument xmlDoc)
        {
            foreach (var item in xmlDoc.SelectNodes("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/StandardDetailID"))
            {
                var val = ((System.Xml.XmlNode)item).InnerText;
                if (val != Guid.Empty.ToString())
                    return;
            }
            // Reached only when every StandardDetailID text equals the empty GUID string, or when
            // there are none.
            List<string> xmlPaths = GetXmlPathForColorProcessStandard();

            for (int i = 0; i < xmlPaths.Count; i++)
            {
                System.Xml.XmlNode tempNode = xmlDoc.SelectSingleNode(xmlPaths[i]);
                UpdateFilePathForSingleNode(xmlDoc, tempNode, true);
            }
        }

        /// <summary>
        /// Screen set channels and the two default profiles are passed with true; font and output
        /// folders with false and true.
        /// </summary>
        private void UpdateFilePathsForRipProperties(System.Xml.XmlDocument xmlDoc)
        {
            // Update If Screen Set files
            System.Xml.XmlNodeList xmlNodeFilesIfScreenSet = xmlDoc.SelectNodes("/WorkflowDef/RipProperties/RipChannels/ScreenSetChannel/FilePathName");

            for (int i = 0; i < xmlNodeFilesIfScreenSet.Count; i++)
            {
                UpdateFilePathForSingleNode(xmlDoc, xmlNodeFilesIfScreenSet[i], true);
            }

            // Default font directory, handled as a folder node.
            System.Xml.XmlNode tempNode = xmlDoc.SelectSingleNode("/WorkflowDef/RipProperties/AdvancedRipProperties/DefaultFontDirectory");
            UpdateFilePathForSingleNode(xmlDoc, tempNode, false, true);

            tempNode = xmlDoc.SelectSingleNode("/WorkflowDef/RipProperties/AdvancedRipProperties/RipOutputFolder");
            UpdateFilePathForSingleNode(xmlDoc, tempNode, false, true);

            // Default RGB and CMYK profiles are handled like other profile files.
            tempNode = xmlDoc.SelectSingleNode("/WorkflowDef/RipProperties/AdvancedRipProperties/DefaultRGB");
            UpdateFilePathForSingleNode(xmlDoc, tempNode, true);

            tempNode = xmlDoc.SelectSingleNode("/WorkflowDef/RipProperties/AdvancedRipProperties/DefaultCMYK");
            UpdateFilePathForSingleNode(xmlDoc, tempNode, true);
        }

        /// <summary>
        /// Rewrites paths under every printer setting: simulation output folders, calibration,
        /// printer ICC, spot databases and gradations, and standard profiles.
        /// </summary>
        private void UpdateFilePathsForWFPrinterSettingsDic(System.Xml.XmlDocument xmlDoc)
        {
            System.Xml.XmlNodeList xmlNodesList =
              xmlDoc.SelectNodes("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessCalibration/Extra/PrinterSpecifics/FileOutSimulation/OutputPath");

            // Simulation output folders are passed with the folder flags false and true.
            for (int i = 0; i < xmlNodesList.Count; i++)
            {
                UpdateFilePathForSingleNode(xmlDoc, xmlNodesList[i], false, true);
            }

            xmlNodesList =
              xmlDoc.SelectNodes("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessCalibration/Calibration");

            for (int i = 0; i < xmlNodesList.Count; i++)
            {
                UpdateFilePathForSingleNode(xmlDoc, xmlNodesList[i], true);
            }

            xmlNodesList =
              xmlDoc.SelectNodes("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessCalibration/PrinterICC");

            for (int i = 0; i < xmlNodesList.Count; i++)
            {
                UpdateFilePathForSingleNode(xmlDoc, xmlNodesList[i], true);
            }

            xmlNodesList =
              xmlDoc.SelectNodes("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/SpotSets/SpotColorSet");

            for (int i = 0; i < xmlNodesList.Count; i++)
            {
                // The detail is looked up before the empty check, so an empty ID is also sent to
                // the pool.
                var spotSetDetailIdNode = xmlNodesList[i].SelectSingleNode("SpotSetDetailID");
                var spotSetDetailId = new Guid(spotSetDetailIdNode.InnerText);
                var spotDetail = _cpSystem.SystemPools.SpotColorPool.GetDetail(spotSetDetailId);
                // Spot sets with an empty detail ID, or with a known detail that is not QUARORIO,
                // are rewritten. QUARORIO details are left as they are because restore takes their
                // path from the spot pool.
                if (spotSetDetailId == Guid.Empty || (spotDetail != null && !spotDetail.IsQUARORIO))
                {
                    var printerTypeIdNode = xmlNodesList[i].ParentNode.ParentNode.SelectSingleNode("ColorProcessCalibration/PrinterTypeID");
                    // Proofer printers store the spot database path with the base directory
                    // replaced by an acronym, which restore expands again.
                    if (new Guid(printerTypeIdNode.InnerText) == ImpositionProoferConstants.ImpositionProoferTypeId)
                    {
                        xmlNodesList[i].SelectSingleNode("SpotDBSource").InnerText = ReplaceBaseDirWithAcronym(xmlNodesList[i].SelectSingleNode("SpotDBSource").InnerText);
                    }
                    else
                    {
                        // The fourth argument is true only for two specific SpotSetType values,
                        // and false for all others.
                        bool archive = false;
                        var tempNode = xmlNodesList[i].SelectSingleNode("SpotSetType");
                        if (tempNode.InnerText == "EskoSmartColour" || tempNode.InnerText == "SunColor")
                        {
                            archive = true;
                        }

                        tempNode = xmlNodesList[i].SelectSingleNode("SpotDBSource");
                        UpdateFilePathForSingleNode(xmlDoc, tempNode, true, archive);
                    }
                }
            }

            // Gradation files of all spot color sets are handled as profile files.
            xmlNodesList =
              xmlDoc.SelectNodes("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/SpotSets/SpotColorSet/Gradation");

            for (int i = 0; i < xmlNodesList.Count; i++)
            {
                UpdateFilePathForSingleNode(xmlDoc, xmlNodesList[i], true);
            }

            // These standard profile nodes are updated whatever the detail ID, unlike the
            // ColorManagement standard paths, which are skipped when a detail is set.
            xmlNodesList =
              xmlDoc.SelectNodes("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MX/Contone");

            for (int i = 0; i < xmlNodesList.Count; i++)
            {
                UpdateFilePathForSingleNode(xmlDoc, xmlNodesList[i], true);
            }

            xmlNodesList =
              xmlDoc.SelectNodes("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MX/DotProof");

            for (int i = 0; i < xmlNodesList.Count; i++)
            {
                UpdateFilePathForSingleNode(xmlDoc, xmlNodesList[i], true);
            }

            xmlNodesList =
              xmlDoc.SelectNodes("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MX/ICCCharacterization");

            for (int i = 0; i < xmlNodesList.Count; i++)
            {
                UpdateFilePathForSingleNode(xmlDoc, xmlNodesList[i], true);
            }

            xmlNodesList =
              xmlDoc.SelectNodes("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/ICC/Input");

            for (int i = 0; i < xmlNodesList.Count; i++)
            {
                UpdateFilePathForSingleNode(xmlDoc, xmlNodesList[i], true);
            }

            xmlNodesList =
              xmlDoc.SelectNodes("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MXN/Contone");

            for (int i = 0; i < xmlNodesList.Count; i++)
            {
                UpdateFilePathForSingleNode(xmlDoc, xmlNodesList[i], true);
            }

            xmlNodesList =
              xmlDoc.SelectNodes("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MXN/DotProof");

            for (int i = 0; i < xmlNodesList.Count; i++)
            {
                UpdateFilePathForSingleNode(xmlDoc, xmlNodesList[i], true);
            }

            xmlNodesList =
             xmlDoc.SelectNodes("/WorkflowDef/WFPrinterSettingsDic/WFPrinterSettings/WFPrinterProperties/ColorProcessStandard/MXN/ICCCharacterization");

            for (int i = 0; i < xmlNodesList.Count; i++)
            {
                UpdateFilePathForSingleNode(xmlDoc, xmlNodesList[i], true);
            }
        }

        /// <summary>
        /// Only the first label element's image path is handled.
        /// </summary>
        private void UpdateFilePathsForDefaultAdditionalJobElements(System.Xml.XmlDocument xmlDoc)
        {
            System.Xml.XmlNode tempNode = xmlDoc.SelectSingleNode("/WorkflowDef/DefaultAdditionalJobElements/Label/LabelElements/LabelElement/ImagePathName");
            UpdateFilePathForSingleNode(xmlDoc, tempNode, true);
        }

        /// <summary>
        /// Lists come in groups of four (type, ICC input, MX input, ICC output) plus a final entry.
        /// With 17 entries, i takes 0, 4, 8 and 12, and the final entry, index 16, is handled after
        /// the loop.
        /// </summary>
        private void UpdateFilePathsForPreprocessSet(System.Xml.XmlDocument xmlDoc, List<string> xmlPaths)
        {
            System.Xml.XmlNode tempNode;
            for (int i = 0; i < xmlPaths.Count - 1; i = i + 4)
            {
                tempNode = xmlDoc.SelectSingleNode(xmlPaths[i]);
                // The type node decides which of the two input paths is rewritten; the output ICC
                // path is always rewritten.
                ResolveProfileType(xmlDoc, tempNode, xmlPaths[i + 1], xmlPaths[i + 2], true);

                tempNode = xmlDoc.SelectSingleNode(xmlPaths[i + 3]);
                UpdateFilePathForSingleNode(xmlDoc, tempNode, true);
            }

            tempNode = xmlDoc.SelectSingleNode(xmlPaths[xmlPaths.Count - 1]);
            UpdateFilePathForSingleNode(xmlDoc, tempNode, true);
        }

        /// <summary>
        /// Groups of four for CMYK, RGB, Gray and Multi, then the print condition ICC file;
        /// UpdateFilePathsForPreprocessSet relies on this layout.
        /// </summary>
        private List<string> GetXmlPathForCTPreprocessSet()
        {
            return new List<string>() {
                                          "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/TypeOfProfile",
                                          "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/InputProfileICC",
                                          "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/InputProfileMX",
                                          "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/OutputProfileICC",
                                          "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/TypeOfProfile",
                                          "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/InputProfileICC",
                                          "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/InputProfileMX",
                                          "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/OutputProfileICC",
                                          "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/TypeOfProfile",
                                          "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/InputProfileICC",
                                          "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/InputProfileMX",
                                          "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/OutputProfileICC",
                                          "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/TypeOfProfile",
                                          "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/InputProfileICC",
                                          "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/InputProfileMX",
                                          "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/OutputProfileICC",
                                          "/WorkflowDef/ColorManagement/CTPreprocessSet/ColorPreprocessSet/PrintConditionICCFileName"
                                      };
        }

        /// <summary>
        /// Same layout as the CT list, for the LW preprocess set.
        /// </summary>
        private List<string> GetXmlPathForLWPreprocessSet()
        {
            return new List<string>() {
                                          "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/TypeOfProfile",
                                          "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/InputProfileICC",
                                          "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/InputProfileMX",
                                          "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/CMYK/ConvertImage/OutputProfileICC",
                                          "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/TypeOfProfile",
                                          "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/InputProfileICC",
                                          "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/InputProfileMX",
                                          "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/RGB/ConvertImage/OutputProfileICC",
                                          "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/TypeOfProfile",
                                          "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/InputProfileICC",
                                          "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/InputProfileMX",
                                          "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Gray/ConvertImage/OutputProfileICC",
                                          "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/TypeOfProfile",
                                          "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/InputProfileICC",
                                          "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/InputProfileMX",
                                          "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/Multi/ConvertImage/OutputProfileICC",
                                          "/WorkflowDef/ColorManagement/LWPreprocessSet/ColorPreprocessSet/PrintConditionICCFileName"
                                      };
        }

        /// <summary>
        /// Standard profile nodes under ColorManagement, each rewritten as a file.
        /// </summary>
        private List<string> GetXmlPathForColorProcessStandard()
        {
            return new List<string>() {
                                          "/WorkflowDef/ColorManagement/ColorProcessStandard/MX/Contone",
                                          "/WorkflowDef/ColorManagement/ColorProcessStandard/MX/DotProof",
                                          "/WorkflowDef/ColorManagement/ColorProcessStandard/MX/ICCCharacterization",
                                          "/WorkflowDef/ColorManagement/ColorProcessStandard/ICC/Input",
                                          "/WorkflowDef/ColorManagement/ColorProcessStandard/MXN/Contone",
                                          "/WorkflowDef/ColorManagement/ColorProcessStandard/MXN/DotProof",
                                          "/WorkflowDef/ColorManagement/ColorProcessStandard/MXN/ICCCharacterization"
                                      };
        }

        /// <summary>
        /// The text ICCProfile picks the ICC path; any other text that is not empty picks the MX
        /// path. A null or empty type node throws XmlException, which nothing in this class
        /// catches, so every backed-up workflow needs all four type nodes in both preprocess sets.
        /// </summary>
        private void ResolveProfileType(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode node, string iccXpath, string mxXpath, bool archive)
        {
            if (node != null && !String.IsNullOrEmpty(node.InnerText))
            {
                if (node.InnerText == "ICCProfile")
                {
                    System.Xml.XmlNode tempNode = xmlDoc.SelectSingleNode(iccXpath);
                    UpdateFilePathForSingleNode(xmlDoc, tempNode, archive);
                }
                else
                {
                    System.Xml.XmlNode tempNode = xmlDoc.SelectSingleNode(mxXpath);
                    UpdateFilePathForSingleNode(xmlDoc, tempNode, archive);
                }
            }
            else
            {
                throw new System.Xml.XmlException();
            }
        }
    }
}
