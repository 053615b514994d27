/*
 * Rebuilds a workflow definition's colour-process, printer-calibration, spot-set and preprocessing
 * settings from the standards and installed printers held in the colour-process system pools.
 * Start checks the element and hands traversal to VisitChildPttern; VisitWorkflow is the only
 * visit method that changes anything. VisitWorkflow first snapshots each printer's background
 * channels and its calibration-container/spot-set pair into instance dictionaries. It then
 * rebuilds the printers through the custom branch when ProofStandardID is empty, or through the
 * standard branch otherwise, restores the backgrounds and fills the preprocessing ICC names. Both
 * branches call SetWFSpotSetSettings, which reads the spot-set snapshot and merges old and new
 * spot sets through ReloadSpotSets and a per-printer cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.Caching.Controllers;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Standard;
using QUARORIO.CP.Tools;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.Types;
using QUARORIO.Workflow;
using IVisitor = QUARORIO.Workflow.IVisitor;
using IVisited = QUARORIO.Workflow.IVisited;
using QUARORIO.CP.SpotColors;
using QUARORIO.Controls;
using System.Drawing;
using QUARORIO.CP.CaliContainers;
using QUARORIO.Nesting;
using QUARORIO.Localized.Resources.Properties;


namespace QUARORIO.Types
{
    /// <summary>
    /// Visitor over workflow elements that only touches colour-management data. It keeps per-run
    /// backups in two dictionaries, so the backup calls in VisitWorkflow must come before the code
    /// that resets printer settings.
    /// </summary>
    [ComVisible(false)]
    [Log("Calibration")]
    internal class WorkflowColorProcessVisitor : TraceBase<WorkflowColorProcessVisitor>, IVisitorLauncher<IWorkflowElement>, IVisitor
    {
        /// <summary>
        /// Source of every pool, manager and tool used below: the standard, printer,
        /// calibration-container and spot-colour pools, the workflow manager, the spot-set tool and
        /// the license info.
        /// </summary>
        protected CPTypes.System.ICPSystem _cpSystem;
        /// <summary>
        /// Background channels keyed by printer ID. BackupBackground fills it, and the first
        /// RestoreBackground after that writes the values back and empties it, so later restores in
        /// the same run find nothing to do.
        /// </summary>
        private IDictionary<Guid, CPTypes.Interfaces.IBackgroundChannels> _backgroundBackup = new Dictionary<Guid, CPTypes.Interfaces.IBackgroundChannels>();
        /// <summary>
        /// For each printer ID, holds the calibration-container ID and the spot-set items it had
        /// before this visitor changed anything. SetWFSpotSetSettings reuses those items only while
        /// the printer's container ID is still the same.
        /// </summary>
        private IDictionary<Guid, KeyValuePair<Guid, IEnumerable<CP.SpotColors.ISpotSetItem>>> _oldPrtrCaliSpotRelation = new Dictionary<Guid, KeyValuePair<Guid, IEnumerable<CP.SpotColors.ISpotSetItem>>>();

        /// <summary>
        /// Used both as the trace text and as the parameter name of the ArgumentNullException that
        /// is wrapped into the returned error result.
        /// </summary>
        private const string WORKFLOW_ELEMENT_STR = "workflow element";
        private const string WORKFLOW_INTERFACE_STR = "workflow interface";

        /// <summary>
        /// A null cpSystem is only traced, not rejected. It is stored anyway, so the failure shows
        /// up later, when a set method reads a pool or tool through _cpSystem.
        /// </summary>
        internal WorkflowColorProcessVisitor(QUARORIO.CPTypes.System.ICPSystem cpSystem)
        {
            if (null == cpSystem)
                Trace(TraceLevels.Error, "Variable cpSystem is null.");

            _cpSystem = cpSystem;
        }

        #region IVisitorLauncher<IWorkflowElement> Members

        /// <summary>
        /// Reports bad input as an error result instead of throwing. A null element and an element
        /// that does not implement IVisited are both wrapped from an ArgumentNullException, so
        /// callers can only tell them apart by the message.
        /// </summary>
        public IQuarorioResult Start(IWorkflowElement workflow)
        {
            if (null == workflow)
            {
                Trace(TraceLevels.Error, WORKFLOW_ELEMENT_STR);
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException(WORKFLOW_ELEMENT_STR));
            }

            if (!(workflow is IVisited))
            {
                Trace(TraceLevels.Error, WORKFLOW_INTERFACE_STR);
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException(WORKFLOW_INTERFACE_STR));
            }

            // Traversal is delegated to VisitChildPttern with this visitor. The outcome of
            // VisitWorkflow and of the no-op visit methods below becomes the result of Start.
            return VisitChildPttern.VisitChild(this, workflow);
        }

        #endregion

        #region IVisitor Members

        // only color process management relevant things are initialized
        public IQuarorioResult VisitWorkflow(WorkflowDef workflow)
        {
            Trace(TraceLevels.Verbose, "VisitWorkflow");

            // Every later step reads ColorProcess, CTPreprocessSet or LWPreprocessSet through
            // ColorManagementSettings, so a missing settings object stops the run before any
            // backup is taken.
            if (null == workflow.ColorManagementSettings)
            {
                Trace(TraceLevels.Error, WORKFLOW_ELEMENT_STR);
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException(WORKFLOW_ELEMENT_STR));
            }

            // variable to store result
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            // Set color process IDs
            BackupBackground(workflow); //By changing standard the background color will be reset. We need to set them back
            // Must run before either branch, because both branches replace CalibrationSet and
            // SpotSetItems. SetWFSpotSetSettings later compares against this snapshot.
            BackupSpotSetContext(workflow);
            // An empty proof standard ID selects the custom path, which builds printer settings
            // without standard details. Any other ID goes through standard detail matching in
            // SetColorProcessProperties.
            if (Guid.Empty == workflow.ColorManagementSettings.ProofStandardID)
            {
                // Set custom color process properties
                result = SetCustomColorProcessProperties(workflow);

                // Runs before the result is checked, so background channels that the standard
                // change reset are written back even when the branch failed.
                RestoreBackground(workflow);

                if (!result.Succeeded)
                {
                    Trace(result);
                    return result;
                }

                // Set default strip enabled value for each strip
                foreach (IStrip strip in workflow.PrerequisiteJobElements.DefaultStripList)
                {
                    // Only the custom path switches off the PDFAForming default strip. The
                    // standard path leaves UserEnabledStrip as it is.
                    if (strip.StripDefaultType == StripDefaultType.PDFAForming)
                        strip.UserEnabledStrip = false;
                }
            }
            else
            {
                // Set color process properties
                result = SetColorProcessProperties(workflow);

                // Same restore as in the custom path: the backup is written back and emptied
                // whether or not SetColorProcessProperties succeeded.
                RestoreBackground(workflow);

                if (!result.Succeeded)
                {
                    Trace(result);
                    return result;
                }
            }

            // Set preprocessing properties
            result = SetPreprocessingProperties(workflow);

            // The restore after the branch already emptied _backgroundBackup, so this call
            // normally changes nothing.
            RestoreBackground(workflow);

            if (!result.Succeeded)
            {
                Trace(result);
                return result;
            }

            //standard name will be reseted to custom or Average press FOGRA39 by setting the standard detailID
            string currentStdName = workflow.ColorManagementSettings.ColorProcess.StandardName;
            // The name has to be read before this assignment, because clearing the detail ID
            // changes StandardName as a side effect; the next line writes the saved name back.
            workflow.ColorManagementSettings.ColorProcess.StandardDetailID = Guid.Empty;
            workflow.ColorManagementSettings.ColorProcess.StandardName = currentStdName;

            return result;
        }

        // workflow hotfolder
        public IQuarorioResult VisitHotfolder(Hotfolder hotfolder)
        {
            // Hotfolders carry no colour-process data, so the visit reports success without
            // changing anything.
            return QuarorioResultFactory.GetSuccess();
        }


        // filter templates
        public IQuarorioResult VisitFilterTemplate(FilterTemplate filterTemplate)
        {
            // Filter templates are left unchanged, and success lets the traversal carry on.
            return QuarorioResultFactory.GetSuccess();
        }

        // nesting templates
        public IQuarorioResult VisitNestingTemplate(NestingTemplate nestingTemplate)
        {
            // Nesting templates are left unchanged, and the visit returns success.
            return QuarorioResultFactory.GetSuccess();
        }

        #endregion

        #region Set properties

        // set color process properties
        protected virtual IQuarorioResult SetColorProcessProperties(WorkflowDef workflow)
        {
            // variable to store result
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            // Keeps every printer ID that was in the workflow on entry, whether or not it was in
            // use. Near the end, only in-use printers from this list get the standard name and the
            // proof-type update.
            List<Guid> backupInUsedPrtrID = new List<Guid>();
            backupInUsedPrtrID.AddRange(workflow.WFPrinterSettings.Keys);

            // Printers that exist in the workflow but are not in use. At the end their InUse is
            // forced back to false, because the rebuild below may have switched it on.
            List<Guid> newPrinterAddedToWfByStandard = new List<Guid>();// list with printers which were added not from sheet B
            // Maps printer ID to the StandardDetailID of its related colour process before the
            // rebuild. The first matching pass prefers this detail, so a printer keeps its earlier
            // choice whenever the selected standard still offers it.
            Dictionary<Guid, Guid> backupDetails = new Dictionary<Guid, Guid>();

            if (null != workflow.WFPrinterSettings)
            {
                foreach (KeyValuePair<Guid, IWFPrinterProperties> oldprtr in workflow.WFPrinterSettings)
                {
                    if (!(workflow.WFPrinterSettings[oldprtr.Key].InUse))
                    {
                        newPrinterAddedToWfByStandard.Add(oldprtr.Key);
                    }

                    IWFPrinterProperties oldWFPrinterProperties = null;
                    if (workflow.WFPrinterSettings.ContainsKey(oldprtr.Key))
                        oldWFPrinterProperties = workflow.WFPrinterSettings[oldprtr.Key];
                    // Both the InUse check and the detail backup read the same dictionary entry.
                    // The ContainsKey guard only makes sure the lookup cannot miss while the
                    // entries are being enumerated.
                    if (oldWFPrinterProperties != null)
                        backupDetails.Add(oldprtr.Key, oldWFPrinterProperties.RelatedColorProcess.StandardDetailID);
                }
            }

            IList<CP.Standard.Standard> availableStandards; // all available standards
            IList<CP.Printer.PrinterBase> installedPrinters; // all installed printers
            // Fills both lists from the standard and printer pools. The later steps loop over
            // installedPrinters, so printers that are not installed are never rebuilt here.
            WorkflowColorProcessTool.GetStandardsAndInstalledPrinters(
                _cpSystem.SystemPools.StdPool,
                _cpSystem.SystemPools.PrinterPool,
                false,
                out availableStandards,
                out installedPrinters);

            Standard selectedStandard = null;

            // set standard
            foreach (Standard standard in availableStandards)
            {
                // Looks up the workflow's proof standard by ID among the available standards.
                if (standard.ID == workflow.ColorManagementSettings.ProofStandardID)
                {
                    selectedStandard = standard;
                    break;
                }
            }

            // if no standard has been selected
            if (null == selectedStandard && 0 < availableStandards.Count)
            {
                // If the stored ID matches no available standard, the first one is used and its ID
                // is written back to the workflow. GetStandard near the end then resolves this new
                // ID.
                selectedStandard = availableStandards[0];
                workflow.ColorManagementSettings.ProofStandardID = selectedStandard.ID;
            }

            // A missing standard is an error only when there are printers to set up. With zero
            // standards and zero printers the loop below never runs and processing continues.
            if (null == selectedStandard && 0 < installedPrinters.Count)
            {
                Trace(TraceLevels.Error, "SetColorProcessProperties: No standard available.");
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException());
            }

            // check if paper, printer or standard has changed
            bool possibleStandardChange = true;
            // Old calibration-container binding ID per printer. GetDefaultBindingForDetail
            // receives it as a hint, so a printer can keep its previous binding.
            Dictionary<Guid, Guid> oldPrinterALPrintTypeRelations = new Dictionary<Guid, Guid>();
            // In EditSourceSession, the printer settings are parked here before WFPrinterSettings
            // is cleared. The display and resolution values are copied back after all printers
            // have been rebuilt.
            IDictionary<Guid, IWFPrinterProperties> temporaryInUsedPrintersSettings = new Dictionary<Guid, IWFPrinterProperties>();
            //Collect old data
            foreach (KeyValuePair<Guid, IWFPrinterProperties> hld in workflow.WFPrinterSettings)
                oldPrinterALPrintTypeRelations.Add(hld.Key, hld.Value.CalibrationSet.CaliContainerBindingID);

            // Old media and paper size per installed printer that already has workflow settings.
            // Printers met for the first time are added inside the loop, so the lookups on
            // oldPaperRelationMedia and oldPaperRelationSize always find a key.
            Dictionary<Guid, Guid> oldPaperRelationMedia = new Dictionary<Guid, Guid>();
            Dictionary<Guid, Guid> oldPaperRelationSize = new Dictionary<Guid, Guid>();
            foreach (PrinterBase printer in installedPrinters)
            {
                if (workflow.WFPrinterSettings.Keys.Contains(printer.PrinterID))
                {
                    oldPaperRelationMedia.Add(printer.PrinterID, workflow.WFPrinterSettings[printer.PrinterID].MediaID);
                    oldPaperRelationSize.Add(printer.PrinterID, workflow.WFPrinterSettings[printer.PrinterID].PaperSize);
                }
            }

            // set printer profiles
            foreach (PrinterBase printer in installedPrinters)
            {
                // The activation statuses whose details may be offered. A detail with any other
                // status is not returned for this printer.
                List<ActivationStatus> listActivationStatus = new List<ActivationStatus>();
                listActivationStatus.Add(ActivationStatus.Tolerate);
                listActivationStatus.Add(ActivationStatus.Standard);
                listActivationStatus.Add(ActivationStatus.Deactivated);

                // Prefers the paper type already stored in the workflow for this printer, and
                // falls back to the media currently loaded in the printer. Details are then looked
                // up for that printer type and paper.
                Guid paperType = oldPaperRelationMedia.ContainsKey(printer.PrinterID) ? oldPaperRelationMedia[printer.PrinterID] : printer.Media.PaperType;
                StandardDetail[] details = selectedStandard.GetDetailsForSupportedActivationStatus(printer.PrinterTypeID, paperType, listActivationStatus);

                StandardDetail[] childArray;
                // Only details whose ParentID is the selected standard are kept. A null result
                // becomes an empty array, so no detail loop runs and the printer ends up in
                // SetDefaultCalibration.
                if (details != null)
                    childArray = Array.FindAll(details, d => d.ParentID == selectedStandard.ID);
                else
                    childArray = new StandardDetail[0];

                // Ends true only when the workflow has one entry per installed printer, and every
                // entry's proof detail both resolves to the selected standard and is among this
                // printer's details. When true, the existing settings are kept and only spot sets
                // are refreshed.
                bool standardHasChanged = true;

                //if workflow settings of printers are not the same like installed in app, standard has changed
                if (installedPrinters.Count != workflow.WFPrinterSettings.Count)
                    standardHasChanged = false;
                else
                {
                    foreach (KeyValuePair<Guid, IWFPrinterProperties> currentPrinterSettings in workflow.WFPrinterSettings)
                    {
                        Guid standardID = Guid.Empty;
                        string profileName;
                        int profileType;
                        string filter = string.Empty;

                        // Reads back which standard owns the printer's current proof detail.
                        // standardID is the value compared with the selected standard below.
                        _cpSystem.SystemPools.StdPool.GetStandardDetailInfo(currentPrinterSettings.Value.ProofStandardDetailID,
                            out standardID, out profileName,
                            out profileType, out filter);

                        StandardDetail[] arstd = null;
                        if (details != null)
                            arstd = Array.FindAll(details, d => d.ID == currentPrinterSettings.Value.ProofStandardDetailID);

                        // Example: with 2 installed printers and 2 workflow entries, if one
                        // entry's detail belongs to another standard, or is missing from this
                        // printer's details, the flag turns false and every printer is rebuilt.
                        if (selectedStandard.ID != standardID || null == arstd || 0 == arstd.Length)
                        {
                            standardHasChanged = false;
                            break;
                        }
                    }
                }

                // Guid.Empty here means the printer had no previous detail. The two-pass loop
                // below then skips its first, exact-match pass.
                Guid detailID = Guid.Empty;

                if (backupDetails.ContainsKey(printer.PrinterID))
                    detailID = backupDetails[printer.PrinterID];

                // standard has not changes
                if (possibleStandardChange)
                {
                    // possibleStandardChange is true only while the first installed printer is
                    // processed, because it is set to false at the end of each iteration. So the
                    // keep-or-rebuild decision is made once for the whole workflow.
                    if (standardHasChanged)
                    {
                        // set spot set settings
                        foreach (Guid currentPrinterKey in workflow.WFPrinterSettings.Keys)
                        {
                            // set spot set context
                            SetWFSpotSetSettings(workflow, currentPrinterKey);
                        }
                        // Leaves the printer loop entirely. No calibration is changed and no
                        // SyncDictionary call runs inside the loop, although the final sync at the
                        // end of the method still runs.
                        break;
                    }
                    else if (workflow.CurrentWorkflowState == WorkflowState.EditSourceSession)
                    {
                        // In EditSourceSession every printer entry is parked and removed, so each
                        // installed printer is added again with fresh properties below.
                        foreach (KeyValuePair<Guid, IWFPrinterProperties> wfPrinter in workflow.WFPrinterSettings)
                            temporaryInUsedPrintersSettings.Add(wfPrinter);
                        workflow.WFPrinterSettings.Clear();
                    }
                }

                // start with inuse priner and his setting
                bool foundPaper = false;

                // Pass 0 accepts only the printer's previous detail; pass 1 accepts any child
                // detail. If there was no previous detail, i is bumped to 1 at once. Example:
                // detailID empty gives one pass over all children; detailID set but not matched
                // gives two passes.
                for (int i = 0; i < 2; i++)
                {
                    // prepare filtering
                    if (i == 0 && detailID == Guid.Empty)
                        i++;

                    // iterate child
                    foreach (StandardDetail childStandardDetail in childArray.OrderBy(x => x.ActivationStatus))
                    {
                        // handle only suggested details or old chosen detail
                        if (!CheckDetailID(i, childStandardDetail.ID, detailID))
                            continue;

                        // A printer without workflow settings is added here, unless the workflow
                        // is being edited from the printer side.
                        if (!workflow.WFPrinterSettings.ContainsKey(printer.PrinterID))
                        {
                            // opened session edit source printer, printers are available but not every printer will have an setting. Possible background color defition required.
                            // Skip printer auto detection
                            if (workflow.CurrentWorkflowState == WorkflowState.EditSourcePrinter)
                            {
                                // Setting foundPaper without adding properties ends the pass loop
                                // and skips SetDefaultCalibration, so in EditSourcePrinter a
                                // printer without settings stays without them.
                                foundPaper = true;
                                continue;
                            }
                            else if (workflow.CurrentWorkflowState == WorkflowState.EditSourceAL)
                            {
                                // In EditSourceAL a printer added here is recorded so its InUse is
                                // reset to false after the loop.
                                newPrinterAddedToWfByStandard.Add(printer.PrinterID);
                            }

                            //add workflow printer properties
                            result = _cpSystem.WorkflowManager.AddWorkflowPrinterProperties(workflow, printer.PrinterID);

                            // A failed add returns at once. Printers handled earlier keep their
                            // new settings, and the caller still restores the backgrounds.
                            if (!result.Succeeded)
                                return result;

                            //materials xml
                            workflow.WFPrinterSettings[printer.PrinterID].CalibrationSet.PrinterAdvanced = printer.GetJobSettingsXml();
                        }

                        // set standard detail ID
                        workflow.WFPrinterSettings[printer.PrinterID].ProofStandardDetailID = childStandardDetail.ID;
                        // set color process standard
                        workflow.WFPrinterSettings[printer.PrinterID].RelatedColorProcess.SetFromStandardDetail(_cpSystem.SystemPools.StdPool, childStandardDetail.ID, null);

                        // get old ALCalibrationType
                        Guid oldALPrintType = Guid.Empty;

                        // Previous binding ID of this printer, or Guid.Empty for a printer that
                        // had none.
                        if (oldPrinterALPrintTypeRelations.ContainsKey(printer.PrinterID))
                            oldALPrintType = oldPrinterALPrintTypeRelations[printer.PrinterID];

                        // get calibration
                        if (!oldPaperRelationMedia.ContainsKey(printer.PrinterID))
                        {
                            // A printer met for the first time takes its paper type and size from
                            // its current media, so the lookups below always find a key.
                            oldPaperRelationMedia.Add(printer.PrinterID, printer.Media.PaperType);
                            oldPaperRelationSize.Add(printer.PrinterID, printer.Media.PaperSize);
                        }

                        // Picks the default calibration-container binding for this detail, printer
                        // type and paper. The old binding ID is passed in so it can be chosen
                        // again.
                        CP.CaliContainers.CaliContainer.Binding aLBinding = StandardTools.GetDefaultBindingForDetail(
                            _cpSystem.SystemPools.CaliContainers,
                            childStandardDetail, oldALPrintType, printer.PrinterTypeID,
                            oldPaperRelationMedia[printer.PrinterID]);

                        if (aLBinding != null)
                        {
                            // Filled by GetPrinterCalibration and passed on to
                            // SetCalibrationBinding together with the binding finally chosen.
                            PrinterCali tmpPrinterCali;
                            //if current printer calibration does not exist, try to get from old paper calibration
                            if (false == _cpSystem.SystemPools.PrinterPool.GetPrinterCalibration(printer.PrinterID,
                                    aLBinding, out tmpPrinterCali))
                            {
                                //get default binding for media
                                CP.CaliContainers.CaliContainer.Binding aLBindingMedia = StandardTools.GetDefaultBindingForDetail(
                                    _cpSystem.SystemPools.CaliContainers,
                                    childStandardDetail, oldALPrintType, printer.PrinterTypeID,
                                    printer.Media.PaperType);
                                // If the printer has no calibration for the stored paper's
                                // binding, the binding for the paper currently in the printer is
                                // used instead. When that lookup also returns null, the first
                                // binding is kept.
                                if (aLBindingMedia != null)
                                    aLBinding = aLBindingMedia;
                            }

                            if (aLBinding != null)
                            {
                                // MediaID follows the chosen binding's paper type, while the paper
                                // size keeps the old or the first-seen value.
                                workflow.WFPrinterSettings[printer.PrinterID].MediaID = aLBinding.PaperType;
                                workflow.WFPrinterSettings[printer.PrinterID].PaperSize = oldPaperRelationSize[printer.PrinterID];
                                // set default calibration of binding
                                result = workflow.WFPrinterSettings[printer.PrinterID].CalibrationSet.SetCalibrationBinding(aLBinding, tmpPrinterCali);

                                // An error in the Error_NoTraceLog category does not stop
                                // processing: the paper still counts as found. Any other failure
                                // returns at once.
                                if (!result.Succeeded && result.Category != QuarorioResultCategory.Error_NoTraceLog)
                                    return result;

                                foundPaper = true;
                            }
                        }

                        // The first detail that produced a binding ends the detail loop. The check
                        // after the loop then ends the pass loop as well.
                        if (foundPaper)
                            break;
                    }

                    if (foundPaper)
                        break;
                }

                // No detail gave a usable binding, so the printer falls back to the first
                // non-deactivated calibration container of the standard. Passing true lets
                // SetDefaultCalibration add the printer entry first.
                if (!foundPaper)
                {
                    SetDefaultCalibration(workflow, selectedStandard, true, printer.PrinterID, printer.PrinterTypeID);
                }

                // SetDefaultCalibration may have returned without adding the printer, so spot sets
                // are set only when an entry exists.
                if (workflow.WFPrinterSettings.ContainsKey(printer.PrinterID))
                {
                    // set spot set context
                    result = SetWFSpotSetSettings(workflow, printer.PrinterID);
                    if (!result.Succeeded)
                        return result;
                }

                // synchronize cache with properties
                result = SyncDictionary(workflow);
                // The workflow is synchronised after each printer, so any failure can only come
                // from the steps above it.
                if (!result.Succeeded)
                    return result;

                possibleStandardChange = false;
            }

            // Only EditSourceSession parked settings. The rebuilt entries get their resolution,
            // antialiasing and paper settings back, while the calibration comes from the rebuild.
            if (workflow.CurrentWorkflowState == WorkflowState.EditSourceSession)
            {
                if (temporaryInUsedPrintersSettings.Count > 0)
                {
                    foreach (KeyValuePair<Guid, IWFPrinterProperties> prtrProp in temporaryInUsedPrintersSettings)
                    {
                        if (workflow.WFPrinterSettings.ContainsKey(prtrProp.Key))
                        {
                            // calibration properties were not backuped
                            workflow.WFPrinterSettings[prtrProp.Key].CurrentResolutionUnit = prtrProp.Value.CurrentResolutionUnit;

                            // other printer properties
                            workflow.WFPrinterSettings[prtrProp.Key].Resolution = prtrProp.Value.Resolution;
                            workflow.WFPrinterSettings[prtrProp.Key].UseAntialiasing = prtrProp.Value.UseAntialiasing;
                            workflow.WFPrinterSettings[prtrProp.Key].AntialiasingQuality = prtrProp.Value.AntialiasingQuality;
                            workflow.WFPrinterSettings[prtrProp.Key].CurrentAntialiasingFilter = prtrProp.Value.CurrentAntialiasingFilter;
                            workflow.WFPrinterSettings[prtrProp.Key].PaperSettings = prtrProp.Value.PaperSettings;
                       }
                    }
                    // The parked entries are no longer needed once copied back.
                    temporaryInUsedPrintersSettings.Clear();
                }
            }

            //set pinter inuse property for printers which were inUse only because of standard change
            foreach (Guid prtrID in newPrinterAddedToWfByStandard)
            {
                // Printers listed here (not in use on entry, or added during EditSourceAL) have
                // their InUse forced off, even if the rebuild switched it on.
                if (workflow.WFPrinterSettings.ContainsKey(prtrID))
                    workflow.WFPrinterSettings[prtrID].InUse = false;
            }
            //For multiple session there must be used current standard
            //No need to get standard from DB
            CP.Standard.Standard currentStd = _cpSystem.SystemPools.StdPool.GetStandard(workflow.ColorManagementSettings.ProofStandardID);
            // Reads the standard again through the pool by the ID that may have been replaced
            // earlier. A null here ends the run with an error, after all printers were already
            // rebuilt.
            if (currentStd == null)
            {
                Trace(TraceLevels.Error, "SetColorProcessProperties: GetStandard() failed.");
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException());
            }
            // Set Standard attributes for color process
            //keep the standard name of the current standard, so the show report email names it also after a printer change in the advanced session.
            workflow.ColorManagementSettings.ColorProcess.StandardName = currentStd.Name;

            // Set the color process attributes for in use related printers
            foreach (KeyValuePair<Guid, IWFPrinterProperties> wfPrinterSettings in workflow.WFPrinterSettings)
            {
                // Printers that are not in use only take the workflow's proof type.
                if (!wfPrinterSettings.Value.InUse)
                {
                    wfPrinterSettings.Value.RelatedColorProcess.ProofType = workflow.ColorManagementSettings.ColorProcess.ProofType;
                }
                else if (backupInUsedPrtrID.Contains(wfPrinterSettings.Key))
                {
                    // In-use printers that were present on entry get the standard name, and then
                    // the profile name of their proof detail is checked against it.
                    wfPrinterSettings.Value.RelatedColorProcess.StandardName = currentStd.Name;
                    // get standard info 
                    Guid standID;
                    string profileName;
                    int profileType;
                    string filter = string.Empty;

                    _cpSystem.SystemPools.StdPool.GetStandardDetailInfo(
                        wfPrinterSettings.Value.ProofStandardDetailID,
                        out standID, out profileName,
                        out profileType, out filter);

                    // Example: a standard named A whose detail reports profile name B makes the
                    // printer not in use. Its proof type is then left unchanged.
                    if (!profileName.Equals(wfPrinterSettings.Value.RelatedColorProcess.StandardName))
                    {
                        wfPrinterSettings.Value.InUse = false;
                        continue;
                    }

                    // Color process is not set from standard detail as result of to many corrections above
                    // Set proof type from standard detail to prevent overwriting of user choice -> SetController::SetColorProcess
                    if (workflow.ColorManagementSettings.ColorProcess.ProofType == 0)
                    {
                        // When the workflow proof type is 0, it is taken from the detail's profile
                        // type. An MXN profile without the ExclusiveProfiling license gets 1
                        // instead. The chained assignment also sets the workflow value, so later
                        // printers in this loop see a non-zero proof type and simply copy it.
                        if (wfPrinterSettings.Value.RelatedColorProcess.TypeOfProfile == ProfileType.MxnProfile &&
                            !_cpSystem.ProductInfo.IsLicenseAvailable(Licenses.ExclusiveProfiling))
                        {
                            // Remove recently added TypeOfProfile.MXN setting and seet type to default.
                            wfPrinterSettings.Value.RelatedColorProcess.ProofType = (workflow.ColorManagementSettings.ColorProcess.ProofType = 1);
                        }
                        else
                            wfPrinterSettings.Value.RelatedColorProcess.ProofType = (workflow.ColorManagementSettings.ColorProcess.ProofType = profileType);
                    }
                    else
                        wfPrinterSettings.Value.RelatedColorProcess.ProofType = workflow.ColorManagementSettings.ColorProcess.ProofType;

                    // A mismatch is only traced, and the loop carries on.
                    if (wfPrinterSettings.Value.RelatedColorProcess.StandardDetailID != wfPrinterSettings.Value.ProofStandardDetailID)
                        Trace(TraceLevels.Error, "SetColorProcessProperties: Standard details IDs are not the same.");
                }
            }

            // synchronize cache with properties
            result = SyncDictionary(workflow);

            // The result of the final synchronisation is what the method returns.
            return result;
        }
     
        /// <summary>
        /// Updates one printer's spot sets. It works out the old item list, fetches the spot sets
        /// its container offers, lets ReloadSpotSets combine them, and writes the outcome into the
        /// printer's SpotSetItems.
        /// </summary>
        protected IQuarorioResult SetWFSpotSetSettings(WorkflowDef workflow, Guid currentPrinterID)
        {
            // The calibration set's printer type and container ID select which spot sets are
            // available to this printer.
            Guid containerTypeID = workflow.WFPrinterSettings[currentPrinterID].CalibrationSet.PrinterTypeID;
            Guid calibrationMaterialID = workflow.WFPrinterSettings[currentPrinterID].CalibrationSet.CaliContainerID;

            // The old items default to the printer's current spot sets. They are replaced by the
            // snapshot from BackupSpotSetContext only when the container ID is still the same.
            // Example: same container, so the user's earlier order and activation come back;
            // changed container, so the current items are used.
            List<ISpotSetItem> prepareSpotSetItemListHelperList = _cpSystem.SpotSetTool.PrepareSpotSetItemList(workflow.WFPrinterSettings[currentPrinterID].SpotSetItems);
            if (_oldPrtrCaliSpotRelation.ContainsKey(currentPrinterID))
            {
                if (_oldPrtrCaliSpotRelation[currentPrinterID].Key == workflow.WFPrinterSettings[currentPrinterID].CalibrationSet.CaliContainerID)
                    prepareSpotSetItemListHelperList = _cpSystem.SpotSetTool.PrepareSpotSetItemList(_oldPrtrCaliSpotRelation[currentPrinterID].Value);
            }

            //Get available list of printer spot sets
            // get available spot set list
            List<ISpotSetItem> availableSpotSetItemList = _cpSystem.SpotSetTool.GetAvailableSpotSetsNotDeactivated(
                containerTypeID, calibrationMaterialID,
                workflow.WFPrinterSettings[currentPrinterID].SpotSetItems,
                _cpSystem.SystemPools.SpotColorPool, null, null);

            // Reload spot sets
            List<ISpotSetItem> reloadedSpotSetItems = ReloadSpotSets(workflow.CurrentWorkflowState, currentPrinterID, prepareSpotSetItemListHelperList, availableSpotSetItemList);

            // update workflow spot set items
            if (!SpotSetItem.Merge(reloadedSpotSetItems, workflow.WFPrinterSettings[currentPrinterID].SpotSetItems))
            {
                //can not be mearge
                workflow.WFPrinterSettings[currentPrinterID].SpotSetItems = reloadedSpotSetItems;
            }
            // Merge returning false makes the reloaded list replace the printer's items outright.
            // The method itself always reports success.
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Pass 0 lets through only the detail equal to the previous one; every later pass lets
        /// through all details. Example: c_try 0 with different IDs returns false, c_try 1 returns
        /// true.
        /// </summary>
        protected bool CheckDetailID(int c_try, Guid stdDetailID1, Guid stdDetailID2)
        {
            // handle only suggested details or old chosen detail
            if (c_try == 0 && stdDetailID1 != stdDetailID2)
                return false;

            return true;
        }

        /// <summary>
        /// Hands the workflow to SyncReflector.DoSync and always reports success, so callers'
        /// failure checks on this result never fire.
        /// </summary>
        protected IQuarorioResult SyncDictionary(WorkflowDef workflow)
        {
            SyncReflector.DoSync(workflow);
            return QuarorioResultFactory.GetSuccess();
        }

        #region Set Custom color process properties
        /// <summary>
        /// Builds a fresh printer entry for each installed printer under a custom, standard-free
        /// colour process. It carries over resolution, paper and calibration from the old entries,
        /// then sets default or custom calibrations and spot sets.
        /// </summary>
        private IQuarorioResult SetCustomColorProcessProperties(WorkflowDef workflow)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            // make temporary copy of workflow printer settings
            IDictionary<Guid, IWFPrinterProperties> tempTempPrinterSettings = new Dictionary<Guid, IWFPrinterProperties>();
            // Keeps the old entry objects reachable by printer ID, because WFPrinterSettings is
            // cleared below and the old values are copied from here.
            foreach (KeyValuePair<Guid, IWFPrinterProperties> printerSettings in workflow.WFPrinterSettings)
                tempTempPrinterSettings.Add(printerSettings.Key, printerSettings.Value);

            // change values in the color process of workflow
            workflow.ColorManagementSettings.ColorProcess.StandardDetailID = Guid.Empty;
            // The custom name comes from localized resources. VisitWorkflow later clears
            // StandardDetailID, so it saves and restores this name around that step.
            workflow.ColorManagementSettings.ColorProcess.StandardName
                = Resources.CustomStandardName;
            workflow.ColorManagementSettings.ColorProcess.TypeOfProfile
                = workflow.ColorManagementSettings.ColorProcess.TypeOfProfile;

            // InUse flags on entry. Installed printers missing from this map become not in use.
            Dictionary<Guid, bool> inUseSettings = new Dictionary<Guid, bool>();
            foreach (KeyValuePair<Guid, IWFPrinterProperties> printerSettings in workflow.WFPrinterSettings)
                inUseSettings.Add(printerSettings.Key, printerSettings.Value.InUse);

            IList<CP.Standard.Standard> availableStandards; // all available standards
            IList<CP.Printer.PrinterBase> installedPrinters; // all installed printers
            WorkflowColorProcessTool.GetStandardsAndInstalledPrinters(
                _cpSystem.SystemPools.StdPool,
                _cpSystem.SystemPools.PrinterPool,
                false,
                out availableStandards,
                out installedPrinters);

            // save preview printers
            Dictionary<Guid, IWFPrinterProperties> previouslyPrintersSetting = new Dictionary<Guid, IWFPrinterProperties>();

            // A fresh entry is created for every installed printer before the workflow is touched.
            // A failure returns while WFPrinterSettings is still intact, but after the
            // colour-process name and detail ID have already been changed.
            foreach (PrinterBase printer in installedPrinters)
            {
                IWFPrinterProperties wfPrinterPropertiesClon;
                result = _cpSystem.WorkflowManager.CreateWorkflowPrinterProperties(printer.PrinterID, out wfPrinterPropertiesClon);
                if (!result.Succeeded)
                    return result;

                previouslyPrintersSetting.Add(printer.PrinterID, wfPrinterPropertiesClon);
            }

            //remove printer properties from workflow which are no longer supported by standard
            workflow.WFPrinterSettings.Clear();

            // Printers that are not installed are dropped here, because only the fresh entries are
            // added back.
            foreach (KeyValuePair<Guid, IWFPrinterProperties> prv in previouslyPrintersSetting)
            {
                workflow.AddWorkflowPrinterProperties(prv.Key, prv.Value);
            }

            // delete printer profiles which are not equal to printers of the selected standard
            foreach (PrinterBase printer in installedPrinters)
            {
                // Cannot miss, because every installed printer was just added above.
                IWFPrinterProperties wfPrinter = workflow.WFPrinterSettings[printer.PrinterID];

                if (inUseSettings.ContainsKey(printer.PrinterID))
                    wfPrinter.InUse = inUseSettings[printer.PrinterID];//printer is not in used printers list, but it is still inUse because standard was changed
                else
                    wfPrinter.InUse = false;

                // Custom printers have no standard detail. Each gets its own ColorProcessStandard
                // built from the workflow's colour process.
                wfPrinter.ProofStandardDetailID = Guid.Empty;

                // set empty color process with name: Custom
                ColorProcessStandard cpStdCustom = new ColorProcessStandard(workflow.ColorManagementSettings.ColorProcess);

                wfPrinter.RelatedColorProcess = cpStdCustom;

                // Defaults to the printer's loaded media. Later steps overwrite it with the old
                // entry's paper type whenever an old entry exists.
                Guid paperType = printer.Media.PaperType;
                string costumCalibration = string.Empty;

                IWFPrinterProperties oldPrinterSettings = null;
                // Printers that had an entry keep their resolution, paper, advanced job settings
                // and antialiasing.
                if (tempTempPrinterSettings.TryGetValue(printer.PrinterID, out oldPrinterSettings))
                {
                    wfPrinter.Resolution = oldPrinterSettings.Resolution;
                    wfPrinter.PaperSettings = oldPrinterSettings.PaperSettings;
                    wfPrinter.PaperSize = oldPrinterSettings.PaperSize;
                    wfPrinter.CalibrationSet.PrinterAdvanced = oldPrinterSettings.CalibrationSet.PrinterAdvanced;

                    wfPrinter.UseAntialiasing = oldPrinterSettings.UseAntialiasing;
                    wfPrinter.AntialiasingQuality = oldPrinterSettings.AntialiasingQuality;
                    wfPrinter.CurrentAntialiasingFilter = oldPrinterSettings.CurrentAntialiasingFilter;

                    // A custom calibration carries its own paper type, calibration, hardware,
                    // settings, ICC and spot sets. The printer type is taken from the installed
                    // printer.
                    if (oldPrinterSettings.CalibrationSet.IsCustom)
                    {
                        paperType = oldPrinterSettings.CalibrationSet.PaperTypeID;
                        costumCalibration = oldPrinterSettings.CalibrationSet.Calibration;

                        wfPrinter.CalibrationSet.PaperTypeID = paperType;
                        wfPrinter.SpotSetItems = oldPrinterSettings.SpotSetItems;
                        wfPrinter.CalibrationSet.Hardware = oldPrinterSettings.CalibrationSet.Hardware;
                        wfPrinter.CalibrationSet.Settings = oldPrinterSettings.CalibrationSet.Settings;
                        wfPrinter.CalibrationSet.PrinterTypeID = printer.PrinterTypeID;
                        wfPrinter.CalibrationSet.PrinterICC = oldPrinterSettings.CalibrationSet.PrinterICC;
                    }
                    else
                    {
                        // set material calibration
                        paperType = oldPrinterSettings.CalibrationSet.PaperTypeID;
                        // A container-based calibration only carries the container and binding
                        // IDs. The calibration itself is chosen again below.
                        wfPrinter.CalibrationSet.CaliContainerID = oldPrinterSettings.CalibrationSet.CaliContainerID;
                        wfPrinter.CalibrationSet.CaliContainerBindingID = oldPrinterSettings.CalibrationSet.CaliContainerBindingID;
                    }
                }
                else
                {
                    // A printer new to the workflow starts from its own job settings.
                    wfPrinter.CalibrationSet.PrinterAdvanced = printer.GetJobSettingsXml();
                }

                wfPrinter.MediaID = paperType;

                // Only non-custom printers get a default calibration and recomputed spot sets.
                // Custom ones keep the copied calibration and spot-set items.
                if (oldPrinterSettings == null || oldPrinterSettings.CalibrationSet.IsCustom == false)
                {
                    // set the best default calibration if any valid binding between
                    // ALCalibration, Paper type and printer type exists
                    result = wfPrinter.CalibrationSet.SetDefaultCalibrationSystemNotDeactivated(
                        _cpSystem.SystemPools.PrinterPool,
                        _cpSystem.SystemPools.CaliContainers, paperType, printer.PrinterID);

                    // A warning counts as acceptable. A real failure falls back to a custom
                    // calibration for the printer type and paper, and returns only if that
                    // fallback also fails.
                    if (!result.Succeeded && !result.IsWarning)
                    {
                        // set default calibration
                        result = wfPrinter.CalibrationSet.SetCustomCalibration(
                            printer.PrinterTypeID, paperType, printer.PrinterID);

                        if (!result.Succeeded)
                            return result;
                    }

                    // set spot set context
                    result = SetWFSpotSetSettings(workflow, printer.PrinterID);
                    // Spot-set failures stop processing, but the current SetWFSpotSetSettings
                    // always reports success.
                    if (!result.Succeeded)
                        return result;
                }

                // The saved custom calibration text is applied last, after the calibration-set
                // fields were copied.
                if (false == String.IsNullOrEmpty(costumCalibration))
                    wfPrinter.CalibrationSet.Calibration = costumCalibration;

            }

            // set proof type to relative when icc profile is missing
            var proofType = workflow.ColorManagementSettings.ColorProcess.ProofType;
            // Example: an MX or MXN profile with an empty DotProofProfile and proof type 0 gets 1.
            // ICC profiles and non-zero types are left unchanged.
            switch (workflow.ColorManagementSettings.ColorProcess.TypeOfProfile)
            {
                case ProfileType.MxProfile:
                    if (String.IsNullOrEmpty(((IMX)
                        workflow.ColorManagementSettings.ColorProcess.UsedProfile).DotProofProfile) &&
                        proofType == 0)
                        proofType = 1;
                    break;
                case ProfileType.MxnProfile:
                    if (String.IsNullOrEmpty(((IMXN)
                        workflow.ColorManagementSettings.ColorProcess.UsedProfile).DotProofProfile) &&
                        proofType == 0)
                        proofType = 1;
                    break;
            }
            workflow.ColorManagementSettings.ColorProcess.ProofType = proofType;

            // Set the color process attributes for related printers
            foreach (KeyValuePair<Guid, IWFPrinterProperties> wfPrinterSettings in workflow.WFPrinterSettings)
            {
                // Every printer gets the custom name and the final proof type. Their detail IDs
                // are Guid.Empty, so a mismatch here is only traced.
                wfPrinterSettings.Value.RelatedColorProcess.StandardName
                    = workflow.ColorManagementSettings.ColorProcess.StandardName;
                wfPrinterSettings.Value.RelatedColorProcess.ProofType
                    = workflow.ColorManagementSettings.ColorProcess.ProofType;

                if (wfPrinterSettings.Value.RelatedColorProcess.StandardDetailID != wfPrinterSettings.Value.ProofStandardDetailID)
                    Trace(TraceLevels.Error, "SetCustomColorProcessProperties: Standard details IDs are not the same.");
            }

            // synchronize cache with properties
            result = SyncDictionary(workflow);

            // The result of the synchronisation is returned, whatever earlier warnings there were.
            return result;
        }
        #endregion

        // set preprocessing settings
        private IQuarorioResult SetPreprocessingProperties(WorkflowDef workflow)
        {
            // Fills empty print-condition ICC file names, copies them into each preprocess output
            // profile, and mirrors CT settings into LW when UseLWasCT is set.
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            //Color Translation
            if (workflow.ColorManagementSettings.CTPreprocessSet.CMYK.InUse || workflow.ColorManagementSettings.CTPreprocessSet.RGB.InUse ||
               workflow.ColorManagementSettings.CTPreprocessSet.Gray.InUse || workflow.ColorManagementSettings.CTPreprocessSet.LAB.InUse ||
               workflow.ColorManagementSettings.CTPreprocessSet.Multi.InUse)
            {
                // Names are filled only if at least one of the five CT conversions is in use.
                // Otherwise the existing names are simply spread to the output profiles below.
                string iccProfile = string.Empty;
                foreach (IWFPrinterProperties wfPrinProp in workflow.WFPrinterSettings.Values)
                {
                    // Takes the characterization profile for MX and MXN profiles, and the input
                    // profile for ICC profiles. Other profile types add nothing.
                    switch (wfPrinProp.RelatedColorProcess.TypeOfProfile)
                    {
                        case ProfileType.MxProfile:
                            iccProfile = ((IMX)wfPrinProp.RelatedColorProcess.UsedProfile).ICCCharacterizationProfile;
                            break;
                        case ProfileType.ICCProfile:
                            iccProfile = ((IICC)wfPrinProp.RelatedColorProcess.UsedProfile).InputProfile;
                            break;
                        case ProfileType.MxnProfile:
                            iccProfile = ((IMXN)wfPrinProp.RelatedColorProcess.UsedProfile).ICCCharacterizationProfile;
                            break;
                    }

                    // Only empty names are filled, so a file name the user already chose is never
                    // overwritten.
                    if (!string.IsNullOrEmpty(iccProfile) && string.IsNullOrEmpty(workflow.ColorManagementSettings.CTPreprocessSet.PrintConditionICCFileName))
                        workflow.ColorManagementSettings.CTPreprocessSet.PrintConditionICCFileName = iccProfile;

                    if (!string.IsNullOrEmpty(iccProfile) && string.IsNullOrEmpty(workflow.ColorManagementSettings.LWPreprocessSet.PrintConditionICCFileName))
                        workflow.ColorManagementSettings.LWPreprocessSet.PrintConditionICCFileName = iccProfile;

                    // The first printer in dictionary order that yields a non-empty profile
                    // decides the name for both sets.
                    if (!string.IsNullOrEmpty(iccProfile))
                        break;
                }

                // If no printer supplied a name, the workflow's own colour process is used, with
                // the same profile-type rules.
                if (string.IsNullOrEmpty(workflow.ColorManagementSettings.CTPreprocessSet.PrintConditionICCFileName))
                {
                    switch (workflow.ColorManagementSettings.ColorProcess.TypeOfProfile)
                    {
                        case ProfileType.MxProfile:
                            IMX mx = (IMX)workflow.ColorManagementSettings.ColorProcess.UsedProfile;
                            workflow.ColorManagementSettings.CTPreprocessSet.PrintConditionICCFileName = mx.ICCCharacterizationProfile;
                            break;
                        case ProfileType.ICCProfile:
                            IICC icc = (IICC)workflow.ColorManagementSettings.ColorProcess.UsedProfile;
                            workflow.ColorManagementSettings.CTPreprocessSet.PrintConditionICCFileName = icc.InputProfile;
                            break;
                        case ProfileType.MxnProfile:
                            IMXN mxn = (IMXN)workflow.ColorManagementSettings.ColorProcess.UsedProfile;
                            workflow.ColorManagementSettings.CTPreprocessSet.PrintConditionICCFileName = mxn.ICCCharacterizationProfile;
                            break;
                    }
                }
                //Line Width
                if (string.IsNullOrEmpty(workflow.ColorManagementSettings.LWPreprocessSet.PrintConditionICCFileName))
                {
                    // Same fallback for the line-width set, filled independently of the CT set.
                    switch (workflow.ColorManagementSettings.ColorProcess.TypeOfProfile)
                    {
                        case ProfileType.MxProfile:
                            IMX mx = (IMX)workflow.ColorManagementSettings.ColorProcess.UsedProfile;
                            workflow.ColorManagementSettings.LWPreprocessSet.PrintConditionICCFileName = mx.ICCCharacterizationProfile;
                            break;
                        case ProfileType.ICCProfile:
                            IICC icc = (IICC)workflow.ColorManagementSettings.ColorProcess.UsedProfile;
                            workflow.ColorManagementSettings.LWPreprocessSet.PrintConditionICCFileName = icc.InputProfile;
                            break;
                        case ProfileType.MxnProfile:
                            IMXN mxn = (IMXN)workflow.ColorManagementSettings.ColorProcess.UsedProfile;
                            workflow.ColorManagementSettings.LWPreprocessSet.PrintConditionICCFileName = mxn.ICCCharacterizationProfile;
                            break;
                    }
                }
            }
            // Update printing condition settings
            IColorPreprocess ctProcessCMYK = workflow.ColorManagementSettings.CTPreprocessSet.CMYK;
            IColorPreprocess ctProcessRGB = workflow.ColorManagementSettings.CTPreprocessSet.RGB;
            IColorPreprocess ctProcessGray = workflow.ColorManagementSettings.CTPreprocessSet.Gray;
            // The chained assignment gives all five CT conversions (CMYK, RGB, Gray, LAB, Multi)
            // the CT print-condition file as output profile.
            workflow.ColorManagementSettings.CTPreprocessSet.LAB.OutputProfileICC = workflow.ColorManagementSettings.CTPreprocessSet.Multi.OutputProfileICC =
                ctProcessGray.OutputProfileICC = ctProcessRGB.OutputProfileICC = ctProcessCMYK.OutputProfileICC = workflow.ColorManagementSettings.CTPreprocessSet.PrintConditionICCFileName;

            IColorPreprocess lwProcessCMYK = workflow.ColorManagementSettings.LWPreprocessSet.CMYK;
            IColorPreprocess lwProcessRGB = workflow.ColorManagementSettings.LWPreprocessSet.RGB;
            IColorPreprocess lwProcessGray = workflow.ColorManagementSettings.LWPreprocessSet.Gray;
            // Same for the five LW conversions, using the LW print-condition file as it is at this
            // point.
            workflow.ColorManagementSettings.LWPreprocessSet.LAB.OutputProfileICC = workflow.ColorManagementSettings.LWPreprocessSet.Multi.OutputProfileICC =
                lwProcessGray.OutputProfileICC = lwProcessRGB.OutputProfileICC = lwProcessCMYK.OutputProfileICC = workflow.ColorManagementSettings.LWPreprocessSet.PrintConditionICCFileName;

            // When LW is to follow CT, the conversion type and print-condition file are copied
            // over, the output profiles are set again, and then each LW conversion copies its CT
            // counterpart field by field.
            if (workflow.ColorManagementSettings.UseLWasCT)
            {
                workflow.ColorManagementSettings.LWPreprocessSet.CurrentConversionType = workflow.ColorManagementSettings.CTPreprocessSet.CurrentConversionType;
                workflow.ColorManagementSettings.LWPreprocessSet.PrintConditionICCFileName = workflow.ColorManagementSettings.CTPreprocessSet.PrintConditionICCFileName;

                IColorPreprocess lwProcessCMYK1 = workflow.ColorManagementSettings.LWPreprocessSet.CMYK;
                IColorPreprocess lwProcessRGB1 = workflow.ColorManagementSettings.LWPreprocessSet.RGB;
                IColorPreprocess lwProcessGray1 = workflow.ColorManagementSettings.LWPreprocessSet.Gray;
                workflow.ColorManagementSettings.LWPreprocessSet.LAB.OutputProfileICC = workflow.ColorManagementSettings.LWPreprocessSet.Multi.OutputProfileICC =
                    lwProcessGray1.OutputProfileICC = lwProcessRGB1.OutputProfileICC = lwProcessCMYK1.OutputProfileICC = workflow.ColorManagementSettings.LWPreprocessSet.PrintConditionICCFileName;

                //Copy conversion CT to LW
                Dictionary<IColorPreprocess, IColorPreprocess> ctToLwDict = new Dictionary<IColorPreprocess, IColorPreprocess>();
                // Each LW conversion object is paired with the CT conversion of the same colour
                // space. The loop below writes the CT values into the LW object.
                ctToLwDict.Add(workflow.ColorManagementSettings.LWPreprocessSet.CMYK, workflow.ColorManagementSettings.CTPreprocessSet.CMYK);
                ctToLwDict.Add(workflow.ColorManagementSettings.LWPreprocessSet.RGB, workflow.ColorManagementSettings.CTPreprocessSet.RGB);
                ctToLwDict.Add(workflow.ColorManagementSettings.LWPreprocessSet.Gray, workflow.ColorManagementSettings.CTPreprocessSet.Gray);
                ctToLwDict.Add(workflow.ColorManagementSettings.LWPreprocessSet.LAB, workflow.ColorManagementSettings.CTPreprocessSet.LAB);
                ctToLwDict.Add(workflow.ColorManagementSettings.LWPreprocessSet.Multi, workflow.ColorManagementSettings.CTPreprocessSet.Multi);

                foreach (KeyValuePair<IColorPreprocess, IColorPreprocess> dictCtToLw in ctToLwDict)
                {
                    dictCtToLw.Key.InputProfileICC = dictCtToLw.Value.InputProfileICC;
                    dictCtToLw.Key.InputProfileMX = dictCtToLw.Value.InputProfileMX;
                    dictCtToLw.Key.InUse = dictCtToLw.Value.InUse;
                    // The output profile copied here is the CT print-condition file set above, so
                    // LW ends up identical to CT.
                    dictCtToLw.Key.OutputProfileICC = dictCtToLw.Value.OutputProfileICC;
                    dictCtToLw.Key.RenderingIntent = dictCtToLw.Value.RenderingIntent;
                    dictCtToLw.Key.TypeOfProfile = dictCtToLw.Value.TypeOfProfile;
                    dictCtToLw.Key.UseEmbedded = dictCtToLw.Value.UseEmbedded;
                }
            }
            return result;
        }

        #endregion

        #region Spot Set Handling
        /// <summary>
        /// Reload spot sets
        /// </summary>
        private List<ISpotSetItem> ReloadSpotSets(WorkflowState wfState, Guid printerID, List<ISpotSetItem> oldItems, List<ISpotSetItem> newItems)
        {
            // The same list object that was passed in as newItems is sorted, renumbered and
            // returned.
            List<ISpotSetItem> REToReturn = newItems;

            ISpotSetTool spotsetTool = _cpSystem.SpotSetTool;
            // Per-printer cache, keyed by spot-set name, that lives in the spot-set tool. When it
            // is null, newItems is returned untouched.
            Dictionary<string, CP.SpotColors.ISpotSetItem> cache = spotsetTool.GetCache4WF(printerID);

            if (cache != null)
            {
                // Records whether the cache had any entries before this call. Only an empty cache
                // allows the default activation below.
                bool cache_wasnt_empty = true;
                if (cache.Count <= 0)
                {
                    cache_wasnt_empty = false;
                }
                // copy new items into cache
                if (newItems != null)
                {
                    foreach (ISpotSetItem item in newItems)
                    {
                        // check if new item already exits in cache
                        if (!cache.ContainsKey(item.Name))
                        {
                            // A new spot set not yet cached is stored as an inactive copy, so it
                            // starts switched off unless the old items or the default activation
                            // turn it on.
                            ISpotSetItem ssi = new SpotSetItem(item);
                            ssi.Active = false;// fresh added spotsets from calibration are not active from beginning of spotset process
                            cache.Add(item.Name, ssi);
                        }
                    }
                }

                // copy old items into cache
                bool activatePrtrDefaultSpotSets = false;
                if (null != oldItems &&
                    0 < oldItems.Count)
                {
                    // An old item that is already cached overrides the cached state, priority,
                    // index and gradation, so the user's last choice wins over the defaults.
                    foreach (ISpotSetItem item in oldItems)
                    {
                        if (!cache.ContainsKey(item.Name))
                        {
                            cache.Add(item.Name, new SpotSetItem(item));
                        }
                        else
                        {
                            cache[item.Name].Active = item.Active;
                            cache[item.Name].Priority = item.Priority;
                            cache[item.Name].Index = item.Index;
                            cache[item.Name].Gradation = item.Gradation;
                        }
                    }
                }
                else
                {
                    // activate default spot sets
                    if (wfState == WorkflowState.EditSourceSession)
                        activatePrtrDefaultSpotSets = true;
                }

                // copy from cache into new items to set active property and index resp. priority
                if (null != newItems)
                {
                    foreach (ISpotSetItem item in newItems)
                    {
                        if (cache.ContainsKey(item.Name))
                        {
                            // Example: an EditSourceSession with no old items and a cache that was
                            // empty on entry activates every new item; otherwise each item takes
                            // its cached Active flag.
                            if (activatePrtrDefaultSpotSets && !cache_wasnt_empty)
                            {
                                // if printer default spot sets are to be activated
                                item.Active = true;
                            }
                            else
                            {
                                item.Active = cache[item.Name].Active;
                            }


                            // When there are more new items than old ones, items present in the
                            // old list get their cached priority and index lowered by the old
                            // count plus one. Example: 2 old, 5 new, cached priority 4 gives 4 - 3
                            // = 1.
                            if (oldItems.Count < newItems.Count && IsInOldItems(oldItems, item.Name))
                            {
                                item.Priority = cache[item.Name].Priority - (oldItems.Count + 1);
                                item.Index = cache[item.Name].Index - (oldItems.Count + 1);
                            }
                            else
                            {
                                item.Priority = cache[item.Name].Priority;
                                item.Index = cache[item.Name].Index;
                            }
                            // Gradation always comes from the cache, whatever the priority rule
                            // above did.
                            item.Gradation = cache[item.Name].Gradation;
                        }
                    }
                }

                // sort priority
                newItems.Sort(new SpotColorPriorityComparer());

                // After sorting by priority and then index, the items are renumbered without gaps.
                if (null != newItems)
                {
                    // sort index
                    int index = 0;
                    foreach (ISpotSetItem item in newItems)
                    {
                        // Index starts at 0 and Priority at 1. Example: three sorted items get
                        // index 0, 1, 2 and priority 1, 2, 3.
                        item.Index = index;
                        item.Priority = index + 1;
                    
                        index++;
                    }
                }

            }

            return REToReturn;
        }

        /// <summary>
        /// A case-sensitive match on Name. Returns at the first hit, and returns false for an empty
        /// list.
        /// </summary>
        private bool IsInOldItems(List<ISpotSetItem> oldItems, String name)
        {
            foreach (ISpotSetItem item in oldItems)
            {
                if (item.Name == name)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Spot Set Comperator Helper class
        /// </summary>
        private class SpotColorPriorityComparer : IComparer<ISpotSetItem>
        {
            #region Members of IComparer<SpotSetItem>
            /// <summary>
            /// Orders ascending by Priority, and by Index when priorities are equal. Equal priority
            /// and index compare as 0, so List.Sort may leave such items in any order.
            /// </summary>
            public int Compare(ISpotSetItem x, ISpotSetItem y)
            {
                int rValue = 0;
                if (x == null && y == null)
                {
                    rValue = 0;
                }
                if (x == null)
                {
                    rValue = -1;
                }
                if (y == null)
                {
                    rValue = 1;
                }
                else if (x.Priority < y.Priority)
                {
                    rValue = -1;
                }
                else if (x.Priority > y.Priority)
                {
                    rValue = 1;
                }
                else if (x.Index < y.Index)
                {
                    rValue = -1;
                }
                else if (x.Index > y.Index)
                {
                    rValue = 1;
                }
                else
                {
                    rValue = 0;
                }
                return rValue;
            }

            #endregion
        }

        #endregion


        /// <summary>
        /// Writes the saved background back only for printers that still have an entry. Saved
        /// values for removed printers are discarded when the map is cleared.
        /// </summary>
        private void RestoreBackground(WorkflowDef workflow)
        {
            foreach (KeyValuePair<Guid, IWFPrinterProperties> hld in workflow.WFPrinterSettings)
            {
                if (_backgroundBackup.ContainsKey(hld.Key))
                {
                    hld.Value.BackgroundChannels = _backgroundBackup[hld.Key];
                }
            }

            // Clearing makes the map empty again, so BackupBackground can Add the same printer IDs
            // on the next run.
            _backgroundBackup.Clear();
        }

        /// <summary>
        /// Add throws on a duplicate key, so this relies on the map being empty, which
        /// RestoreBackground ensures after each run.
        /// </summary>
        private void BackupBackground(WorkflowDef workflow)
        {
            foreach (KeyValuePair<Guid, IWFPrinterProperties> hld in workflow.WFPrinterSettings)
            {
                _backgroundBackup.Add(hld.Key, hld.Value.BackgroundChannels);
            }
        }
        /// <summary>
        /// Stores each printer's container ID together with the item collection that SpotSetItems
        /// returns at this point.
        /// </summary>
        private void BackupSpotSetContext(WorkflowDef workflow)
        {
            foreach (KeyValuePair<Guid, IWFPrinterProperties> hld in workflow.WFPrinterSettings)
            {
                // Uses Add like the background backup, but nothing in this class clears this map.
                // A second run with the same printer IDs would make Add throw.
                _oldPrtrCaliSpotRelation.Add(hld.Key, new KeyValuePair<Guid, IEnumerable<CP.SpotColors.ISpotSetItem>>(hld.Value.CalibrationSet.CaliContainerID, hld.Value.SpotSetItems));
            }
        }

        /// <summary>
        /// Fallback when no detail gave a binding. It takes the standard's details for the printer
        /// type with an empty paper ID and sets detail, colour process, media and calibration from
        /// them.
        /// </summary>
        private void SetDefaultCalibration(IWorkflow workflow, Standard standard, bool addWfPrinterProperties, Guid printerId, Guid printerTypeId)
        {
            StandardDetail[] arstd = standard.GetDetails(
                printerTypeId,
                Guid.Empty);

            StandardDetail[] childArray;
            // Only details whose parent is the given standard are used. With none, the method
            // returns without adding the printer.
            if (arstd != null)
                childArray = Array.FindAll(arstd, d => d.ParentID == standard.ID);
            else
                childArray = new StandardDetail[0];

            // A failed add is not reported. The method simply returns, and the caller goes on with
            // the next printer.
            if (0 == childArray.Length)
                return;

            //add workflow printer properties
            if (addWfPrinterProperties && !_cpSystem.WorkflowManager.AddWorkflowPrinterProperties(workflow, printerId).Succeeded)
                return;

            // Save detail ID
            foreach (StandardDetail childStandardDetail in childArray)
            {
                // set standard detail ID
                workflow.WFPrinterSettings[printerId].ProofStandardDetailID = childStandardDetail.ID;

                // set color process standard
                workflow.WFPrinterSettings[printerId].RelatedColorProcess.SetFromStandardDetail(_cpSystem.SystemPools.StdPool, childStandardDetail.ID, null);

                //set materialTypeID by choosing default calibration because if no one of the Binding was found,
                //printer property MaterialTypeID will remain unsetted
                var caliContainers = childStandardDetail.GetCaliContainerCollection(_cpSystem.SystemPools.CaliContainers);
                // Each child detail overwrites the proof detail, colour process, media and
                // calibration set by the previous one, so the last child in childArray decides the
                // final values.
                List<CP.CaliContainers.CaliContainer> clist = caliContainers.GetCaliContainers();
                List<Guid> paperTypes = caliContainers.GetPaperTypesForPrinterType(printerTypeId);
                
                // Both a container and a paper type for this printer type are needed. The media is
                // always the first paper type returned.
                if (clist.Count > 0 && paperTypes.Count > 0)
                {
                    foreach (CP.CaliContainers.CaliContainer cal in clist)
                    {
                        // Deactivated containers are skipped. The first container whose default
                        // calibration succeeds without an error ends the search for this detail.
                        if (cal.ActivationStatus != ActivationStatus.Deactivated)
                        {
                            //use first avaliable paper type
                            workflow.WFPrinterSettings[printerId].MediaID = paperTypes[0];
                            //get valid binding and calibration for selected media
                            if (! workflow.WFPrinterSettings[printerId].CalibrationSet.SetDefaultCalibrationCaliContainerSystemNotDeactivated(
                                _cpSystem.SystemPools, cal,
                                printerTypeId, workflow.WFPrinterSettings[printerId].MediaID, printerId).IsError)
                                break;
                        }
                    }
                }
            }
        }
    }
}
