/*
 * Backs up and restores calibration sets and color conversion policies as XML. Each task class
 * derives from QuarorioBaseBackupRestoreTask, which supplies the shared _logItem, progress
 * reporting and finished events. Calibration backup writes full XML only for valid sets that are
 * not QUARORIO sets; for QUARORIO sets it records only their customer rules and any status other
 * than deactivated. Calibration restore resets every set's customer rules and deactivates every
 * set first. It then writes the backed-up sets, re-activates the listed ones and re-applies the
 * saved rules, and that order decides the final state. Color policy backup reads the four RGB/CMYK
 * input and output pairs from the database, and restore writes each saved pair back through a
 * small property holder class.
 */
#region Imports

using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using QUARORIO.CPTypes.ExportImport;

#endregion


namespace QUARORIO.ExportImport.BackupRestoreEntities
{
	/// <summary>
	/// Backup and restore task for calibration sets. Backup returns a document rooted at
	/// CaliContainers. Restore reads the same child elements under
	/// EnvironmentBackup/CaliContainers, so the exported root is expected to sit under an
	/// EnvironmentBackup element when it comes back.
	/// </summary>
	public class QuarorioBackupRestoreCaliSets : QuarorioBaseBackupRestoreTask
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="QuarorioBackupRestoreCaliSets"/> class.
		/// </summary>
		/// <param name="cpSystem">The cp system.</param>
        /// <param name="removedEntitiesHandler">The handler which will manage the removed entities.</param>
        public QuarorioBackupRestoreCaliSets(QUARORIO.CPTypes.System.ICPSystem cpSystem, Interfaces.IRemovedEntitiesHandler removedEntitiesHandler) : base(cpSystem, removedEntitiesHandler)
		{
			// Set once here; Backup passes this name with the log item's ID to the started event.
			_logItem.TaskName = Localized.Resources.Properties.Resources.SysBcpRst_CaliSets_task_name;
		}

		/// <summary>
		/// Exports the quarorio backup report.
		/// </summary>
		/// <returns></returns>
		public override System.Xml.XmlDocument Backup()
		{
			OnBackupStarted(new BackupRestoreJobStartedEventArgs(_logItem.TaskName, _logItem.ID));
			// Display names of sets exported in full, handed to the finished event; QUARORIO sets
			// are never added here.
			List<string> validEntitiesNames = new List<string>();
            // Names of sets that fail Validate. They are skipped, and each one later produces a
            // warning instead of the success message.
            List<string> caliContainersInvalid = new List<string>();
            List<QUARORIO.CP.CaliContainers.CaliContainer> allCaliContainers = _cpSystem.SystemPools.CaliContainers.Get();


            // Add root element
            System.Xml.XmlDocument allCaliContainersXml = new System.Xml.XmlDocument();
            // The root is a single empty CaliContainers element. Every exported child
            // (CaliContainer, CaliContainerRule, CaliContainerNotDeactivated) is appended to it.
            allCaliContainersXml.LoadXml(string.Format("<{0}/>", "CaliContainers"));

			// Export one by one report
            try
            {
                if (allCaliContainers.Count > 0)
                {
                    // Starts at 1 so each progress value is the share of sets done including the
                    // current one; with 4 sets the calls report 25, 50, 75 and 100.
                    int processedElements = 1;

                    foreach (QUARORIO.CP.CaliContainers.CaliContainer detailedCaliContainer in allCaliContainers)
                    {
                        // Only sets that are not QUARORIO sets are exported in full. QUARORIO sets
                        // go to the else branch, where only their customer rules and activation
                        // state are recorded.
                        if (!detailedCaliContainer.IsQUARORIOCaliContainer)
                        {
                            // Invalid Calibration Set will not be exported
                            if (!detailedCaliContainer.Validate())
                            {
                                caliContainersInvalid.Add(detailedCaliContainer.Name);
                                continue;
                            }

                            System.Xml.XmlDocument currentCaliContainerXml = new System.Xml.XmlDocument();
                            // GetXml yields a document shaped as CaliContainers/CaliContainer;
                            // UpdateFilePaths and the copy below both select that path.
                            currentCaliContainerXml.LoadXml(detailedCaliContainer.GetXml());

                            // Gamut data for additional files
                            QUARORIO.ExportImport.CommonHelpers.CommonCaliSetHelpers.AddGamutNodes(_cpSystem.Interop.HFTools.ProfileAccess, currentCaliContainerXml, _logItem, true, QUARORIO.ExportImport.CommonHelpers.CommonHelpers.ReadBaseDataDir(_cpSystem.SystemDB.DBCommon));

                            // add prelinearization files data
                            QUARORIO.ExportImport.CommonHelpers.CommonCaliSetHelpers.AddPrelinearizationFiles(currentCaliContainerXml, detailedCaliContainer);

                            // Update the file paths to behave properly on other systems.
                            UpdateFilePaths(currentCaliContainerXml);

                            //Adds all detailed caliContainer Xml nodes to the Root of all caliContainers
                            System.Xml.XmlNode caliContainerNode = allCaliContainersXml.CreateNode(System.Xml.XmlNodeType.Element, ("CaliContainer"), "");
                            // Only the inner content is copied into a fresh CaliContainer element,
                            // so attributes on the source element are not carried over. The gamut,
                            // prelinearization and path steps above run first because their
                            // results are part of this content.
                            caliContainerNode.InnerXml = currentCaliContainerXml.SelectSingleNode("/CaliContainers/CaliContainer").InnerXml;
                            allCaliContainersXml.DocumentElement.AppendChild(caliContainerNode);

                            // The entry name is built from a resource format string with the set's
                            // Name and ID.
                            validEntitiesNames.Add(string.Format(QUARORIO.Localized.Resources.Properties.Resources.CaliContainerNameAndId, detailedCaliContainer.Name, detailedCaliContainer.ID));
                        }
                        else
                        {
                            // find out if anything was changed through QUARORIO's mechanism
                            bool anyRuleIsChanged = false;
                            //*** Calibration rules become an own node
                            QUARORIO.DeviceCalibration.ICalibrationRules calRules = detailedCaliContainer.GetCalibrationRules();

                            // A null rules object counts as unchanged, so nothing is written for
                            // that set.
                            if (calRules != null && calRules.HasCustomerRules)
                            {
                                anyRuleIsChanged = true;
                            }

                            //*** only export the rules if they include customer rules
                            if (anyRuleIsChanged)
                            {
                                // Builds CaliContainerRule from two parts: CaliContainerRuleId
                                // holds the set ID as text, and CaliContainerRuleValue holds the
                                // imported root of the stored rules XML. Restore looks the set up
                                // by that ID and writes the value's inner XML back.
                                XmlNode global_rulenode = allCaliContainersXml.CreateElement("CaliContainerRule");
                                /* rule id */
                                XmlNode ruleId = allCaliContainersXml.CreateElement("CaliContainerRuleId");
                                XmlNode rule_idText = allCaliContainersXml.CreateTextNode(detailedCaliContainer.ID.ToString());

                                ruleId.AppendChild(rule_idText);

                                XmlDocument rulesXml = new XmlDocument();

                                // The stored CalibrationRules string must be well-formed XML;
                                // LoadXml throws XmlException otherwise, and that is not the
                                // exception type caught below.
                                rulesXml.LoadXml(detailedCaliContainer.CalibrationRules);

                                XmlNode ruleContent = allCaliContainersXml.CreateElement("CaliContainerRuleValue");
                                // ImportNode with deep set to true copies the rules root and its
                                // subtree into the export document, because a node owned by
                                // another XmlDocument cannot be appended directly.
                                XmlNode rule = allCaliContainersXml.ImportNode(rulesXml.DocumentElement, true);
                                ruleContent.AppendChild(rule);

                                global_rulenode.AppendChild(ruleId);
                                global_rulenode.AppendChild(ruleContent);

                                allCaliContainersXml.DocumentElement.AppendChild(global_rulenode);
                            }

                            // Any status other than Deactivated is recorded with its text form.
                            // Restore deactivates all sets first and uses these entries to
                            // re-activate them.
                            if (detailedCaliContainer.ActivationStatus != QUARORIO.CPTypes.ActivationStatus.Deactivated)
                            {
                                XmlNode globalNotDeactivatedNode = allCaliContainersXml.CreateElement("CaliContainerNotDeactivated");
                                XmlNode idNode = allCaliContainersXml.CreateElement("ID");
                                XmlNode activationStatusNode = allCaliContainersXml.CreateElement("ActivationStatus");
                                XmlNode idText = allCaliContainersXml.CreateTextNode(detailedCaliContainer.ID.ToString());
                                XmlNode activationStatusText = allCaliContainersXml.CreateTextNode(detailedCaliContainer.ActivationStatus.ToString());

                                idNode.AppendChild(idText);
                                activationStatusNode.AppendChild(activationStatusText);
                                globalNotDeactivatedNode.AppendChild(idNode);
                                globalNotDeactivatedNode.AppendChild(activationStatusNode);

                                allCaliContainersXml.DocumentElement.AppendChild(globalNotDeactivatedNode);
                            }

                        }
                        // Calculate progress.
                        CalculateProgress(0, 100, ((double)processedElements / allCaliContainers.Count) * 100);

                        // Move to next entry
                        processedElements++;
                    }
                }

                // Log the invalid calibration sets, or success if there are none.
                if (caliContainersInvalid.Count > 0)
                {
                    foreach (string caliContainerInvalid in caliContainersInvalid)
                    {
                        // One warning per invalid set, formatted with its name.
                        LogWarning(string.Format(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_Invalid_CaliSets_Bcp_warning_message, caliContainerInvalid));
                    }
                }
                else
                {
                    // Success is logged only when no set failed validation; invalid sets produce
                    // warnings, not errors.
                    LogSuccess(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_CaliSets_Bcp_success_message);
                }
            }
            catch (CPTypes.ExportImport.QuarorioExportImportException ex)
            {
                // Only this exception type is handled. It is logged as an error, and Backup still
                // finishes normally and returns whatever was built so far. Any other exception
                // leaves the method before the finished event is raised.
                LogError(ex.ImportExportErrorMessage);
            }

			// The task result is set before the finished event so that listeners receive it.
			_logItem.TaskResult = CheckLogItemFinalResult();

			OnBackupFinished(new BackupRestoreJobFinishedEventArgs(_logItem, validEntitiesNames));
			return allCaliContainersXml;
		}

		/// <summary>
		/// Restores the quarorio environment.
		/// </summary>
		/// <param name="restoreXmlDoc">The restore XML document.</param>
		/// <returns></returns>
		public override bool Restore(System.Xml.XmlDocument restoreXmlDoc)
		{
			// Set progress
			CalculateProgress(0, 100, 0);

			// Create an empty list of validated entities names.
            List<string> validEntitiesNames = new List<string>();

			// Variable that holds this method result.
			bool isEntireReportImportedSuccessfully = restoreXmlDoc != null;

            // verify license for custom calibration sets
            if (!_cpSystem.ProductInfo.IsLicenseAvailable(CPTypes.ProductInfo.Licenses.CustomCalibrationSets))
            {
                // Without the custom calibration sets license, the whole restore is skipped,
                // including the resets below. The method then returns false but still sets the
                // task result and raises the finished event.
                LogError(QuarorioExportImportResource.QuarorioExportImportWorkflowJob_ImportCall_CaliContainer_NoCustomAllowed);
                // next calls would throw an exception and break others calibration sets
                isEntireReportImportedSuccessfully = false;
            }

			// A null document also arrives here as false, so nothing below dereferences it.
			if (isEntireReportImportedSuccessfully)
			{
                // Customer rules are reset to reference rules before the backup is applied. Sets
                // that have no CaliContainerRule entry in the backup therefore end with reference
                // rules.
                ResetAllQuarorioCalibrationCustomerRules();

                //Reset Activation Status for all
                ResetAllQuarorioActivationStatuses();

                // Each CaliContainer element here is a full set that Backup exported from a
                // non-QUARORIO set.
                XmlNodeList entries = restoreXmlDoc.SelectNodes("EnvironmentBackup/CaliContainers/CaliContainer");

				if (entries.Count != 0)
				{
					// Restore entries
					List<QUARORIO.CP.CaliContainers.CaliContainer> caliContainerReport = new List<QUARORIO.CP.CaliContainers.CaliContainer>();

					for (int i = 0; i < entries.Count; i++)
					{
                        string caliContainerXml = string.Empty;

                        // RestoreArchivedFiles turns the entry into the set XML to load. If it
                        // reports failure, the overall result becomes false, but processing
                        // continues with the text it returned.
                        if (!RestoreArchivedFiles(entries[i].OuterXml, out caliContainerXml))
						{
							isEntireReportImportedSuccessfully = false;
						}

                        System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                        xmlDoc.LoadXml(caliContainerXml);

                        // Called with the same profile access, log item and base data directory
                        // arguments that Backup passes to AddGamutNodes.
                        QUARORIO.ExportImport.CommonHelpers.CommonCaliSetHelpers.UpdateInitialCalibration(_cpSystem.Interop.HFTools.ProfileAccess, xmlDoc.DocumentElement, _logItem, true, QUARORIO.ExportImport.CommonHelpers.CommonHelpers.ReadBaseDataDir(_cpSystem.SystemDB.DBCommon));

                        QUARORIO.CP.CaliContainers.CaliContainer currentCaliContainer = new QUARORIO.CP.CaliContainers.CaliContainer();

						// SetXml is given the CaliContainers wrapper that GetXml produces, so the
						// single element is wrapped before loading.
						currentCaliContainer.SetXml("<CaliContainers>" + caliContainerXml + "</CaliContainers>");

                        // The removed-entities handler checks the set and may adjust it. Each
                        // nested message is copied into the task log under the calibration
                        // container pool category, and the set is kept only if the overall result
                        // is not an error.
                        QUARORIO.Interfaces.QuarorioResult.IQuarorioResult removedEntitiesResult = _removedEntitiesHandler.CheckAndUpdateCalibrationSet(currentCaliContainer);

						// Log all errors and warnings.
                        foreach (var result in removedEntitiesResult.NestedResults)
						{
							_logItem.LogMessages.Add(new QUARORIO.CPTypes.ExportImport.BackupRestoreTaskLogMessage(new QUARORIO.CPTypes.QuarorioResult.QuarorioResult(
								CPTypes.QuarorioResult.QuarorioResultCategory.SystemPools, CPTypes.QuarorioResult.QuarorioResultType.CaliContainerPool), result.UserMessage));
						}

						if (!removedEntitiesResult.IsError)
						{
							caliContainerReport.Add(currentCaliContainer);
						}

                        // Progress for this parsing pass stays in the 30 to 40 band, driven by the
                        // entry index and count.
                        CalculateProgress(30, 40, entries.Count, i);
					}

					for (int i = 0; i < caliContainerReport.Count; i++)
					{
						// Sets are written one at a time, only after all entries have been parsed.
						// A failed write logs an error and clears the overall result, but the
						// remaining writes still run.
						bool isEnvImportedSuccessfully = _cpSystem.SystemDB.DBGUI.SetPrinterCaliContainerObject(new QUARORIO.CP.CaliContainers.CaliContainer[] { caliContainerReport[i] });
						// The name is added before the write result is checked, so sets whose
						// write failed are also listed.
						validEntitiesNames.Add(string.Format(QUARORIO.Localized.Resources.Properties.Resources.CaliContainerNameAndId, caliContainerReport[i].Name, caliContainerReport[i].ID));
						// Check if import/export was successful, and log accordingly.
						if (!isEnvImportedSuccessfully)
						{
							LogError(Localized.Resources.Properties.Resources.SysBcpRst_CaliSets_Rst_error_update_msg);
							isEntireReportImportedSuccessfully = false;
						}
                        CalculateProgress(40, 60, entries.Count, i);
					}

					// If import/export was successfull.
					if (isEntireReportImportedSuccessfully)
					{
						// Logged only if every archived-file step and every write succeeded.
						LogSuccess(Localized.Resources.Properties.Resources.SysBcpRst_CaliSets_Rst_success_msg);
					}
				}
				else
				{
					// A backup with zero full sets is reported as success, and the resets above
					// still stay in effect.
					LogSuccess(Localized.Resources.Properties.Resources.SysBcpRst_CaliSets_Rst_zeroCaliSets_found_msg);
				}

                // Set progress
                CalculateProgress(30, 60, 1, 1);

				//Repair Activation Status for all not in state - inactive
				XmlNodeList notInactiveEntries = restoreXmlDoc.SelectNodes("EnvironmentBackup/CaliContainers/CaliContainerNotDeactivated");

                // These entries come only from QUARORIO sets that were not deactivated at backup
                // time. Every set is deactivated by now, so this pass decides which ones become
                // active again.
                if (notInactiveEntries != null && notInactiveEntries.Count != 0)
				{
					List<QUARORIO.CP.CaliContainers.CaliContainer> notInactiveCaliFileReports = new List<QUARORIO.CP.CaliContainers.CaliContainer>();

					for (int i = 0; i < notInactiveEntries.Count; i++)
					{
                        // Each entry has its own try block. A malformed ID (the Guid constructor
                        // throws FormatException) or a failing lookup goes to the general log and
                        // is skipped without stopping the others or failing the task.
                        try
						{
                            CalculateProgress(60, 90, notInactiveEntries.Count, i);

                            System.Xml.XmlNode reportCaliFileIdNode = notInactiveEntries[i].SelectSingleNode("ID");
                            System.Xml.XmlNode reportCaliFileActivationStatusNode = notInactiveEntries[i].SelectSingleNode("ActivationStatus");

                            // The stored ActivationStatus text is only checked for presence. Every
                            // matched set is set to Activated whatever its saved value was.
                            if (reportCaliFileIdNode != null && reportCaliFileActivationStatusNode != null)
                            {
                                Guid id = new Guid(reportCaliFileIdNode.InnerText);

                                // IDs with no matching set in the pool are skipped without a log
                                // entry.
                                QUARORIO.CP.CaliContainers.CaliContainer reportedCalisetFile = _cpSystem.SystemPools.CaliContainers.Get(id);

                                if (reportedCalisetFile != null)
                                {
                                    // Repair logic
                                    reportedCalisetFile.ActivationStatus = CPTypes.ActivationStatus.Activated;

                                    notInactiveCaliFileReports.Add(reportedCalisetFile);

                                    // Runs before the batch save below, so a paper can be
                                    // re-activated even if saving the sets then fails.
                                    CheckPrinterAndPaperActivationForNonDeactivatedCalibrationSet(reportedCalisetFile);
                                }
                            }
                            else
                            {
                                global::BasicTools.Logging.Logging.LogMessage("Invalid CaliContainerNotDeactivated XML node.");
                            }
						}
						catch (Exception exc)
						{
							global::BasicTools.Logging.Logging.LogException(exc);
						}
					}

					// Apply changes if any.
					if (notInactiveCaliFileReports.Count > 0)
					{
						// One batch save for all re-activated sets. A failure is logged as an
						// error but does not change the method's return value.
						QUARORIO.CPTypes.QuarorioResult.IQuarorioResult setResult = _cpSystem.SystemPools.CaliContainers.Set(notInactiveCaliFileReports.ToArray());
						if (!setResult.Succeeded)
						{
							LogError(setResult.UserMessage);
						}
					}
				}

                // Customer rules are applied last, after the resets and the re-activation pass.
                XmlNodeList customerRulesEntries = restoreXmlDoc.SelectNodes("EnvironmentBackup/CaliContainers/CaliContainerRule");

                if (customerRulesEntries != null && customerRulesEntries.Count != 0)
                {
                    List<QUARORIO.CP.CaliContainers.CaliContainer> customerRulesReports = new List<QUARORIO.CP.CaliContainers.CaliContainer>();

                        for (int i = 0; i < customerRulesEntries.Count; i++)
                        {
                            // Same per-entry handling as the activation pass: bad IDs and
                            // exceptions are logged and skipped.
                            try
                            {
                                CalculateProgress(90, 100, customerRulesEntries.Count, i);
                                System.Xml.XmlNode ruleIdNode = customerRulesEntries[i].SelectSingleNode("CaliContainerRuleId");
                                System.Xml.XmlNode ruleValueNode = customerRulesEntries[i].SelectSingleNode("CaliContainerRuleValue");

                                if (ruleIdNode != null && ruleValueNode != null)
                                {
                                    Guid id = new Guid(ruleIdNode.InnerText);

                                    QUARORIO.CP.CaliContainers.CaliContainer reportedCaliSet = _cpSystem.SystemPools.CaliContainers.Get(id);

                                    if (reportedCaliSet != null)
                                    {
                                        // The value's InnerXml is the rules root element that
                                        // Backup imported, so the stored rules string comes back
                                        // as it was saved.
                                        reportedCaliSet.CalibrationRules = ruleValueNode.InnerXml;

                                        customerRulesReports.Add(reportedCaliSet);
                                    }
                                }
                                else
                                {
                                    global::BasicTools.Logging.Logging.LogMessage("Invalid CaliContainerRule XML node.");
                                }
                            }
                            catch (Exception exc)
                            {
                                global::BasicTools.Logging.Logging.LogException(exc);
                            }
                        }

                    // Apply changes if any.
                    if (customerRulesReports.Count > 0)
                    {
                        // One batch save for all sets with restored rules; a failure logs an error
                        // without affecting the return value.
                        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult setResult = _cpSystem.SystemPools.CaliContainers.Set(customerRulesReports.ToArray());
                        if (!setResult.Succeeded)
                        {
                            LogError(setResult.UserMessage);
                        }
                    }
                }
			}
			// Reached on every path, including a missing license or a null document.
			_logItem.TaskResult = CheckLogItemFinalResult();

            // show completed progress
            CalculateProgress(0, 100, 100);
			OnRestoreFinished(new BackupRestoreJobFinishedEventArgs(_logItem, validEntitiesNames));

			return isEntireReportImportedSuccessfully;
		}

        /// <summary>
        /// Re-activates the paper type of a re-activated set when the set has exactly one binding
        /// and that binding's printer type is not deactivated. For example, one binding with an
        /// Activated printer type and a Deactivated paper leads to the paper being set to Activated
        /// and saved. With two bindings, or with a deactivated printer type, nothing changes.
        /// </summary>
        private void CheckPrinterAndPaperActivationForNonDeactivatedCalibrationSet(QUARORIO.CP.CaliContainers.CaliContainer caliContainer)
        {
            // The cast is needed to reach PrinterTypePool. It throws InvalidCastException if the
            // system pools object does not implement IPrinterPaperPools.
            if ((caliContainer.Bindings.Length == 1) 
                && (((QUARORIO.CPTypes.System.IPrinterPaperPools)_cpSystem.SystemPools).PrinterTypePool.GetTypeSettingsForPrinter(caliContainer.Bindings[0].PrinterType).ActivationStatus != QUARORIO.CPTypes.ActivationStatus.Deactivated))
            {
                QUARORIO.CPTypes.PaperSettings.PaperTypeClass detailedPaper = _cpSystem.SystemPools.PaperPool.GetPaperType(caliContainer.Bindings[0].PaperType);

                if (detailedPaper.ActivationStatus == CPTypes.ActivationStatus.Deactivated)
                {
                    detailedPaper.ActivationStatus = CPTypes.ActivationStatus.Activated;

                    // Only this one paper is passed to UpdatePapers.
                    _cpSystem.SystemPools.PaperPool.UpdatePapers(new List<QUARORIO.CPTypes.PaperSettings.PaperTypeClass>() { detailedPaper });
                }
            }
        }

		/// <summary>
		/// Updates the file paths in the xml doc in order to restore the further data in The calibration set.
		/// </summary>
		/// <param name="xmlDoc"></param>
		private void UpdateFilePaths(System.Xml.XmlDocument xmlDoc)
		{
			// Expects the CaliContainers/CaliContainer shape from GetXml. Each path-bearing node
			// is handed to the base helper with the same flag pair (true, false), and an absent
			// element is passed on as a null node.
			System.Xml.XmlNode rootNode = xmlDoc.SelectSingleNode("CaliContainers/CaliContainer");

			System.Xml.XmlNode printerICCPath = rootNode.SelectSingleNode("PrinterICC");
			UpdateFilePathForSingleNode(xmlDoc, printerICCPath, true, false);

			System.Xml.XmlNode RGBPrelinearizationFile = rootNode.SelectSingleNode("RGBPrelinearizationFile");
			UpdateFilePathForSingleNode(xmlDoc, RGBPrelinearizationFile, true, false);

			System.Xml.XmlNode OGPrelinearizationFile = rootNode.SelectSingleNode("OGPrelinearizationFile");
			UpdateFilePathForSingleNode(xmlDoc, OGPrelinearizationFile, true, false);

			System.Xml.XmlNode OGVPrelinearizationFile = rootNode.SelectSingleNode("OGVPrelinearizationFile");
			UpdateFilePathForSingleNode(xmlDoc, OGVPrelinearizationFile, true, false);

			System.Xml.XmlNode WhitePrelinearizationFile = rootNode.SelectSingleNode("WhitePrelinearizationFile");
			UpdateFilePathForSingleNode(xmlDoc, WhitePrelinearizationFile, true, false);

			// Per detail, InitialCalibration and FullGamutFile are taken once through
			// SelectSingleNode. OriginalFullGamutFile and AdditionalFullGamutFile may repeat, so
			// every match of those is processed.
			System.Xml.XmlNodeList detailNodes = rootNode.SelectNodes("Details/Detail");
			foreach (System.Xml.XmlNode detailNode in detailNodes)
			{
				System.Xml.XmlNode initialCaliPath = detailNode.SelectSingleNode("InitialCalibration");
				UpdateFilePathForSingleNode(xmlDoc, initialCaliPath, true, false);

				System.Xml.XmlNode fullGamutPath = detailNode.SelectSingleNode("FullGamutFile");
				UpdateFilePathForSingleNode(xmlDoc, fullGamutPath, true, false);

                // read out theOriginalFullGamutFile files
                System.Xml.XmlNodeList originalFullGamutPaths = detailNode.SelectNodes("OriginalFullGamutFile");

                if (originalFullGamutPaths != null)
                {
                    foreach (System.Xml.XmlNode path in originalFullGamutPaths)
                    {
                        UpdateFilePathForSingleNode(xmlDoc, path, true, false);
                    }
                }


                // read out the AdditionalFullGamutFile files
                System.Xml.XmlNodeList additionalGamutPaths = detailNode.SelectNodes("AdditionalFullGamutFile");

                if (additionalGamutPaths != null)
                {
                    foreach (System.Xml.XmlNode path in additionalGamutPaths)
                    {
                        UpdateFilePathForSingleNode(xmlDoc, path, true, false);
                    }
                }
			}
		}

        /// <summary>
        /// Set all existing caliContainer through QUARORIO to their reference rule again.
        /// </summary>
        private void ResetAllQuarorioCalibrationCustomerRules()
        {
            // Works on the pool's current sets. Changes are made in memory and saved in one batch
            // at the end.
            List<QUARORIO.CP.CaliContainers.CaliContainer> caliContainers = _cpSystem.SystemPools.CaliContainers.Get();

            if (caliContainers != null && caliContainers.Count > 0)
            {
                List<QUARORIO.CP.CaliContainers.CaliContainer> customerRulesReports = new List<QUARORIO.CP.CaliContainers.CaliContainer>();

                foreach (QUARORIO.CP.CaliContainers.CaliContainer caliContainer in caliContainers)
                {
                    bool anyRuleIsChanged = false;
                    QUARORIO.DeviceCalibration.ICalibrationRules calRules = caliContainer.GetCalibrationRules();

                    if (calRules != null)
                    {
                        if (calRules.HasCustomerRules)
                        {
                            anyRuleIsChanged = true;
                        }
                    }

                    //*** only reset the rules if they include customer rules
                    if (anyRuleIsChanged)
                    {
                        // Each set is reset in its own try block; an exception goes to the general
                        // log, and that set is left out of the batch.
                        try
                        {
                            calRules.SetCustomerRuleToReferenceRule();

                            string ruleXml;
                            string profileXml;
                            // The reset rules are serialized to rule and profile XML and stored
                            // back on the set, because the set is what the pool saves.
                            calRules.GetXml(out ruleXml, out profileXml);

                            caliContainer.SetCalibrationRulesXml(ruleXml, profileXml);

                            customerRulesReports.Add(caliContainer);
                        }
                        catch (Exception exc)
                        {
                            global::BasicTools.Logging.Logging.LogException(exc);
                        }
                    }
                }

                // Apply changes if any.
                if (customerRulesReports.Count > 0)
                {
                    // An empty batch skips the save entirely; a failed save logs its message as an
                    // error.
                    QUARORIO.CPTypes.QuarorioResult.IQuarorioResult setResult = _cpSystem.SystemPools.CaliContainers.Set(customerRulesReports.ToArray());
                    if (!setResult.Succeeded)
                    {
                        LogError(setResult.UserMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Resets the activation status of all calibration sets to inactive.
        /// </summary>
        private void ResetAllQuarorioActivationStatuses()
        {
            // Deactivates every set that is not already deactivated, QUARORIO or not. Restore
            // later re-activates the sets listed in CaliContainerNotDeactivated entries.
            List<QUARORIO.CP.CaliContainers.CaliContainer> caliContainers = _cpSystem.SystemPools.CaliContainers.Get();

            if (caliContainers != null && caliContainers.Count > 0)
            {
                List<QUARORIO.CP.CaliContainers.CaliContainer> caliReports = new List<QUARORIO.CP.CaliContainers.CaliContainer>();

                foreach (QUARORIO.CP.CaliContainers.CaliContainer caliContainer in caliContainers)
                {
                    // Already deactivated sets are left out, so the batch holds only real changes.
                    if (caliContainer.ActivationStatus != QUARORIO.CPTypes.ActivationStatus.Deactivated)
                    {
                        caliContainer.ActivationStatus = QUARORIO.CPTypes.ActivationStatus.Deactivated;
                        caliReports.Add(caliContainer);
                    }
                }

                // Apply changes if any.
                if (caliReports.Count > 0)
                {
                    QUARORIO.CPTypes.QuarorioResult.IQuarorioResult setResult = _cpSystem.SystemPools.CaliContainers.Set(caliReports.ToArray());
                    if (!setResult.Succeeded)
                    {
                        LogError(setResult.UserMessage);
                    }
                }

            }
        }
	}
}


namespace QUARORIO.ExportImport.BackupRestoreEntities
{
	/// <summary>
	/// Backup and restore task for the color conversion policy table, one policy per input and
	/// output color space pair; RGB and CMYK give four pairs. The exported root is
	/// ColorConversionPolicies, and Restore reads its ColorConversionPolicy children under
	/// EnvironmentBackup.
	/// </summary>
	public class QuarorioBackupRestoreColorConversionPolicy : QuarorioBaseBackupRestoreTask
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="QuarorioBackupRestoreColorConversionPolicy"/> class.
		/// </summary>
		/// <param name="cpSystem">The cp system.</param>
        /// <param name="removedEntitiesHandler">The handler which will manage the removed entities.</param>
        public QuarorioBackupRestoreColorConversionPolicy(QUARORIO.CPTypes.System.ICPSystem cpSystem, Interfaces.IRemovedEntitiesHandler removedEntitiesHandler) : base(cpSystem, removedEntitiesHandler)
		{
			_logItem.TaskName = Localized.Resources.Properties.Resources.SysBcpRst_ColorConvers_task_name;
		}

		/// <summary>
		/// Exports the quarorio backup report.
		/// </summary>
		/// <returns></returns>
		public override System.Xml.XmlDocument Backup()
		{
			OnBackupStarted(new BackupRestoreJobStartedEventArgs(_logItem.TaskName, _logItem.ID));
			// Stays empty in this task, so both finished events receive an empty name list.
			List<string> validEntitiesNames = new List<string>();

			System.Xml.XmlDocument policiesDoc = new System.Xml.XmlDocument();

			XmlNode allPolicyNode = policiesDoc.CreateElement("ColorConversionPolicies");
			policiesDoc.AppendChild(allPolicyNode);

            //RGB-RGB Policy
            string policyXmlRGBRGB = GetPolicyXml(CPTypes.Types.ColorSpace.csRGB, CPTypes.Types.ColorSpace.csRGB);
            //RGB-CMYK Policy
            string policyXmlRGBCMYK = GetPolicyXml(CPTypes.Types.ColorSpace.csRGB, CPTypes.Types.ColorSpace.csCMYK);
            //CMYK-RGB Policy
            string policyXmlCMYKRGB = GetPolicyXml(CPTypes.Types.ColorSpace.csCMYK, CPTypes.Types.ColorSpace.csRGB);
            //CMYK-CMYK Policy
            string policyXmlCMYKCMYK = GetPolicyXml(CPTypes.Types.ColorSpace.csCMYK, CPTypes.Types.ColorSpace.csCMYK);

			// Assigning InnerXml parses the joined fragments as children of the root. A pair whose
			// database read failed contributes an empty string and is simply absent; if only
			// RGB-CMYK fails, the root holds three ColorConversionPolicy elements.
			policiesDoc.DocumentElement.InnerXml = policyXmlRGBRGB + policyXmlRGBCMYK + policyXmlCMYKRGB + policyXmlCMYKCMYK;

			// Logged regardless of whether any pair was left out of the export.
			LogSuccess(Localized.Resources.Properties.Resources.SysBcpRst_ColorConvers_Bcp_success_msg);

			_logItem.TaskResult = CheckLogItemFinalResult();
			OnBackupFinished(new BackupRestoreJobFinishedEventArgs(_logItem, validEntitiesNames));
			return policiesDoc;
		}

		/// <summary>
		/// Restores the quarorio environment.
		/// </summary>
		/// <param name="restoreXmlDoc">The restore XML document.</param>
		/// <returns></returns>
		public override bool Restore(System.Xml.XmlDocument restoreXmlDoc)
		{
			// Set progress
			CalculateProgress(0, 100, 0);

			// Create an empty list of validated entities names.
			List<string> validEntitiesNames = new List<string>();

			// Variable that holds this method result.
            bool isEntireReportImportedSuccessfully = restoreXmlDoc != null;

			// A null document skips the body, and the method returns false.
			if (isEntireReportImportedSuccessfully)
			{
				XmlNodeList entries = restoreXmlDoc.SelectNodes("EnvironmentBackup/ColorConversionPolicies/ColorConversionPolicy");

				if (entries.Count != 0)
				{
                    // Overwritten for each entry, so after the loop it reflects only the last
                    // entry. Earlier failures have already logged errors and cleared the overall
                    // result.
                    bool isEnvImportedSuccessfully = false;

					for (int i = 0; i < entries.Count; i++)
					{
                        string policyXml = string.Empty;

                        // On failure the overall result becomes false, but the returned text is
                        // still passed to RestorePolicyDB.
                        if (!RestoreArchivedFiles(entries[i].OuterXml, out policyXml))
						{
							isEntireReportImportedSuccessfully = false;
						}

                        // Exceptions thrown while parsing the policy are not caught here and leave
                        // Restore before the finished event.
                        isEnvImportedSuccessfully = RestorePolicyDB(policyXml);

						// Check if import was successful, and log accordingly.
						if (!isEnvImportedSuccessfully)
						{
							LogError(Localized.Resources.Properties.Resources.SysBcpRst_ColorConvers_Rst_failed_msg);
							isEntireReportImportedSuccessfully = false;
						}
					}

					// If import/export was successfull.
					if (isEnvImportedSuccessfully)
					{
						LogSuccess(Localized.Resources.Properties.Resources.SysBcpRst_ColorConvers_Rst_success_msg);
					}
				}
				else
				{
					// An empty policy list is logged as a warning here, whereas the calibration
					// task logs zero sets as success.
					LogWarning(Localized.Resources.Properties.Resources.SysBcpRst_ColorConvers_Rst_zeroColorCons_found_msg);
				}
			}

			_logItem.TaskResult = CheckLogItemFinalResult();

			// Set progress
			CalculateProgress(0, 100, 100);

			OnRestoreFinished(new BackupRestoreJobFinishedEventArgs(_logItem, validEntitiesNames));

			return isEntireReportImportedSuccessfully;
		}

		/// <summary>
		/// Gets Policy xml.
		/// </summary>
		private string GetPolicyXml(CPTypes.Types.ColorSpace inputCS, CPTypes.Types.ColorSpace outputCS)
		{
			// Returns the outer XML of one ColorConversionPolicy element for the given pair. When
			// the database read fails, it returns an empty string, and the failure is only written
			// to the general log.
			string policyXml = string.Empty;
			System.Xml.XmlDocument xmlDocument = null;

			// The out parameters of the read replace these initial values; nothing is built from
			// them when the read fails.
			CPTypes.Types.eColorConversionPolicy policy = CPTypes.Types.eColorConversionPolicy.ICCColorTransform;
			string policyProfile = string.Empty;
			CPTypes.Types.ICCRenderingIntent renderingInt = CPTypes.Types.ICCRenderingIntent.icPerceptual;

            if (!_cpSystem.SystemDB.DBGUI.ReadColorConversionPolicy(inputCS, outputCS, out policy, out policyProfile, out renderingInt).Succeeded)
			{
				global::BasicTools.Logging.Logging.LogMessage("QuarorioExportImportColorConversionPolicy - Unable to read all policies from database.");
			}
			else
			{
				xmlDocument = new System.Xml.XmlDocument();

				XmlNode policyNode = xmlDocument.CreateElement("ColorConversionPolicy");
				xmlDocument.AppendChild(policyNode);

				XmlNode inputCSNode = xmlDocument.CreateElement("InputCS");
				XmlNode outputCSNode = xmlDocument.CreateElement("OutputCS");
				XmlNode policyNodeItem = xmlDocument.CreateElement("Policy");
				XmlNode renderingIntNode = xmlDocument.CreateElement("Intent");
				XmlNode policyProfileNode = null;

				// Enum values are written as their names. RestorePolicyDB parses them back with
				// Enum.Parse, so renaming an enum member stops files written with the old name
				// from restoring.
				inputCSNode.InnerText = inputCS.ToString();
				outputCSNode.InnerText = outputCS.ToString();
				policyNodeItem.InnerText = policy.ToString();
				renderingIntNode.InnerText = renderingInt.ToString();

				// The Profile element is added only when a profile path is set; RestorePolicyDB
				// treats its absence as an empty profile.
				if (!string.IsNullOrEmpty(policyProfile))
				{
					policyProfileNode = xmlDocument.CreateElement("Profile");
					policyProfileNode.InnerText = policyProfile;

                    // The archived flag is true only when the profile file exists on this machine
                    // at backup time.
                    bool isArchived = System.IO.File.Exists(policyProfileNode.InnerText);

					// Add Archived attribute
                    QUARORIO.ExportImport.CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDocument, policyProfileNode, isArchived, _cpSystem.PathTranslator);

					// Add the original Path attribute
					string acronimFilePath = ReplaceBaseDirWithAcronym(policyProfile);
					// The path is first passed through ReplaceBaseDirWithAcronym, so the attribute
					// holds that form rather than the absolute path.
					AddOriginalFilePathAttribute(xmlDocument, policyProfileNode, acronimFilePath);
				}
				// Child order is InputCS, OutputCS, Policy, Intent, then an optional Profile.
				// RestorePolicyDB looks the children up by name, so the order itself is not relied
				// on.
				xmlDocument.DocumentElement.AppendChild(inputCSNode);
				xmlDocument.DocumentElement.AppendChild(outputCSNode);
				xmlDocument.DocumentElement.AppendChild(policyNodeItem);
				xmlDocument.DocumentElement.AppendChild(renderingIntNode);
				if (policyProfileNode != null)
				{
					xmlDocument.DocumentElement.AppendChild(policyProfileNode);
				}
			}

			if (xmlDocument != null)
			{
				policyXml = xmlDocument.DocumentElement.OuterXml;
			}

			return policyXml;
		}

		/// <summary>
		/// Restore Policies Database
		/// </summary>
		private bool RestorePolicyDB(string policyXml)
		{

			System.Xml.XmlDocument policyXmlDoc = new System.Xml.XmlDocument();
			policyXmlDoc.LoadXml(policyXml);

			// The XmlElement indexer returns the first child element with that name, or null. A
			// missing InputCS, OutputCS, Policy or Intent element causes a NullReferenceException
			// below, and an unknown name makes Enum.Parse throw ArgumentException.
			XmlNode inputCSNode = policyXmlDoc.DocumentElement["InputCS"];
			XmlNode outputCSNode = policyXmlDoc.DocumentElement["OutputCS"];
			XmlNode policyNode = policyXmlDoc.DocumentElement["Policy"];
			XmlNode renderingIntNode = policyXmlDoc.DocumentElement["Intent"];
			XmlNode policyProfileNode = policyXmlDoc.DocumentElement["Profile"];

			CPTypes.Types.ColorSpace desiredInputCS = (CPTypes.Types.ColorSpace)Enum.Parse(typeof(CPTypes.Types.ColorSpace), inputCSNode.InnerText);
			CPTypes.Types.ColorSpace desiredOutputCS = (CPTypes.Types.ColorSpace)Enum.Parse(typeof(CPTypes.Types.ColorSpace), outputCSNode.InnerText);
			CPTypes.Types.eColorConversionPolicy policy = (CPTypes.Types.eColorConversionPolicy)Enum.Parse(typeof(CPTypes.Types.eColorConversionPolicy), policyNode.InnerText);
			CPTypes.Types.ICCRenderingIntent renderingInt = (CPTypes.Types.ICCRenderingIntent)Enum.Parse(typeof(CPTypes.Types.ICCRenderingIntent), renderingIntNode.InnerText);
			string policyProfile = string.Empty;

			if (policyProfileNode != null)
			{
				policyProfile = policyProfileNode.InnerText;
			}

			// The values are wrapped in ColorConversionPolicyBacup because
			// WriteColorConversionPolicy takes an IColorConversionPolicyProperty. The method
			// returns that write's Succeeded flag.
			QUARORIO.CP.ColorConversion.IColorConversionPolicyProperty colorConversionPolicy = new ColorConversionPolicyBacup(policy,
					desiredInputCS, desiredOutputCS, policyProfile, renderingInt);

            return _cpSystem.SystemDB.DBGUI.WriteColorConversionPolicy(colorConversionPolicy).Succeeded;
		}
	}

	#region Class ColorConversionPolicyBacup

	/// <summary>
	/// Plain data holder implementing IColorConversionPolicyProperty, with one backing field per
	/// property and no validation. RestorePolicyDB fills it through the five-argument constructor.
	/// </summary>
	internal class ColorConversionPolicyBacup : QUARORIO.CP.ColorConversion.IColorConversionPolicyProperty
	{
		private CPTypes.Types.eColorConversionPolicy _colorConversionPolicy;

		/// <summary>
		/// Gets or sets the color conversion policy.
		/// </summary>
		/// <value>The color conversion policy.</value>
		public CPTypes.Types.eColorConversionPolicy ColorConversionPolicy
		{
			get
			{
				return _colorConversionPolicy;
			}
			set
			{
				_colorConversionPolicy = value;
			}
		}

		private CPTypes.Types.ColorSpace _inputColorSpace;

		/// <summary>
		/// Gets or sets the input color space.
		/// </summary>
		/// <value>The input color space.</value>
		public CPTypes.Types.ColorSpace InputColorSpace
		{
			get
			{
				return _inputColorSpace;
			}
			set
			{
				_inputColorSpace = value;
			}
		}

		private CPTypes.Types.ColorSpace _outputColorSpace;

		/// <summary>
		/// Gets or sets the output color space.
		/// </summary>
		/// <value>The output color space.</value>
		public CPTypes.Types.ColorSpace OutputColorSpace
		{
			get
			{
				return _outputColorSpace;
			}
			set
			{
				_outputColorSpace = value;
			}
		}

		/// <summary>
		/// An empty string when the policy has no profile; RestorePolicyDB never passes null.
		/// </summary>
		private string _profile;

		/// <summary>
		/// Gets or sets the profile.
		/// </summary>
		/// <value>The profile.</value>
		public string Profile
		{
			get
			{
				return _profile;
			}
			set
			{
				_profile = value;
			}
		}

		private CPTypes.Types.ICCRenderingIntent _renderingIntent;

		/// <summary>
		/// Gets or sets the rendering intent.
		/// </summary>
		/// <value>The rendering intent.</value>
		public CPTypes.Types.ICCRenderingIntent RenderingIntent
		{
			get
			{
				return _renderingIntent;
			}
			set
			{
				_renderingIntent = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ColorConversionPolicyBacup"/> class.
		/// </summary>
		public ColorConversionPolicyBacup()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ColorConversionPolicyBacup"/> class.
		/// </summary>
		/// <param name="conversionPolicy">The conversion policy.</param>
		/// <param name="inputCS">The input CS.</param>
		/// <param name="outputCS">The output CS.</param>
		/// <param name="profile">The profile.</param>
		/// <param name="renderingIntent">The rendering intent.</param>
		public ColorConversionPolicyBacup(CPTypes.Types.eColorConversionPolicy conversionPolicy, CPTypes.Types.ColorSpace inputCS, CPTypes.Types.ColorSpace outputCS, string profile, CPTypes.Types.ICCRenderingIntent renderingIntent)
		{
			// Arguments are stored as given, with no checks. Callers pass policy, input space,
			// output space, profile and intent in that order, as RestorePolicyDB does.
			_colorConversionPolicy = conversionPolicy;
			_inputColorSpace = inputCS;
			_outputColorSpace = outputCS;
			_profile = profile;
			_renderingIntent = renderingIntent;
		}
	}
	#endregion
}
