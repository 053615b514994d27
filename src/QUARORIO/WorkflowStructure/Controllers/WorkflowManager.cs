/*
 * Keeps the per-printer settings of workflows consistent with the rest of the system. It rewrites
 * a workflow's printer entries when a printer, an imposition proofer or the proof standard
 * changes, merges imported printer properties into existing entries, builds default printer
 * properties, runs visitors over workflow elements, reads file-format filters from database XML
 * and builds nesting templates. Every lookup goes through the ICPSystem passed in at creation,
 * which supplies the pools, the database and the system's own workflow manager. A standard change
 * runs in a fixed order: matching printers are detached, the rest are rebuilt by the color-process
 * visitor, and the detached entries are put back. Merge messages go through UpdateProgress, which
 * reports to _progress and to the protocol of _currentImportWorkflow when these are set.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;

using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CacheStructure.Controllers.Helper;
using QUARORIO.CP.Standard;
using QUARORIO.CP.SpotColors;
using QUARORIO.Tools;
using QUARORIO.Tools.XML;
using QUARORIO.Types;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Printer;
using QUARORIO.Db;
using QUARORIO.Caching;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Controls;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.Interfaces;
using QUARORIO.Interfaces.QuarorioResult;
using IQuarorioResult = QUARORIO.CPTypes.QuarorioResult.IQuarorioResult;
using QUARORIO.Nesting;
using QUARORIO.Workflow;
using QUARORIO.Workflow.Interfaces;
using BasicTools;
using BasicTools.Logging;
using BasicTools.XML;
using QUARORIO.CP.CaliContainers;

using QUARORIO.CacheStructure.Controllers;

namespace QUARORIO.WorkflowStructure.Controllers
{
	/// <summary>
	/// Manages workflow printer properties, standards and file format filters.
	/// </summary>
	[LogAttribute( "Workflow")]
	internal class WorkflowManager : TraceBase<WorkflowManager> , IWorkflowManager
	{
		/// <summary>
		/// Element names read from each Type node by InterpreteNativeTypesXML and
		/// InterpreteImageTypesXML. Both parsers use the same four names, so both database XML
		/// layouts must use them.
		/// </summary>
		const string TYPE_STR = "Type";
		const string ID_STR = "ID";
		const string NAME_STR = "Name";
		const string EXTENSION_STR = "Extension";

		#region Data Members
        
		/// <summary>
		/// Entry point to pools, database, defaults and managers. Nearly every method dereferences
		/// it, so an instance is only usable with a non-null system.
		/// </summary>
		ICPSystem _cpSystem = null;
		/// <summary>
		/// Workflow whose protocol receives UpdateProgress messages. While it is Guid.Empty,
		/// UpdateProgress writes no protocol entries.
		/// </summary>
		Guid _currentImportWorkflow = Guid.Empty;
		/// <summary>
		/// Progress sink used by UpdateProgress. While it is null, progress is neither shown nor
		/// cancellable, and the merge code skips the progress calls it guards.
		/// </summary>
		IProgress _progress = null;

        /// <summary>
        /// Key: Workflow ID
        /// </summary>
        Dictionary<Guid, List<ISpotSetItem>> _copyPasteSpotColorListCache = new Dictionary<Guid, List<ISpotSetItem>>();

        #endregion

		/// <summary>
		/// Stores the system reference without checking it. Create is the variant that rejects a
		/// null system.
		/// </summary>
		public WorkflowManager( ICPSystem cpSystem ) 
		{
            _cpSystem = cpSystem;
		}

        public static IWorkflowManager Create(ICPSystem cpSystem)
		{
		    // The instance is built before the null check, so a null system still runs the
		    // constructor; the instance is then dropped.
		    WorkflowManager obj = new WorkflowManager(cpSystem);

            // A null system yields null rather than an instance, so callers of Create must check
            // the return value.
            if (cpSystem is null)
            {
                return null;
            }
            obj._cpSystem = cpSystem;

			return obj;
		}

		#region Public Method

        /// <summary>
        /// Reports a licence problem only for OneColor and Multicolor hotfolders whose system lacks
        /// the StandardAPIHotfolders licence. Every other hotfolder type yields false.
        /// </summary>
        public bool DoWeHaveProblemWithStandardAPILicence(QUARORIO.Types.IHotfolder hf)
        {
            bool problemWithStandardAPILicence = false;
            // Any exception, for example from a null hotfolder or missing product info, is
            // swallowed, and the method then answers false.
            try
            {
                if (hf.HotfolderType == QUARORIO.Types.HotfolderType.OneColor || hf.HotfolderType == QUARORIO.Types.HotfolderType.Multicolor)
                {
                    if (!_cpSystem.ProductInfo.IsLicenseAvailable(Licenses.StandardAPIHotfolders))
                    {
                        problemWithStandardAPILicence = true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return problemWithStandardAPILicence;
        }

        /// <summary>
        /// Sets the Visitor for the workflow
        /// </summary>
        /// <param name="element">Workflowelement which will be visited</param>
        /// <returns>SystemCP.IQuarorioResult</returns>
        public IQuarorioResult VisitWorkflowConnection(IWorkflowElement element)
        {
            // A new visitor is created per call, so no visitor state carries over between calls.
            // The visitor's result is returned unchanged.
            WorkflowFileFilterVisitor visitor = new WorkflowFileFilterVisitor(_cpSystem);
            return visitor.Start(element);
        }

        /// <summary>
        /// Sets the Visitor for the workflow
        /// </summary>
        /// <param name="element">Workflowelement which will be visited</param>
        /// <returns>SystemCP.IQuarorioResult</returns>
        public IQuarorioResult VisitWorkflowStrips(IWorkflowElement element)
        {
            // Same pattern as VisitWorkflowConnection, but with the image add-ons visitor.
            WorkflowImageAddOnsVisitor visitor = new WorkflowImageAddOnsVisitor(_cpSystem);
            return visitor.Start(element);
        }

		/// <summary>
		/// Updates elements in work-flow regarding the impositionproofer printer
		/// </summary>
		/// <param name="printerID">ID of the impositionproofer-printer.</param>
        /// <param name="workflow"></param>
        /// <returns></returns>
		public IQuarorioResult UpdateWorkflowForChangedImpositionProofer(Guid printerID, ref IWorkflow workflow)
		{
			// Only the PrinterICC of the matching entry's calibration set is replaced, taken from
			// the imposition proofer's color management. A workflow without that printer is left
			// as it is and still reports success. The ref parameter is never reassigned.
			try
			{
				IQuarorioResult result = QuarorioResultFactory.GetSuccess();

                if (workflow.WFPrinterSettings.ContainsKey(printerID))
                {
                    workflow.WFPrinterSettings[printerID].CalibrationSet.PrinterICC = _cpSystem.ImpositionProoferManager.ImpositionProoferColorManagement.GetPrinterICCProfile(printerID);
                }

				return result;
			}
			catch(Exception e)
			{
				// Any exception, for example from a null workflow, becomes an error result instead
				// of propagating.
				return QuarorioResultFactory.GetErrorFromException(e);
			}
		}

		/// <summary>
		/// Updates elements in work-flow regarding the printer
		/// </summary>
		/// <param name="printerID">ID of the printer.</param>
        /// <param name="workflow">Workflow</param>
        /// <returns></returns>
		public IQuarorioResult UpdateWorkflowForChangedPrinter(Guid printerID, ref IWorkflow workflow)
		{
            // Rebuilds the workflow after a printer changed. The color-process visitor updates
            // every entry, then the changed printer's entry is restored from a snapshot, entries
            // added by the visitor are dropped, spot colors are merged, calibrations are reset
            // from their containers, and the stored advanced printer XML is synchronised with the
            // printer record in the database.
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            try
            {
                // An empty printer ID or a null workflow is not an error: the workflow is left
                // untouched and success is returned.
                if (Guid.Empty == printerID || null == workflow) return result;

                // Deep copies of every entry are taken before the visitor runs. They serve as the
                // pre-visitor state for the spot merge, the key filter and the restore of the
                // changed printer.
                IDictionary<Guid, IWFPrinterProperties> printerPropsClone = new Dictionary<Guid, IWFPrinterProperties>();
                foreach (KeyValuePair<Guid, IWFPrinterProperties> pair in workflow.WFPrinterSettings)
                {
                    printerPropsClone.Add(
                                    pair.Key,
                                    new WFPrinterProperties(pair.Value));
                }

                IWFPrinterProperties printerProps = null;
                // A printer that is not part of the workflow needs no update, so the method
                // returns success and the snapshot is discarded.
                if (!workflow.WFPrinterSettings.TryGetValue(printerID, out printerProps)) return result;
                // An entry that is not in use only produces an error trace; processing continues.
                TraceIf(!printerProps.InUse, TraceLevels.Error, "UpdateWorkflowForChangedPrinter: Wrong printer props in workflow.");
                
                // update workflow regarding color proof standard for printer
				IWorkflowElement input = workflow;
                // The visitor works on the workflow object itself, so the changes below see its
                // results. On failure the visitor's result is traced and returned as is.
                result = UpdatePrintersForColorProofStandard(ref input);
                if (!result.Succeeded)
                {
                    Trace(result);
                    return result;
                }

                //merge spot colors
                foreach( KeyValuePair<Guid, IWFPrinterProperties> pair in printerPropsClone)
                {
                    // The old spot list is cloned so the merge cannot alter the snapshot. When
                    // SpotSetItem.Merge reports false, the entry's current list is replaced by
                    // that clone. If the visitor removed a snapshotted key, the indexer throws and
                    // the catch turns this into an error result.
                    IEnumerable<ISpotSetItem> spots = SpotSetItem.Clone(pair.Value.SpotSetItems);
                    if (!SpotSetItem.Merge(spots, workflow.WFPrinterSettings[pair.Key].SpotSetItems))
                    {
                        workflow.WFPrinterSettings[pair.Key].SpotSetItems = spots;
                    }
                }

                //remove unrelevant printer
                IList<Guid> printersToRemove = new List<Guid>();
                // Keys present now but absent from the snapshot were added by the visitor. They
                // are collected first and removed in a second loop, because removing entries while
                // enumerating the dictionary would invalidate the enumerator.
                foreach (KeyValuePair<Guid, IWFPrinterProperties> pair in workflow.WFPrinterSettings)
                {
                    if (!printerPropsClone.ContainsKey(pair.Key))
                    {
                        printersToRemove.Add(pair.Key);
                        continue;
                    }
                }
                foreach (Guid printerToRemove in printersToRemove)
                {
                    workflow.WFPrinterSettings.Remove(printerToRemove);
                }

                foreach (KeyValuePair<Guid, IWFPrinterProperties> pair in printerPropsClone)
                {
                    // Only the changed printer is restored. Its entry is replaced by a fresh copy
                    // of the pre-visitor state, which discards the visitor's edits and the spot
                    // merge for this printer, while the other printers keep theirs.
                    if (pair.Key == printerID)
                    {
                        if (workflow.WFPrinterSettings.ContainsKey(pair.Key))
                        {
                            workflow.WFPrinterSettings.Remove(pair.Key);
                        }
                        workflow.WFPrinterSettings.Add(
                            pair.Key,
                            new WFPrinterProperties(pair.Value));
                        continue;
                    }
                }

                // Runs for every entry left after the filtering above, not only for the changed
                // printer.
                foreach (KeyValuePair<Guid, IWFPrinterProperties> pair in workflow.WFPrinterSettings)
                {
                    IColorProcessCalibration calibration = pair.Value.CalibrationSet;
                    Guid resetPrinterId = pair.Key;

                    // Calibrations without a container (Guid.Empty) are left alone. The others get
                    // their cali file and printer ICC reset from the container and printer pools
                    // for this printer ID.
                    if (calibration.CaliContainerID != Guid.Empty)
                    {
                        pair.Value.CalibrationSet.ResetCaliFileAndPrinterICC(
                            _cpSystem.SystemPools.CaliContainers,
                            _cpSystem.SystemPools.PrinterPool,
                            resetPrinterId);
                    }

                    #region Update of previous xml colortargetsettings node appeared after HF choose a printer

                    string printerXmlString = String.Empty;
                    // Runs only when the database returns printer XML for this ID and that XML is
                    // not empty. Otherwise the stored advanced XML stays unchanged.
                    if (_cpSystem.SystemDB.DBCommon.GetPrinter(resetPrinterId, ref printerXmlString) && !String.IsNullOrEmpty(printerXmlString))
                    {
                        XmlDocument printerXml = new XmlDocument();
                        printerXml.LoadXml(printerXmlString);
                        // With no stored advanced XML, the printer's whole Extra element is
                        // adopted. Storing the Extra element as root is what lets the else branch
                        // resolve JobSettings/ExpectedMeasurementDevice relative to the root on
                        // later runs.
                        if (String.IsNullOrEmpty(calibration.PrinterAdvanced))
                        {
                            // Each step is null-checked, so a missing Printers, Printer or Extra
                            // element leaves PrinterAdvanced empty instead of throwing.
                            XmlNode tmpPrinterTextExtraNode = printerXml.SelectSingleNode("Printers");
                            if (tmpPrinterTextExtraNode != null)
                                tmpPrinterTextExtraNode = tmpPrinterTextExtraNode.SelectSingleNode("Printer");
                            if (tmpPrinterTextExtraNode != null)
                                tmpPrinterTextExtraNode = tmpPrinterTextExtraNode.SelectSingleNode("Extra");
                            if (tmpPrinterTextExtraNode != null)
                                calibration.PrinterAdvanced = tmpPrinterTextExtraNode.OuterXml;
                        }
                        else
                        {
                            // With advanced XML already stored, only the expected measurement
                            // device is refreshed from the printer record. All other settings in
                            // the stored XML are kept.
                            XmlNode deviceNode = printerXml.DocumentElement.SelectSingleNode("Printer/Extra/JobSettings/ExpectedMeasurementDevice");
                            if (deviceNode != null)
                            {
                                XmlDocument calibrationXml = new XmlDocument();
                                calibrationXml.LoadXml(calibration.PrinterAdvanced);
                                XmlNode calibrationNode = calibrationXml.DocumentElement.SelectSingleNode("JobSettings/ExpectedMeasurementDevice");
                                // When the stored XML lacks the device node, nothing is changed,
                                // even if the printer record has one.
                                if (calibrationNode != null)
                                {
                                    // Replacing the inner XML keeps the stored node itself and
                                    // swaps its content for the printer's. The document is then
                                    // written back as a string.
                                    calibrationNode.InnerXml = deviceNode.InnerXml;
                                    calibration.PrinterAdvanced = calibrationXml.DocumentElement.OuterXml;
                                }
                            }
                        }

                    }

                    #endregion
                }
                // When nothing threw, the result is the visitor's success result.
                return result;
            }
            catch (Exception e)
			{
				return QuarorioResultFactory.GetErrorFromException(e);
			}
		}

		/// <summary>
		/// Updates printer properties regarding the selected standard
		/// </summary>
		/// <param name="standardID">ID of the type of standard which is selected</param>
        /// <param name="workflow"></param>
        /// <param name="standardPool"></param>
		public IQuarorioResult UpdateWorkflowForChangedStandard(IStandardPool standardPool, Guid standardID, ref IWorkflow workflow,bool isUpdate)
		{
            // Applies a newly chosen proof standard. Printers whose standard detail still
            // qualifies are kept but detached, the others have their detail reset, the remaining
            // printers are rebuilt for the standard, and the detached entries are put back.
            // Protocol entries record each step.
            try
            {
                IQuarorioResult result = QuarorioResultFactory.GetSuccess();

                // An empty standard ID or a null workflow returns success without any change.
                if (Guid.Empty == standardID || null == workflow) return result;

                Standard standard = standardPool.GetStandard(standardID);
                // A standard ID the pool does not know is also treated as nothing to do.
                if (null == standard) return result;

                // A serialized snapshot of the workflow taken before any change. Comparing it with
                // the final serialization decides which closing protocol message is written.
                string workflowCurrent = GenericXmlTypeClassSerializer.SaveXmlToString(workflow);

                // update workflow regarding color proof standard for printer
                bool modified = (workflow.ColorManagementSettings.ProofStandardID != standardID);
                // The modified flag starts true only when the standard ID differs. Any printer
                // whose detail gets reset also sets it, so even the same standard is re-applied
                // when a printer no longer fits it.
                IDictionary<Guid, IWFPrinterProperties> detachedPrinters = new Dictionary<Guid, IWFPrinterProperties>();
                IList<Guid> printersToDetach = new List<Guid>();
                // Each printer is sorted: ModifyAndDetachPrinters returns true when its current
                // detail still fits printer, paper and calibration container, possibly after
                // syncing the profiles. Such printers are queued for detaching; the rest go
                // through the reset below.
                foreach (KeyValuePair<Guid, IWFPrinterProperties> printer in workflow.WFPrinterSettings)
                {
                    IWFPrinterProperties printerProps = printer.Value;

                    // The printer name is only used in protocol texts.
                    string printerName = _cpSystem.SystemPools.PrinterPool.GetPrinterName(printer.Key);

                    // check whether standard detail and related printer are still valid
                    if (this.ModifyAndDetachPrinters(workflow.ID, printerName, standard, printerProps))
                    {
                        printersToDetach.Add(printer.Key);
                        continue;
                    }

                    // From here on, result holds the outcome of protocol writes. Later writes
                    // overwrite it, so the method returns the last protocol write result, or the
                    // initial success when nothing was modified.
                    result = _cpSystem.SystemDB.DBGUI.SetWorkflowProtocolEntry(
                        workflow.ID,
                        QuarorioResultFactory.GetSuccess(
                            string.Format(
                                Resources.SentenceFormat,
                                Resources.WorkflowStandardForPrinterResetPleaseCheckIfFullfillsYourProofCondition,
                                printerName)),
                        DateTime.Now);

                    TraceIf(!result.Succeeded, result);

                    // not valid => reset standard detail
                    Guid detailID = printer.Value.RelatedColorProcess.StandardDetailID;
                    // The detail ID is cleared, and SetFromStandardDetail is called with the
                    // remembered ID and no custom standard. ProofStandardDetailID then takes
                    // whatever detail ID the color process ends up with.
                    printer.Value.RelatedColorProcess.StandardDetailID = Guid.Empty;
                    printer.Value.RelatedColorProcess.SetFromStandardDetail(
                        standardPool,
                        detailID,
                        null);
                    printer.Value.ProofStandardDetailID = printer.Value.RelatedColorProcess.StandardDetailID;

                    modified = true;
                }

                // When neither the standard ID nor any printer changed, the workflow stays
                // untouched and no closing protocol entry is written.
                if (modified)
                {
                    // Detached entries are taken out of the workflow before
                    // UpdateOtherPrinterSettings runs, so its validation and visitor do not see or
                    // alter them.
                    foreach (Guid printerID in printersToDetach)
                    {
                        detachedPrinters.Add(printerID, workflow.WFPrinterSettings[printerID]);
                        workflow.WFPrinterSettings.Remove(printerID);
                    }

                    result = _cpSystem.SystemDB.DBGUI.SetWorkflowProtocolEntry(
                        workflow.ID,
                        QuarorioResultFactory.GetSuccess(
                            string.Format(
                                Resources.SentenceFormat,
                                Resources.UpdateWorkflowForStandardChanges,
                                workflow.Name)),
                        DateTime.Now);

                    TraceIf(!result.Succeeded, result);

                    // The new standard ID must be set before UpdateOtherPrinterSettings, which
                    // reads the standard from the workflow.
                    workflow.ColorManagementSettings.ProofStandardID = standardID;
                    this.UpdateOtherPrinterSettings(workflow, isUpdate);

                    // The detached entries are put back as the same objects that were removed, so
                    // their state from ModifyAndDetachPrinters survives. An entry that the update
                    // created under the same key is replaced.
                    foreach (KeyValuePair<Guid, IWFPrinterProperties> pair in detachedPrinters)
                    {
                        if (workflow.WFPrinterSettings.ContainsKey(pair.Key))
                        {
                            workflow.WFPrinterSettings.Remove(pair.Key);
                        }
                        workflow.WFPrinterSettings.Add(pair);
                    }
                                        
                    string workflowModified = GenericXmlTypeClassSerializer.SaveXmlToString(workflow);
                    // Compares the before and after serializations. A difference writes the
                    // "modified" protocol message, otherwise the "no modification" message.
                    if (!XMLSerializationBasedObjectComparer.CompareObjects(workflowCurrent, workflowModified))
                    {            
                        result = _cpSystem.SystemDB.DBGUI.SetWorkflowProtocolEntry(
                        workflow.ID,
                        QuarorioResultFactory.GetSuccess(
                            string.Format(
                                Resources.SentenceFormat,
                                Resources.WorkflowWasModifiedForStandardChanges,
                                workflow.Name)),
                        DateTime.Now);

                        TraceIf(!result.Succeeded, result);
                    }
                    else
                    {
                        result = _cpSystem.SystemDB.DBGUI.SetWorkflowProtocolEntry(
                        workflow.ID,
                        QuarorioResultFactory.GetSuccess(
                            string.Format(
                                Resources.SentenceFormat,
                                Resources.WorkflowNoModificationForStandardChanges,
                                workflow.Name)),
                        DateTime.Now);

                        TraceIf(!result.Succeeded, result);
                    }
                }

                return result;
            }
            catch (Exception e)
            {
                // Any exception, including one thrown by ModifyAndDetachPrinters, becomes an error
                // result. Changes made before the exception stay in the workflow.
                return QuarorioResultFactory.GetErrorFromException(e);
            }
		}

		/// <summary>
		/// Merges the given printer properties into the printer properties of the workflow.
		/// </summary>
		/// <param name="iWorkflow"></param>
		public void MergeWorkflowPrinterProperties(IWorkflow iWorkflow, IDictionary<Guid, IWFPrinterProperties> printersProperties, bool useMatchingByPrinterTypeId, QUARORIO.CP.Standard.Standard customStandard)
		{
			// The workflow's existing entries are the merge destinations and the given dictionary
			// supplies the sources, despite the local variable names.
			Trace(TraceLevels.Info, "MergeWorkflowPrinterProperties");
            List<Guid> allreadyMerged = new List<Guid>();

			foreach (Guid printerId in printersProperties.Keys)
			{
				// Sources whose printer ID has no entry in the workflow are skipped here. They can
				// only be used by the printer-type matching below.
				if(iWorkflow.WFPrinterSettings.TryGetValue(printerId, out IWFPrinterProperties printerProperties))
				{
					//merge the printers properties
					IWFPrinterProperties workflowPrinterProperties = printersProperties[printerId];

                    this.MergeWorkflowPrinterPropertiesInner(printerProperties, workflowPrinterProperties, printerId, customStandard);

					// Recording the merged IDs keeps the type-matching pass from merging the same
					// source a second time.
					allreadyMerged.Add(printerId);
				}
			}

			if(useMatchingByPrinterTypeId)
			{
				// Type matching is optional. UpdateOtherPrinterSettings, for example, passes
				// false, so only exact ID matches are merged there.
				this.MergeWorkflowPrinterPropertiesForImport(iWorkflow, printersProperties, allreadyMerged, customStandard);
			}
        }

		/// <summary>
		/// merges the printers properties of printers not merged yet, matched by printer type
		/// </summary>
		/// <param name="iWorkflow"></param>
		/// <param name="printersProperties"></param>
        /// <param name="allreadyMerged"></param>
        /// <param name="customStandard">CustomStandard</param>
        private void MergeWorkflowPrinterPropertiesForImport(
            IWorkflow iWorkflow, 
            IDictionary<Guid, IWFPrinterProperties> printersProperties, 
            List<Guid> allreadyMerged,
            QUARORIO.CP.Standard.Standard customStandard)
		{
            // Handles sources that found no entry with the same ID. Each one is merged into every
            // workflow entry whose calibration set has the same PrinterTypeID, so one source can
            // update several entries. An entry matched by several sources ends up with the values
            // of the last one.
            foreach (Guid printerId in printersProperties.Keys)
            {
                if (!allreadyMerged.Contains(printerId))
                {
                    IWFPrinterProperties printerPropertieToImport = printersProperties[printerId];
                    foreach (IWFPrinterProperties workflowPrinterProperties in iWorkflow.WFPrinterSettings.Values)
                    {
                        if (workflowPrinterProperties.CalibrationSet.PrinterTypeID.CompareTo(printerPropertieToImport.CalibrationSet.PrinterTypeID) == 0)
                        {
                            // The source's printer ID is passed, not the destination's key, so
                            // calibration calls inside the merge use the imported printer ID.
                            this.MergeWorkflowPrinterPropertiesInner(workflowPrinterProperties, printerPropertieToImport, printerId, customStandard);
                        }
                    }
                }
            }
		}

        /// <summary>
        /// Merges the workflow printer properties between import workflow and flow already in system
        /// </summary>
        /// <param name="destProperties">Printer properties to update</param>
        /// <param name="sourceProperties">Printer properties from import workflow</param>
        /// <param name="printerID">PrinterID of imported printer properties</param>
        /// <param name="customStandard">CustomStandard</param>
        private void MergeWorkflowPrinterPropertiesInner(IWFPrinterProperties destProperties, IWFPrinterProperties sourceProperties, Guid printerID, QUARORIO.CP.Standard.Standard customStandard)
        {
            //checks whether paper type or printer type of calibration sets is different. and if true, 
            //set the initial calibration with custom calibration of do nothing
            if (destProperties.CalibrationSet.PaperTypeID == sourceProperties.CalibrationSet.PaperTypeID && destProperties.CalibrationSet.PrinterTypeID == sourceProperties.CalibrationSet.PrinterTypeID)
            {
                //compare calibration contaners. and the update accordingly.
                if (destProperties.CalibrationSet.CaliContainerID != sourceProperties.CalibrationSet.CaliContainerID)
                {
                    // Reached when paper type and printer type match but the calibration
                    // containers differ. A non-empty source container makes the destination take
                    // that container's default calibration; an empty one means the source uses a
                    // custom calibration, whose parts are copied over.
                    if (sourceProperties.CalibrationSet.CaliContainerID != Guid.Empty)
                    {
                        CaliContainer container = _cpSystem.SystemPools.CaliContainers.Get(sourceProperties.CalibrationSet.CaliContainerID);
                        // The container may not be in the local pool. Then only the progress
                        // message is skipped, and the null container is still passed on to
                        // SetDefaultCalibrationCaliContainerSystemNotDeactivated.
                        if (container != null)
                        {
                            string containerID = String.Format(Localized.Resources.Properties.Resources.StringCombineForThree, container.Name, container.Description, container.Version);
                            UpdateProgress(String.Format(Localized.Resources.Properties.Resources.SentenceFormat, Localized.Resources.Properties.Resources.WorkflowImportProgressImportCalibrationSet, containerID));
                        }
                        destProperties.CalibrationSet.SetDefaultCalibrationCaliContainerSystemNotDeactivated(_cpSystem.SystemPools, container, destProperties.CalibrationSet.PrinterTypeID, destProperties.CalibrationSet.PaperTypeID, printerID);
                    }
                    else
                    {
                        // import now is custom
                        destProperties.CalibrationSet.Calibration = sourceProperties.CalibrationSet.Calibration;
                        destProperties.CalibrationSet.PrinterICC = sourceProperties.CalibrationSet.PrinterICC;
                        destProperties.CalibrationSet.Hardware = sourceProperties.CalibrationSet.Hardware;
                        destProperties.CalibrationSet.Settings = sourceProperties.CalibrationSet.Settings;
                        // Called after the calibration, ICC, hardware and settings have been
                        // copied from the source. It uses the destination's own type IDs, which
                        // equal the source's in this branch.
                        destProperties.CalibrationSet.SetCustomCalibration(destProperties.CalibrationSet.PrinterTypeID, destProperties.CalibrationSet.PaperTypeID, printerID);
                    }
                }
                // This message is reported whenever the types match, including when the containers
                // were already equal and nothing in the calibration changed.
                if (_progress != null)
                {
                    UpdateProgress(Localized.Resources.Properties.Resources.WorkflowImportProgressAdaptingCalibrationSetFromSourceForIdenticalPaperAndPrinterType);
                }
            }
            else if (_progress != null)
            {
                // When paper or printer type differ, the destination keeps its calibration set.
                // The type IDs are still overwritten at the end of this method.
                UpdateProgress(Localized.Resources.Properties.Resources.WorkflowImportProgressUseInitialCalibrationSetBecausePaperOrPrinterTypeDiffers);
            }

            // Antialiasing, filter and paper path are copied whatever the outcome of the
            // calibration step.
            destProperties.AntialiasingQuality = sourceProperties.AntialiasingQuality;
            destProperties.CurrentAntialiasingFilter = sourceProperties.CurrentAntialiasingFilter;
            destProperties.CurrentPaperPath = sourceProperties.CurrentPaperPath;
            // check the ids for the unset customer calibration container
            if (destProperties.CalibrationSet.CaliContainerID == sourceProperties.CalibrationSet.CaliContainerID)
            {
                // The container comparison uses the destination's state after the calibration step
                // above. Spot sets are cloned from the source only when both now use the same
                // container; otherwise the destination keeps its own spot sets.
                destProperties.SpotSetItems = SpotSetItem.Clone(sourceProperties.SpotSetItems);
                if (_progress != null)
                {
                    UpdateProgress(Localized.Resources.Properties.Resources.WorkflowImportProgressSetSpotColorSetsFromImportedWorkflow);
                }
            }
            else
            {
                // UpdateProgress checks _progress itself, so this call works without the guard the
                // other branch uses.
                UpdateProgress(Localized.Resources.Properties.Resources.WorkflowImportProgressSetSpotColorSetsFromLocalCalibration);
            }
            destProperties.UseAntialiasing = sourceProperties.UseAntialiasing;

            bool flagPaperSizeIDIsValid = false;
            // The candidate sizes come from the destination's paper type, which still holds its
            // old value here because PaperTypeID is copied only at the end. A source size is
            // accepted only if that type lists it.
            PaperSizeSettings[] paperSizeList = _cpSystem.SystemPools.PaperPool.GetPaperSizesArrayFilteredByPaperType(destProperties.CalibrationSet.PaperTypeID);

            foreach (PaperSizeSettings paperSize in paperSizeList)
            {
                if (paperSize.ID == sourceProperties.PaperSize)
                {
                    flagPaperSizeIDIsValid = true;
                    break;
                }
            }
            // Example: if the source's PaperSize ID is missing from the destination type's size
            // list, the destination keeps its own PaperSize, but PaperSettings are still copied
            // below.
            if (flagPaperSizeIDIsValid)
            {
                destProperties.PaperSize = sourceProperties.PaperSize;
                UpdateProgress(Localized.Resources.Properties.Resources.WorkflowImportProgressUseImportPaperSize);
            }
            else
            {
                UpdateProgress(Localized.Resources.Properties.Resources.WorkflowImportProgressUseInitialPaperSize);
            }
            destProperties.PaperSettings = sourceProperties.PaperSettings;

            destProperties.Resolution = sourceProperties.Resolution;
            destProperties.CurrentResolutionUnit = sourceProperties.CurrentResolutionUnit;

            //all relevant printer properties
            destProperties.InUse = true;
            // From here on, the source's values are taken over unconditionally, and the entry is
            // marked in use.
            destProperties.BackgroundChannels.SetBackgroundChannelsFromSource(sourceProperties.BackgroundChannels);
            destProperties.ProofStandardDetailID = sourceProperties.ProofStandardDetailID;
            // The color process is rebuilt from the standard pool for the copied detail ID. The
            // given custom standard is passed through and may be null.
            destProperties.RelatedColorProcess.SetFromStandardDetail(_cpSystem.SystemPools.StdPool, sourceProperties.ProofStandardDetailID, customStandard);
            // The type IDs are copied last, because the comparisons and the paper-size filter
            // above have to see the destination's previous types. After the merge the destination
            // carries the source's types even when the calibration was kept.
            destProperties.CalibrationSet.PaperTypeID = sourceProperties.CalibrationSet.PaperTypeID;
            destProperties.MediaID = sourceProperties.MediaID;
            destProperties.CalibrationSet.PrinterTypeID = sourceProperties.CalibrationSet.PrinterTypeID;
        }

        /// <summary>
        /// Method for displaying message and cancelling import workflow.
        /// </summary>
        /// <param name="message"></param>
        void UpdateProgress(string message)
        {
            // With a progress sink present, the message gets an ellipsis appended, is shown, and a
            // cancel request is raised as OperationCanceledException. No method here catches that
            // exception, so it ends the whole merge.
            if(_progress != null)
            { 
                bool cancel = false;
                message = String.Format(Localized.Resources.Properties.Resources.SentenceFormat, message, Localized.Resources.Properties.Resources.Ellipsis);
                _progress.ShowProgress(0, message, ref cancel);
                if (cancel)
                {
                    throw new OperationCanceledException();
                }
            }
            // The protocol entry is written only for a known import workflow. It contains the
            // message with the ellipsis only when a progress sink was present.
            if (_cpSystem != null && Guid.Empty != _currentImportWorkflow)
            {
                IQuarorioResult ret = _cpSystem.SystemDB.DBGUI.SetWorkflowProtocolEntry(_currentImportWorkflow, QuarorioResultFactory.GetSuccess(message), DateTime.Now);
                // A failed protocol write is logged but does not interrupt the import.
                if(!ret.Succeeded)
                {
                    QuarorioResultLogging.Log(ret, global::BasicTools.Logging.ColorProofProductThread.Workflow);
                }
            }
        }
		
		/// <summary>
		/// Create a printer properties.
		/// </summary>
		/// <param name="iPrinterId">The id printer for which we want the settings.</param>
		/// <param name="printerProperties">The printer properties.</param>
		/// <returns>QUARORIO.CPTypes.QuarorioResult.IQuarorioResult</returns>
		public IQuarorioResult CreateWorkflowPrinterProperties(Guid iPrinterId, out IWFPrinterProperties printerProperties)
		{
			// Builds printer properties in two layers: non-color defaults taken from the default
			// workflow, then paper, resolution and contone support from the printer itself.
			Trace(TraceLevels.Info, "CreateWorkflowPrinterProperties");
			
			// Set to null first, so every failing return leaves the out parameter null.
			printerProperties = null;
			WFPrinterProperties prop = new WFPrinterProperties();
			IQuarorioResult quarorioResult = this.SetDefaultNonColorProperties(prop, iPrinterId);
			if(!quarorioResult.Succeeded)
			{
				return quarorioResult;
			}
			PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(iPrinterId);
			// An unknown printer is not an error. The properties are returned with only the
			// defaults from SetDefaultNonColorProperties.
			if(printer != null)
			{
				IJobPaperSettings paperSettings = new QUARORIO.Caching.JobElements.JobPaperSettings();
				Guid selectedPaperSize;
				// A paper-settings failure is returned as is, and the properties are not handed
				// out.
				quarorioResult = JobPaperSettingsCreator.GetJobPaperSettings(_cpSystem.SystemPools.PaperPool, printer, printer.Media.PaperSize, _cpSystem.SystemPools.Units.GetPoolDic(), _cpSystem.SystemDefaults.DefaultUnit,ref paperSettings, out selectedPaperSize);
				if(!quarorioResult.Succeeded)
				{
					return quarorioResult;
				}
				// The printer's media paper size becomes the initial paper size, and the settings
				// built for it above come along.
				prop.PaperSize = printer.Media.PaperSize;
				prop.PaperSettings = paperSettings;
				prop.Resolution = printer.Model.RipDefaultResolution;
				// The resolution unit is resolved from the unit ID of the printer's current print
				// mode configuration for the calibration set.
				prop.CurrentResolutionUnit = _cpSystem.SystemPools.Units.GetResolutionUnit(printer.CurrentPrintmodeConfigurationForCaliset.UnitID);
                prop.IsContoneAndDotProofImageSupported = printer.Model.IsContoneAndDotProofImageSupported();
			}

			printerProperties = prop;

			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Add a printer properties.
		/// </summary>
		/// <param name="iWorkflow">The add the printer properties for.</param>
		/// <param name="iPrinterId">The add the printer properties for id.</param>
		/// <returns>QUARORIO.CPTypes.QuarorioResult.IQuarorioResult</returns>
		public IQuarorioResult AddWorkflowPrinterProperties(IWorkflow iWorkflow, Guid iPrinterId)
		{
			// Creation and insertion are kept together. When creation fails, the workflow is left
			// unchanged and the creation error is returned.
			Trace(TraceLevels.Info, "AddWorkflowPrinterProperties");
			
			IWFPrinterProperties printerProperties;
			IQuarorioResult quarorioResult = this.CreateWorkflowPrinterProperties(iPrinterId, out printerProperties);
			if(!quarorioResult.Succeeded)
			{
				return quarorioResult;
			}

			iWorkflow.AddWorkflowPrinterProperties(iPrinterId, printerProperties);

			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Remove a printer properties.
		/// </summary>
		/// <param name="iWorkflow">The workflow where printer properties should be removed.</param>
		/// <param name="iPrinterId">The id printer.</param>
		/// <returns>QUARORIO.CPTypes.QuarorioResult.IQuarorioResult</returns>
		public IQuarorioResult RemoveWorkflowPrinterProperties(IWorkflow iWorkflow, Guid iPrinterId)
		{
			// Always reports success. Whether the removal did anything is left to the workflow.
			Trace(TraceLevels.Info, "RemoveWorkflowPrinterProperties");
			
			IQuarorioResult quarorioResult = QuarorioResultFactory.GetSuccess();

			iWorkflow.RemoveWorkflowPrinterProperties(iPrinterId);
			
			return quarorioResult;
		}

		/// <summary>
		/// Updates the printer properties regarding the standard detail.
		/// </summary>
		/// <param name="workflowElement"></param>
		/// <returns>SystemCP.IQuarorioResult</returns>
		public IQuarorioResult UpdatePrintersForColorProofStandard(ref IWorkflowElement workflowElement)
		{	
			// The color-process visitor works on the element in place. Its result is returned
			// either way; a failure is traced first.
			try
			{
				IQuarorioResult result = QuarorioResultFactory.GetSuccess();

				WorkflowColorProcessVisitor visitor = new WorkflowColorProcessVisitor(_cpSystem);

				result = visitor.Start(workflowElement);
				if (!result.Succeeded)
				{
					Trace(result);
					return result; 
				}
				return result; 
			}
			catch(Exception e)
			{
				return QuarorioResultFactory.GetErrorFromException(e);
			}
		}

        /// <summary>
        /// Updates the color information of the printer and substractchannel. Only if this proofstandard is detachted.
        /// </summary>
        /// <param name="workflowElement">The current workflow element.</param>
        /// <returns>IGmgresult</returns>
		public IQuarorioResult UpdateBackground(ref IWorkflowElement workflowElement)
		{
            // Same pattern as UpdatePrintersForColorProofStandard, but with the background-channel
            // visitor.
            try
            {
                IQuarorioResult result = QuarorioResultFactory.GetSuccess();

                WorkflowBackgroundChannelVisitor visitor = new WorkflowBackgroundChannelVisitor(_cpSystem);

                result = visitor.Start(workflowElement);
                if (!result.Succeeded)
                {
                    TraceIf(!result.Succeeded, result);
                    return result;
                }
                return result;
            }
            catch (Exception e)
            {
                return QuarorioResultFactory.GetErrorFromException(e);
            }
        }

		/// <summary>
		/// Updates the screenins with colorconnect 1 bit value.
		/// </summary>
		/// <param name="workflowElement"></param>
		/// <returns></returns>
		public IQuarorioResult Update1BitScreenSet(ref IWorkflowElement workflowElement)
		{
            // Runs the screen-set visitor, constructed with null as its second argument, and
            // returns its result unchanged. Exceptions become error results.
            try
            {
                IQuarorioResult result = QuarorioResultFactory.GetSuccess();

                WorkflowScreenSetVisitor visitor = new WorkflowScreenSetVisitor(_cpSystem, null);

                result = visitor.Start(workflowElement);

                return result;
            }
            catch (Exception e)
            {
                return QuarorioResultFactory.GetErrorFromException(e);
            }
		}

		/// <summary>
		/// Load a dictionary regarding filter id and the ImageFileFormatFilter
		/// </summary>
		/// <returns>Dictionary Key(Guid) and Value(ImageFileFormatFilter). If fails than null. </returns>
        public Dictionary<System.Guid, IFileFormatFilter> GetImageFileFormatFilters()
		{
			// Null means the database read failed. Malformed XML or an unparsable ID throws from
			// the parser, because this path has no catch.
			string imageTypesXML = string.Empty;

            if (!_cpSystem.SystemDB.DBCommon.GetImageTypes(ref imageTypesXML))
			{
				return null;
			}

			return InterpreteImageTypesXML(imageTypesXML);
		}

		/// <summary>
		/// Load a dictionary regarding filter id and the NativeFileFormatFilter
		/// </summary>
		/// <returns>Dictionary Key(Guid) and Value(NativeFileFormatFilter). If fails than null. </returns>
		public Dictionary<System.Guid, IFileFormatFilter> GetNativeFileFormatFilters()
		{
            // Same contract as GetImageFileFormatFilters, but for native types.
            string nativeTypesXML = string.Empty;

            if (!_cpSystem.SystemDB.DBCommon.GetNativeTypes(ref nativeTypesXML))
            {
                return null;
            }

            return InterpreteNativeTypesXML(nativeTypesXML);
		}

		/// <summary>
		/// Each call returns a new validator factory bound to this manager's system.
		/// </summary>
		public QUARORIO.CP.Validation.Interfaces.IValidatorFactory<QUARORIO.Types.IWorkflowElement> CreateValidatorFactory()
		{
            return new QUARORIO.Types.WorkflowStructureValidatorFactory(_cpSystem);
		}

		/// <summary>
		/// The caller's list is cleared and refilled in a fixed order that callers can rely on by
		/// index: 0 auto, 1 one image, 2 single line, 3 one input file per job. A null list throws
		/// inside the try and comes back as an error result.
		/// </summary>
		public IQuarorioResult CreateNestingTemplates(LengthUnit lengthUnit, ref IList<INestingTemplate> nestingTemplateCollection)
		{
            try
            {
                IQuarorioResult result = QuarorioResultFactory.GetSuccess();
                nestingTemplateCollection.Clear();

                // Four templates are created first so that the strategies can be assigned by index
                // afterwards.
                nestingTemplateCollection.Add(new NestingTemplate(true));
                nestingTemplateCollection.Add(new NestingTemplate(true));
                nestingTemplateCollection.Add(new NestingTemplate(true));
                nestingTemplateCollection.Add(new NestingTemplate(true));

                NestingStrategyAuto auto = new NestingStrategyAuto(lengthUnit);
                NestingStrategyClustering clustering = new NestingStrategyClustering(lengthUnit);
                NestingStrategyOneImage single = new NestingStrategyOneImage();
                NestingStrategySingleLine singleLine = new NestingStrategySingleLine(lengthUnit);
                NestingStrategyOneInputFilePerJob oneInputFilePerJob = new NestingStrategyOneInputFilePerJob(lengthUnit, 128);
                auto.Unit = lengthUnit;
                clustering.CurrentLengthUnit = lengthUnit;

                nestingTemplateCollection[0].Strategy = auto;
                nestingTemplateCollection[1].Strategy = single;
                nestingTemplateCollection[2].Strategy = singleLine;
                nestingTemplateCollection[3].Strategy = oneInputFilePerJob;

                return result;
            }
            catch (Exception e)
            {
                return QuarorioResultFactory.GetErrorFromException(e);
            }
		}

		public IQuarorioResult CreateNestingTemplateForStrategyAuto(LengthUnit lengthUnit, ref INestingTemplate nestingTemplateForStrategyAuto)
        {
            try
            {
                IQuarorioResult result = QuarorioResultFactory.GetSuccess();
                NestingTemplate nestingTemplate = new NestingTemplate(true);
                // Unlike CreateNestingTemplates, the parameterless constructor is used here, and
                // the unit is set afterwards through the property.
                NestingStrategyAuto auto = new NestingStrategyAuto();
                auto.Unit = lengthUnit;
                nestingTemplate.Strategy = auto;

                nestingTemplateForStrategyAuto = nestingTemplate;

                return result;
            }
            catch (Exception e)
            {
                return QuarorioResultFactory.GetErrorFromException(e);
            }
		}

        /// <summary>
        /// Returns the live dictionary, keyed by workflow ID. Changes made by callers are visible
        /// to every other user of this manager.
        /// </summary>
        public Dictionary<Guid, List<ISpotSetItem>> CopyPasteSpotColorListCache
        {
            get { return _copyPasteSpotColorListCache; }
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Update other printer settings
        /// </summary>
        /// <param name="workflow"></param>
        private void UpdateOtherPrinterSettings(IWorkflow workflow, bool isUpdate)
        {
            // Detaches printers whose current detail no longer fits their printer type, rebuilds
            // the remaining ones with the color-process visitor while the workflow is in the
            // ReloadPrinter state, drops entries the visitor added (in update mode only), merges
            // the detached properties back, and restores the previous state.
            List<Guid> lstRemoveDetailID = new List<Guid>();
            Standard standard = _cpSystem.SystemPools.StdPool.GetStandard(workflow.ColorManagementSettings.ProofStandardID);
            if (standard != null)
            {
                foreach (KeyValuePair<Guid, IWFPrinterProperties> printerSetting in workflow.WFPrinterSettings)
                {
                    StandardDetail detail = standard.GetDetail(printerSetting.Value.ProofStandardDetailID);
                    if (detail != null)
                    {
                        // Only details that exist in the standard are checked. Validity is tested
                        // against the printer type, with Guid.Empty for the paper type.
                        if (!standard.IsDetailValidForPrinterPaper(printerSetting.Value.ProofStandardDetailID, printerSetting.Value.CalibrationSet.PrinterTypeID, Guid.Empty))
                        {
                            lstRemoveDetailID.Add(printerSetting.Key);
                        }
                    }
                }
            }
            //these are removed and merged back after the standard is validated
            Dictionary<Guid, IWFPrinterProperties> lstDetachedPrinters = new Dictionary<Guid, IWFPrinterProperties>();
            // Detached entries are removed so the visitor below does not touch them. Removing them
            // in a separate loop avoids changing the dictionary during enumeration.
            foreach (Guid printerID in lstRemoveDetailID)
            {
                lstDetachedPrinters.Add(printerID, workflow.WFPrinterSettings[printerID]);
                workflow.WFPrinterSettings.Remove(printerID);
            }

			WorkflowState prevState = workflow.CurrentWorkflowState;
			// The previous state is saved and restored after the merge, so callers see their own
			// state again.
			workflow.CurrentWorkflowState = WorkflowState.ReloadPrinter;
            List<Guid> afterUpdatePrinters = new List<Guid>();
            // The keys present before the visitor runs. In update mode, any key not in this list
            // is treated as added by the visitor.
            afterUpdatePrinters.AddRange(workflow.WFPrinterSettings.Keys);
            IWorkflowElement input = workflow;
            // The visitor's result is ignored, so a failure here does not stop the rest of the
            // update.
            this.UpdatePrintersForColorProofStandard(ref input);
            //remove possible triggered auto-generate profiles that are now invalid for standard
            if (isUpdate) //when workflow edited after import 
            {
                List<Guid> removePrinterProofsInUpdate = new List<Guid>();
                // Keys are collected first and removed in a second loop to keep the enumeration
                // valid.
                foreach (Guid printerID in workflow.WFPrinterSettings.Keys)
                {
                    if (!afterUpdatePrinters.Contains(printerID))
                        removePrinterProofsInUpdate.Add(printerID);
                    continue;
                }
                foreach (Guid printerID in removePrinterProofsInUpdate)
                {
                    workflow.WFPrinterSettings.Remove(printerID);
                }
            }
            // Goes through the system's workflow manager, with no type matching and no custom
            // standard. The merge only updates entries whose key is currently in the workflow, so
            // detached printers without such an entry are not re-added here.
            this._cpSystem.WorkflowManager.MergeWorkflowPrinterProperties(workflow, lstDetachedPrinters, false,null);
            workflow.CurrentWorkflowState = prevState;
        }

        /// <summary>
        /// Checks and modifies printer settings referring to changed colour standard
        /// </summary>
        /// <param name="printerName"></param>
        /// <param name="standard"></param>
        /// <param name="wfPrinterProps"></param>
        /// <returns>true when the standard detail qualifies for the currently selected printer/media setup => workflow printer props are detached and kept</returns>
        private bool ModifyAndDetachPrinters(Guid workflowID, string printerName, Standard standard, IWFPrinterProperties wfPrinterProps)
        {
            // Returns true only when the printer's current detail is valid for its printer type
            // and paper type and the detail lists the calibration container. When the detail's
            // active profile type (checked in the order MX, ICC, MXN) differs from the printer's,
            // the printer's profiles are overwritten and a protocol entry is written. A valid
            // detail with no profile type in use returns false.
            bool isDetached = false;
            StandardDetail standardDetail = standard.GetDetail(wfPrinterProps.RelatedColorProcess.StandardDetailID);
            if (standard.IsDetailValidForPrinterPaper(
                        wfPrinterProps.RelatedColorProcess.StandardDetailID,
                        wfPrinterProps.CalibrationSet.PrinterTypeID,
                        wfPrinterProps.CalibrationSet.PaperTypeID)
                        &&
                        standardDetail.CaliContainerIDs.Contains(wfPrinterProps.CalibrationSet.CaliContainerID))
            {
                MxProperties mx = new MxProperties();
                IccProperties icc = new IccProperties();
                MxnProperties mxn = new MxnProperties();

                mx.SetXml(standardDetail.MX);

                IccProfiles detailTypeIcc = new IccProfiles();
                detailTypeIcc.SetXml(standardDetail.ICC);

                // An ICC input profile ending in ".mxn" (case-insensitive, e.g. "Proof.MXN") is
                // read as an MXN setup: in-use flag, contone and output profile are taken from the
                // ICC entry, and the ICC properties are not filled.
                if (!string.IsNullOrEmpty(detailTypeIcc.InputProfile) && detailTypeIcc.InputProfile.ToLowerInvariant().EndsWith(".mxn"))
                {
                    mxn.InUse = detailTypeIcc.InUse;
                    mxn.ContoneProfile = detailTypeIcc.InputProfile;
                    mxn.OutputProfile = detailTypeIcc.OutputProfile;
                }
                else
                {
                    icc.SetXml(standardDetail.ICC);
                    mxn.SetXml(standardDetail.MXNProfile);
                }

                // First throws when the color process has no profile of the requested type. The
                // exception reaches the catch of UpdateWorkflowForChangedStandard.
                IMX printerCurrentMX = wfPrinterProps.RelatedColorProcess.Profiles.First(new Func<IProfileBase, bool>((item) => { return item.ProfileType == ProfileType.MxProfile; })) as IMX;
                IICC printerCurrentICC = wfPrinterProps.RelatedColorProcess.Profiles.First(new Func<IProfileBase, bool>((item) => { return item.ProfileType == ProfileType.ICCProfile; })) as IICC;
                IMXN printerCurrentMXN = wfPrinterProps.RelatedColorProcess.Profiles.First(new Func<IProfileBase, bool>((item) => { return item.ProfileType == ProfileType.MxnProfile; })) as IMXN;

                // Only the first profile type in use is applied. If MX is in use, the ICC and MXN
                // data of the detail are ignored.
                if (mx.InUse)
                {
                    // Identical profiles need no change, and the printer is detached as it is.
                    if (mx.ContoneProfile == printerCurrentMX.ContoneProfile &&
                        mx.DotProofProfile == printerCurrentMX.DotProofProfile &&
                        mx.ICCCharacterizationProfile == printerCurrentMX.ICCCharacterizationProfile)
                    {
                        isDetached = true;
                    }
                    else
                    {
                        IQuarorioResult result = _cpSystem.SystemDB.DBGUI.SetWorkflowProtocolEntry(
                            workflowID,
                              QuarorioResultFactory.GetSuccess(
                                  string.Format(
                                      Resources.SentenceFormat,
                                      Resources.WorkflowStandardForPrinterMXProfilesUpdated,
                                      printerName)),
                              DateTime.Now);
                        if (!result.Succeeded)
                            TraceIf(!result.Succeeded, result);

                        // The printer's MX profiles are set to the detail's values, only the MX
                        // type is marked in use, and the color process is switched to MX.
                        printerCurrentMX.ContoneProfile = mx.ContoneProfile;
                        printerCurrentMX.DotProofProfile = mx.DotProofProfile;
                        printerCurrentMX.ICCCharacterizationProfile = mx.ICCCharacterizationProfile;
                        ((IProfileBase)printerCurrentMX).InUse = true;
                        ((IProfileBase)printerCurrentICC).InUse = false;
                        ((IProfileBase)printerCurrentMXN).InUse = false;
                        wfPrinterProps.RelatedColorProcess.TypeOfProfile = ProfileType.MxProfile;
                        isDetached = true;
                    }
                }
                else if(icc.InUse)
                {
                    // For ICC only the input and output profiles are compared. The engine is
                    // copied on update but is not part of the comparison.
                    if ((icc.InputProfile == printerCurrentICC.InputProfile) && (icc.OutputProfile == printerCurrentICC.OutputProfile))
                    {
                        isDetached = true;
                    }
                    else
                    {
                        IQuarorioResult result = _cpSystem.SystemDB.DBGUI.SetWorkflowProtocolEntry(
                             workflowID,
                              QuarorioResultFactory.GetSuccess(
                                  string.Format(
                                      Resources.SentenceFormat,
                                      Resources.WorkflowStandardForPrinterICCProfilesUpdated,
                                      printerName)),
                              DateTime.Now);
                        if (!result.Succeeded)
                            TraceIf(!result.Succeeded, result);

                        printerCurrentICC.Engine = icc.Engine;
                        printerCurrentICC.InputProfile = icc.InputProfile;
                        printerCurrentICC.OutputProfile = icc.OutputProfile;
                        ((IProfileBase)printerCurrentMX).InUse = false;
                        ((IProfileBase)printerCurrentICC).InUse = true;
                        ((IProfileBase)printerCurrentMXN).InUse = false;
                        wfPrinterProps.RelatedColorProcess.TypeOfProfile = ProfileType.ICCProfile;
                        isDetached = true;
                    }
                }
                else if (mxn.InUse)
                {
                    // All three MXN profile paths must match for the printer to stay unchanged.
                    if (mxn.ContoneProfile == printerCurrentMXN.ContoneProfile &&
                        mxn.DotProofProfile == printerCurrentMXN.DotProofProfile &&
                        mxn.ICCCharacterizationProfile == printerCurrentMXN.ICCCharacterizationProfile)
                    {
                        isDetached = true;
                    }
                    else
                    {
                        IQuarorioResult result = _cpSystem.SystemDB.DBGUI.SetWorkflowProtocolEntry(
                            workflowID,
                              QuarorioResultFactory.GetSuccess(
                                  string.Format(
                                      Resources.SentenceFormat,
                                      Resources.WorkflowStandardForPrinterMXProfilesUpdated,
                                      printerName)),
                              DateTime.Now);
                        if (!result.Succeeded)
                            TraceIf(!result.Succeeded, result);

                        printerCurrentMXN.ContoneProfile = mxn.ContoneProfile;
                        printerCurrentMXN.DotProofProfile = mxn.DotProofProfile;
                        printerCurrentMXN.ICCCharacterizationProfile = mxn.ICCCharacterizationProfile;
                        ((IProfileBase)printerCurrentMX).InUse = false;
                        ((IProfileBase)printerCurrentICC).InUse = false;
                        ((IProfileBase)printerCurrentMXN).InUse = true;
                        wfPrinterProps.RelatedColorProcess.TypeOfProfile = ProfileType.MxnProfile;
                        isDetached = true;
                    }
                }
            }
            // False tells the caller to reset the printer's standard detail instead of keeping its
            // profiles.
            return isDetached;
        }

        /// <summary>
        /// Set the NonColorProp.
        /// </summary>
        /// <param name="prop">WFPrinterProperties class</param>
        /// <param name="printerId">PrinterId</param>
        /// <returns></returns>
        private IQuarorioResult SetDefaultNonColorProperties(WFPrinterProperties prop, Guid printerId)
        {
            // Without a default workflow there is nothing to copy from, so a custom error is
            // returned and the caller stops creating properties.
            IWorkflow workflow = this._cpSystem.SystemPools.WorkflowPool.GetWorkflowFromDefaults();
			if (workflow == null)
			{
				return QuarorioResultFactory.GetCustomError(Resources.WfManager_NoDefaultWfFound);
			}

			// An empty default workflow or an unknown printer is not an error. The properties keep
			// their constructor values and success is returned.
			if (workflow.WFPrinterSettings.Count <= 0)
			{
				return QuarorioResultFactory.GetSuccess();
			}
            PrinterBase printer = this._cpSystem.SystemPools.PrinterPool.GetPrinter(printerId);
            if (printer != null)
            {
                PrinterBase.PrinterModelCapabilities printerCapabilities = printer.Model;
                // Only the first entry the enumeration yields is used, because of the break.
                // Antialias quality and resolution come from the printer model, while filter,
                // paper path and resolution unit come from that default entry.
                foreach (IWFPrinterProperties printerProperties in workflow.WFPrinterSettings.Values)
				{
					prop.AntialiasingQuality = printerCapabilities.RipDefaultAntialiasQuality;
					prop.CurrentAntialiasingFilter = printerProperties.CurrentAntialiasingFilter;
					prop.CurrentPaperPath = printerProperties.CurrentPaperPath;
					prop.CurrentResolutionUnit = printerProperties.CurrentResolutionUnit;
					prop.Resolution = printerCapabilities.RipDefaultResolution;
					// The default entry's spot sets are cloned and merged into the new properties.
					// When SpotSetItem.Merge reports false, the clone replaces them.
					IEnumerable<ISpotSetItem> spotColors = SpotSetItem.Clone(printerProperties.SpotSetItems);
					if(!SpotSetItem.Merge(spotColors, prop.SpotSetItems))
					{
						prop.SpotSetItems = spotColors;
					}
					// The antialiasing switch comes from the default workflow's RIP settings, not
					// from its printer entry.
					prop.UseAntialiasing = workflow.RipSettings.Antialiasing;
                    break;
				}    
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Interprete the given xml and transform the results in to a dictionary regarding "Type" elements 
        /// in the given xml. Where the key is the Type Id and the full-filled
        /// NativeFileFormatFilter as value.
        /// </summary>
        /// <param name="nativeTypesXML"> An xml with the format like in function 
        /// GetNativeFileFormatFilters() from CP.Db.DbCommon.</param>
        /// <returns>If an error occured next values maybe null: 
        /// NativeFileFormatFilter.Name, NativeFileFormatFilter.Extension.</returns>
        private static Dictionary<System.Guid, IFileFormatFilter> InterpreteNativeTypesXML(string nativeTypesXML)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(nativeTypesXML);
            Dictionary<System.Guid, IFileFormatFilter> nativeFilters = new Dictionary<System.Guid, IFileFormatFilter>();
            // Starts at the node XmlTool.GetXmlNode returns for the Type name and then visits
            // every following sibling, whatever its name. Each visited node must carry a parsable
            // ID, otherwise the Guid constructor throws.
            for (XmlNode nativeNode = XmlTool.GetXmlNode(doc.DocumentElement, TYPE_STR); nativeNode != null; nativeNode = nativeNode.NextSibling)
            {
                string id = XmlTool.ReadXmlNode(nativeNode, WorkflowManager.ID_STR);
                System.Guid imageID = new Guid(id);

                IFileFormatFilter nativeFilter = new FileFormatFilter();
                id = XmlTool.ReadXmlNode(nativeNode, WorkflowManager.NAME_STR);
                // Empty names or extensions are not assigned, so the filter keeps its default
                // values for them.
                if (!string.IsNullOrEmpty(id))
                {
                    nativeFilter.Name = id;
                }
                id = XmlTool.ReadXmlNode(nativeNode, WorkflowManager.EXTENSION_STR);
                if (!string.IsNullOrEmpty(id))
                {
                    nativeFilter.Extension = id;
                }

                // A repeated ID makes Dictionary.Add throw ArgumentException, which reaches the
                // caller.
                nativeFilters.Add(imageID, nativeFilter);
            }
            return nativeFilters;
        }

        /// <summary>
        /// Interprete the given xml and transform the results in to a dictionary regarding "Type" elements 
        /// in the given xml. Where the key is the Type Id and the full-filled
        /// ImageFileFormatFilter as value.
        /// </summary>
        /// <param name="imageTypesXML"> An xml with the format like in function 
        /// GetImageFileFormatFilters() from CP.Db.DbCommon.</param>
        /// <returns>If an error occured next values maybe null: 
        /// ImageFileFormatFilter.Name, ImageFileFormatFilter.Extension.</returns>
        private static Dictionary<System.Guid, IFileFormatFilter> InterpreteImageTypesXML(string imageTypesXML)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(imageTypesXML);
            Dictionary<System.Guid, IFileFormatFilter> imageFilters = new Dictionary<System.Guid, IFileFormatFilter>();
            // Same parsing rules as InterpreteNativeTypesXML: sibling walk from the first Type
            // node, one parsable ID per node, and an exception on a repeated ID.
            for (XmlNode imageNode = XmlTool.GetXmlNode(doc.DocumentElement, TYPE_STR); imageNode != null; imageNode = imageNode.NextSibling)
            {
                string id = XmlTool.ReadXmlNode(imageNode, WorkflowManager.ID_STR);
                System.Guid nativeID = new Guid(id);

                IFileFormatFilter imageFilter = new FileFormatFilter();
                id = XmlTool.ReadXmlNode(imageNode, WorkflowManager.NAME_STR);
                if (!string.IsNullOrEmpty(id))
                {
                    imageFilter.Name = id;
                }
                id = XmlTool.ReadXmlNode(imageNode, WorkflowManager.EXTENSION_STR);
                if (!string.IsNullOrEmpty(id))
                {
                    // As in the native parser, an empty extension leaves the default value in
                    // place.
                    imageFilter.Extension = id;
                }

                imageFilters.Add(nativeID, imageFilter);
            }
            return imageFilters;
        }
        #endregion
	}
}
