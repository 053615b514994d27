/*
 * Writes every pooled printer to XML for a backup and rebuilds the printers from such XML on
 * restore. Backup serializes each printer, appends its spooler settings, custom ICC, calibrations,
 * media and per-paper advanced settings, and rewrites file paths. It then adds the still-activated
 * printer type IDs and the machine name under a Printers root. Restore first drops all Quarorio
 * printer types to Demo and reactivates the types listed in the backup. It then recreates each
 * printer, fixes its calibration files, spooler profile, media and label, and adds the printers to
 * the pool, restoring calibrations and paper settings last. The restore XML is edited in place as
 * printers are processed, so later steps read the restored paths and trimmed calibration lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using BasicTools.Logging;
using QUARORIO.CP;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.Interfaces.ImpositionProofer;
using QUARORIO.CPTypes.Label;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.ExportImport.CommonHelpers;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Tools.Attributes;
using QUARORIO.Win32.Wrappers;
using QUARORIO.CPTypes;
using QUARORIO.BasicTypes.Types;
using BasicTools;
using QUARORIO.BasicTools;
using QUARORIO.Localized.Resources;
using QUARORIO.Tools.XML;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Classes;

namespace QUARORIO.ExportImport.BackupRestoreEntities
{
    /// <summary>
    /// Keeps no state of its own beyond what the base task provides; each Backup or Restore run
    /// reports through the same _logItem, whose task name is fixed in the constructor.
    /// </summary>
    public class QuarorioBackupRestorePrinter : QuarorioBaseBackupRestoreTask
    {
        public QuarorioBackupRestorePrinter(ICPSystem cpSystem, IRemovedEntitiesHandler removedEntitiesHandler)
            : base(cpSystem, removedEntitiesHandler)
        {
            // The task name set here is the one carried by the started and finished events and by
            // the final log item.
            _logItem.TaskName = Localized.Resources.Properties.Resources.SysBcpRst_Printer_task_name;
        }

        /// <summary>
        /// Builds one Printers element with one Printer child per pooled printer, followed by
        /// PrinterTypeNotDeactivated entries and a MachineName element. Restore reads these entries
        /// back from EnvironmentBackup/Printers, so the element names written here must match the
        /// XPath expressions used there. A null printer array still yields a Printers element
        /// holding only the type and machine entries.
        /// </summary>
        public override XmlDocument Backup()
        {
            OnBackupStarted(new BackupRestoreJobStartedEventArgs(_logItem.TaskName, _logItem.ID));
            // Collects one display string per printer, formatted from its name and ID, which is
            // handed to the finished event.
            List<string> itemsToBackup = new List<string>();
            PrinterBase[] allPrinters = _cpSystem.SystemPools.PrinterPool.GetAllPrinters();
            StringBuilder sbb = new StringBuilder();

            if (allPrinters != null)
            {
                for (int i = 0; i < allPrinters.Length; i++)
                {
                    // Each printer gets its own document so the helpers can append to its single
                    // Printer root. The order matters: UpdateFilePaths must run last so it sees
                    // the CustomICC, SpoolerSettings and PrinterCalibrations nodes already added.
                    XmlDocument tempXml = new XmlDocument();
                    tempXml.LoadXml(allPrinters[i].GetXML());
                    AddSpoolerSettings(tempXml, allPrinters[i]);
                    AddCustomICC(tempXml, allPrinters[i]);
                    AddPrinterCalibrations(tempXml, allPrinters[i]);                    
                    AddPaperRelations(tempXml, allPrinters[i]);
                    AddPaperAdvancedSettings(tempXml, allPrinters[i]);                    
                    UpdateFilePaths(tempXml);
                    // Only the outer XML text is kept; the fragments are concatenated and parsed
                    // again as the inner XML of the Printers node below.
                    sbb.Append(tempXml.DocumentElement.OuterXml);
                    itemsToBackup.Add(String.Format(Localized.Resources.Properties.Resources.PrinterNameAndId, allPrinters[i].PrinterName, allPrinters[i].PrinterID));

                    // Progress is the share of printers done. With 4 printers, after i = 0 it is
                    // (1 / 4) * 100 = 25, and after the last printer it reaches 100.
                    CalculateProgress(0, 100, ((Convert.ToDouble(i + 1) / allPrinters.Length) * 100));
                }
            }

            XmlDocument doc = new XmlDocument();
            XmlNode printersNode = doc.CreateNode(XmlNodeType.Element, "Printers", string.Empty);
            // Assigning InnerXml parses the concatenated Printer fragments into child elements of
            // Printers; with no printers the node stays empty.
            printersNode.InnerXml = sbb.ToString();
            doc.AppendChild(printersNode);

            // Records every Quarorio printer type that is activated right now, so restore can
            // reactivate the same types after it has set all of them to Demo.
            foreach (Guid activatedPrinterTypeId in _cpSystem.SystemPools.PrinterTypePool.GetActivatedFilteredPrinterTypeIds(PrinterTypeFilter.QUARORIOPrinters).Values)
            {
                XmlNode printerType = doc.CreateElement("PrinterTypeNotDeactivated");

                XmlNode id = doc.CreateElement("ID");
                XmlNode idValue = doc.CreateTextNode(activatedPrinterTypeId.ToString());
                id.AppendChild(idValue);

                printerType.AppendChild(id);
                doc.DocumentElement.AppendChild(printerType);
            }

            XmlNode machineNameNode = doc.CreateNode(XmlNodeType.Element, "MachineName", "");
            // The machine name is written into the backup only; nothing in this class reads it
            // back.
            machineNameNode.InnerText = System.Environment.MachineName;
            doc.DocumentElement.AppendChild(machineNameNode);


            LogSuccess(Localized.Resources.Properties.Resources.SysBcpRst_Printer_Bcp_success_msg);
            // The final result is derived from the messages logged during the run, so it is
            // computed after the success message has been added.
            _logItem.TaskResult = CheckLogItemFinalResult();

            OnBackupFinished(new BackupRestoreJobFinishedEventArgs(_logItem, itemsToBackup));

            return doc;
        }

        /// <summary>
        /// Runs the base archive-folder restore once for each backed-up Printer element; folders
        /// that cannot be restored are gathered in the caller's list.
        /// </summary>
        public override void RestoreFolders(XmlDocument restoreXmlDoc, List<UnrestorablePathNodeItem> unrestorableFoldersNodeList)
        {
            XmlNodeList printerNodeArray = restoreXmlDoc.SelectNodes(@"EnvironmentBackup/Printers/Printer");
            if (printerNodeArray != null && printerNodeArray.Count != 0)
            {
                foreach (XmlNode printerNode in printerNodeArray)
                {
                    RestoreArchivedFolders(printerNode, unrestorableFoldersNodeList);
                }
            }
        }

        /// <summary>
        /// Returns false when the document is null or when at least one printer could not be
        /// created. Skipped printer types, failed SetXML calls, missing spoolers and failed media
        /// restores only log and leave the result true.
        /// </summary>
        public override bool Restore(XmlDocument restoreXmlDoc)
        {
            CalculateProgress(0, 100, 0);
            bool restoreSuccessful = restoreXmlDoc != null;
            if (restoreSuccessful)
            {
                // All activated Quarorio types are set to Demo first, so only the types named in
                // the backup, plus those of restored printers in AddPrintersToPool, end up
                // activated; running this later would undo those activations.
                ResetAllQuarorioActivationStatuses();

                List<PrinterBase> printers = new List<PrinterBase>();
                XmlNodeList printerNodeArray = restoreXmlDoc.SelectNodes(@"EnvironmentBackup/Printers/Printer");

                //Activate printers whith the IDs in the notDeactivatedPrintersArray
                XmlNodeList notDeactivatedPrintersArray = restoreXmlDoc.SelectNodes(@"EnvironmentBackup/Printers/PrinterTypeNotDeactivated");

                if (notDeactivatedPrintersArray != null && notDeactivatedPrintersArray.Count != 0)
                {
                    List<Guid> activatedPrinters = new List<Guid>();
                    // Each entry is handled in its own try block, so a malformed GUID in one ID
                    // only logs an exception and the remaining entries are still processed.
                    for (int i = 0; i < notDeactivatedPrintersArray.Count; i++)
                    {
                        try
                        {
                            XmlNode id = notDeactivatedPrintersArray[i].SelectSingleNode("ID");

                            if (id != null)
                            {
                                Guid pId = new Guid(id.InnerText);
                                PrinterTypeSettings typeSettings =
                                    _cpSystem.SystemPools.PrinterTypePool.GetTypeSettingsForPrinter(pId);
                                if (typeSettings != null)
                                {
                                    // Status changes are collected and written in one
                                    // UpdateTypeSettingsForPrinter call after the loop; an ID with
                                    // no settings returns null and is skipped.
                                    typeSettings.ActivationStatus = ActivationStatus.Activated;
                                    activatedPrinters.Add(typeSettings.ID);
                                }
                            }
                            else
                            {
                                // A PrinterTypeNotDeactivated element without an ID child is only
                                // logged and skipped.
                                global::BasicTools.Logging.Logging.LogMessage("Invalid PrinterTypeNotDeactivated XML node.");
                            }                            
                        }
                        catch (Exception e)
                        {
                            global::BasicTools.Logging.Logging.LogException(e);
                        }
                    }

                    if (activatedPrinters.Count > 0)
                    {
                        _cpSystem.SystemPools.PrinterTypePool.UpdateTypeSettingsForPrinter(activatedPrinters);
                    }

                }
                
                // Holds the original IDs of printers whose media could not be restored;
                // AddPrintersToPool uses it to pick the error message when adding such a printer
                // to the pool fails.
                List<Guid> failedMediaRestorePrinters = new List<Guid>();
                if (printerNodeArray != null && printerNodeArray.Count != 0)
                {
                    for (int i = 0; i < printerNodeArray.Count; i++)
                    {
                        XmlNode printerNode = printerNodeArray[i];
                        // The Type/ID, ID and Name elements are required; a missing one or an
                        // unparsable GUID throws here, and that throw is not caught inside this
                        // loop.
                        XmlNode printerTypeIdNode = printerNode.SelectSingleNode(@"Type/ID");
                        Guid printerTypeId = new Guid(printerTypeIdNode.InnerText);
                        XmlNode printerIdNode = printerNode.SelectSingleNode(@"ID");
                        Guid printerId = new Guid(printerIdNode.InnerText);
                        string printerName = printerNode.SelectSingleNode(@"Name").InnerText;
                        // A type rejected by the removed-entities handler skips the whole printer;
                        // its message is logged as information with a
                        // TaskFinishedSuccessWithWarning type rather than as an error.
                        var result = _removedEntitiesHandler.CheckPrinterType(printerTypeId, printerName);
                        if (result.IsError)
                        {
                            _logItem.LogMessages.Add(
                                new BackupRestoreTaskLogMessage(
                                    new QuarorioResult(
                                        QuarorioResultCategory.Information, QuarorioResultType.TaskFinishedSuccessWithWarning), result.UserMessage));
                        }
                        else
                        {
                            string message;
                            // RestoreArchivedFiles hands back the printer XML with archived files
                            // put back, as text in message. That text is parsed so the calibration
                            // file choices can be checked before the node is overwritten.
                            RestoreArchivedFiles(printerNode.OuterXml, out message);
                            var restoredDoc = new XmlDocument();
                            restoredDoc.LoadXml(message);
                            UpdateInitialCalibrations(restoredDoc.DocumentElement);
                            // Copying the restored inner XML back into printerNode edits
                            // restoreXmlDoc itself, so RestorePrinterCalibrations and
                            // RestorePrinterPaperAdvancedSettings later read the restored paths
                            // from the same document.
                            printerNode.InnerXml = restoredDoc.SelectSingleNode("Printer").InnerXml;
                            bool restoreSuccess = false;
                            PrinterBase printer = null;
                            try
                            {
                                // A throw from CreatePrinter is logged and then handled like a
                                // null result below.
                                printer = _cpSystem.SystemPools.PrinterPool.CreatePrinter(printerId, printerTypeId, true);
                            }
                            catch (Exception exc)
                            {
                                LogError(exc.Message);
                            }

                            // A missing printer is reported as a missing license for its type. The
                            // whole restore then returns false, and this printer's progress step
                            // is skipped.
                            if (printer == null)
                            {
                                string typeName = _cpSystem.SystemPools.PrinterTypePool.GetPrinterTypeName(printerTypeId);
                                LogWarning(string.Format(Localized.Resources.Properties.Resources.SysBcpRst_Printer_Rst_NoLicenseErr_msg, typeName));
                                restoreSuccessful = false;
                                continue;
                            }

                            string printerNodeXml = printerNode.OuterXml;
                            // The auto-calibration flag is replaced before SetXML, so the restored
                            // printer does not keep the backed-up true or false value.
                            printerNodeXml = UpdateDoAutoCali(printerNode, printerNodeXml);
                            restoreSuccess = printer.SetXML(printerNodeXml);
                            if (restoreSuccess)
                            {
                                IPrinterSpoolerConnection spoolerConnection = printer.CurrentConnection as IPrinterSpoolerConnection;
                                // Only printers whose current connection is a spooler connection
                                // get the installed-spooler check and the profile handling below.
                                if (spoolerConnection != null)
                                {
                                    bool printerAlreadyInstalled = false;

                                    try
                                    {
                                        // The spooler counts as installed only when its name
                                        // exactly matches one of the Windows installed printer
                                        // names; a Win32Exception while enumerating leaves it
                                        // counted as not installed.
                                        foreach (string installedPrinterName in PrinterSettings.InstalledPrinters)
                                        {
                                            if (installedPrinterName.Equals(spoolerConnection.Spooler))
                                            {
                                                printerAlreadyInstalled = true;
                                                break;
                                            }
                                        }
                                    }
                                    catch (Win32Exception)
                                    {
                                    }

                                    // Without the spooler, the custom ICC is cleared and the
                                    // default profile is set to Custom. With it, only an
                                    // imposition proofer's default profile is checked against the
                                    // profiles installed for that spooler.
                                    if (!printerAlreadyInstalled)
                                    {
                                        LogWarning(string.Format(Localized.Resources.Properties.Resources.SysBcpRst_Printer_Rst_SpoolerWarning,
                                            spoolerConnection.Spooler, printer.PrinterName));
                                        ResetProfileProperties(spoolerConnection);
                                    }
                                    else
                                    {
                                        CheckImpositionProoferPrinterICC(printer, spoolerConnection);
                                    }
                                }

                                // A media failure does not stop the restore of this printer; its
                                // original ID is remembered. A printer node without an ID stops
                                // this printer here, before it is added to the list or its
                                // progress updated.
                                if (!RestorePrinterMedia(printer, printerNode))
                                {
                                    XmlNode originalPrinterIdNode = printerNode.SelectSingleNode(@"ID");
                                    if (originalPrinterIdNode == null)
                                    {
                                        LogError(string.Format(Localized.Resources.Properties.Resources.SysBcpRst_Printer_Rst_restoreError_msg));
                                        continue;
                                    }

                                    failedMediaRestorePrinters.Add(new Guid(originalPrinterIdNode.InnerText));
                                }

                                // The label is checked only after SetXML succeeded, because the
                                // check reads and may replace the printer's LabelXml.
                                CheckLabelTemplatesUsage(printer);
                            }

                            // Printers whose XML could not be applied are logged and left out of
                            // the pool update, though their node stays in restoreXmlDoc.
                            if (restoreSuccess)
                            {
                                printers.Add(printer);
                            }
                            else
                            {
                                LogError(Localized.Resources.Properties.Resources.SysBcpRst_Printer_Rst_restoreError_msg);
                            }
                            // This overload receives the printer count and the current index
                            // rather than a ready percentage.
                            CalculateProgress(0, 100, printerNodeArray.Count, i);
                        }
                    }
                }
                else
                {
                    LogSuccess(Localized.Resources.Properties.Resources.SysBcpRst_Printer_Rst_noItems_msg);
                }

                // Runs even when no printer nodes exist, so type activation and the pool update
                // are skipped only by empty lists, not by a branch here.
                AddPrintersToPool(restoreXmlDoc, printers, failedMediaRestorePrinters);
            }
            else
            {
                LogSuccess(Localized.Resources.Properties.Resources.SysBcpRst_Printer_Rst_noItems_msg);
            }
            // The final result and 100 percent progress are reported on every path, including a
            // null document.
            _logItem.TaskResult = CheckLogItemFinalResult();
            CalculateProgress(0, 100, 100);

            OnRestoreFinished(new BackupRestoreJobFinishedEventArgs(_logItem, new List<string>()));

            return restoreSuccessful;
        }

        /// <summary>
        /// On restore clear the custom ICC profile if needed.
        /// </summary>
        /// <param name="spoolerConnection">Printer spooler connection.</param>
        private static void ResetProfileProperties(IPrinterSpoolerConnection spoolerConnection)
        {
            // The default profile is set to the same localized Custom text that
            // CheckImpositionProoferPrinterICC uses when a profile is missing.
            spoolerConnection.CustomICC = String.Empty;
            spoolerConnection.DefaultICC = Localized.Resources.Properties.Resources.Custom;
        }

        /// <summary>
        /// On restore check if backup ICC file is installed for the spooler otherwise reset the DefaultICC property to Custom.
        /// </summary>
        /// <param name="printer">Printer base object.</param>
        /// <param name="spoolerConnection">Printer spooler connection.</param>
        private void CheckImpositionProoferPrinterICC(PrinterBase printer, IPrinterSpoolerConnection spoolerConnection)
        {
            // All three conditions must hold: an imposition proofer type, a default profile other
            // than Custom, and that profile missing from the list Win32Gdi returns for the
            // spooler. The profile list is queried only when the first two hold.
            if (printer.PrinterTypeID == ImpositionProoferConstants.ImpositionProoferTypeId
                && spoolerConnection.DefaultICC != CPTypes.Properties.Resources.QuarorioResultType_Custom
                && !Win32Gdi.GetProfilesForPrinter(spoolerConnection.Spooler).Contains(spoolerConnection.DefaultICC))
            {
                // The warning shows only the file name part of the profile path, so a path ending
                // in \proof.icc is shown as proof.icc.
                LogWarning(string.Format(Localized.Resources.Properties.Resources.QuarorioBackupRestorePrinter_PrinterICCNotFound_Warrning, Path.GetFileName(spoolerConnection.DefaultICC), spoolerConnection.Spooler));
                spoolerConnection.DefaultICC = Localized.Resources.Properties.Resources.Custom;
            }
        }

        /// <summary>
        /// Check label template usage to be sure that the current printer is
        /// using a label template which has all elements available after restore.
        /// </summary>
        /// <param name="printer">The <see cref="PrinterBase"/></param>
        private void CheckLabelTemplatesUsage(PrinterBase printer)
        {
            // Printer-category templates are tried first, then job-category ones, then the default
            // job label, so the label gets the template that matches its content most
            // specifically.
            var curLabel = _cpSystem.LabelsTool.GetLabel(printer.LabelXml);

            // A label with no enabled elements is left unchanged and keeps whatever template it
            // already had.
            if (!curLabel.HasEnabledLabelElements)
            {
                return;
            }

            var curLabelTemplate =
                GetLabelTemplateByContent(curLabel, _cpSystem.SystemDB.Entities.LabelTemplates, LabelCategoryType.Printer);

            if (curLabelTemplate == null)
            {
                curLabelTemplate =
                    GetLabelTemplateByContent(curLabel, _cpSystem.SystemDB.Entities.LabelTemplates, LabelCategoryType.Job);
            }

            if (curLabelTemplate == null)
            {
                curLabelTemplate = _cpSystem.SystemDB.Entities.LabelTemplates.GetDefaultQuarorioJobLabel();
            }

            // The template XML holds the list of enabled content types. ProoferApproval is always
            // removed before activation, so the template never enables that element on a restored
            // printer label.
            var enabledLabels = GenericXmlClassSerializer<List<LabelContentType>>.LoadXmlFromString(curLabelTemplate.LabelTemplateXml);
            enabledLabels.Remove(LabelContentType.ProoferApproval);

            curLabel.ActivateLabels(enabledLabels);
            // The company logo points at the logo image under the suite's app-data folder on this
            // machine, not at the path stored in the backup.
            curLabel.UpdateLabelList(LabelContentType.CompanyLogo, true,
                Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), @"Images\QUARORIOLogo.jpg"));
            
            curLabel.LabelTemplateId = curLabelTemplate.Id;
            curLabel.LabelDesignerFilePath = curLabelTemplate.LabelDesignerFilepath;

            string labelXml = _cpSystem.LabelsTool.GetLabelXmlWithoutDeclaration(curLabel);

            // LabelXml is assigned only when the rebuilt text differs, so an unchanged label is
            // not written back.
            if (printer.LabelXml != labelXml)
            {
                printer.LabelXml = labelXml;
            }
        }

        /// <summary>
        /// Passes false as the matcher's final argument; the caller treats a null result as no
        /// match in that category and moves on to its fallbacks.
        /// </summary>
        private static LabelTemplateEntity GetLabelTemplateByContent(ILabel label, IDbLabelTemplate dbLabelTemplate, LabelCategoryType labelCategoryType)
        {
            return LabelMatcher.GetFirstMatchingTemplate(dbLabelTemplate, labelCategoryType, label, false);
        }

        /// <summary>
        /// Replace the auto calibration flag of the printer with an empty GUID value
        /// </summary>
        private static string UpdateDoAutoCali(XmlNode prnNode, string updatedStr)
        {
            // Matching is on exact literal text, so only these two spellings are found. If the
            // node holds the false form, only that form is replaced, even when the true form also
            // appears. Either form becomes the same element holding the text of Guid.Empty.
            string autoCaliFalse = "<AutoCaliDoAutoCali>false</AutoCaliDoAutoCali>";
            string autoCaliTrue = "<AutoCaliDoAutoCali>true</AutoCaliDoAutoCali>";
            if (prnNode.OuterXml.Contains(autoCaliFalse) || prnNode.OuterXml.Contains(autoCaliTrue))
            {
                string autocali = "<AutoCaliDoAutoCali>" + Guid.Empty + "</AutoCaliDoAutoCali>";
                // IndexOf must be greater than zero; position zero cannot hold the flag because
                // the node text starts with the Printer element's own tag.
                if (prnNode.OuterXml.IndexOf(autoCaliFalse) > 0)
                {
                    updatedStr = updatedStr.Replace(autoCaliFalse, autocali);
                }
                else if (prnNode.OuterXml.IndexOf(autoCaliTrue) > 0)
                {
                    updatedStr = updatedStr.Replace(autoCaliTrue, autocali);
                }
            }

            // Returns the input string untouched when neither literal appears in the node.
            return updatedStr;
        }

        /// <summary>
        /// Works in two passes: every type of a restored printer still in Demo is activated in one
        /// batch update, and only then is each printer added to the pool.
        /// </summary>
        private void AddPrintersToPool(XmlDocument restoreXmlDoc, List<PrinterBase> printers, List<Guid> failedMediaRestorePrinters)
        {
            //Activate the printer types of restored printers which are still in demo mode
            List<Guid> deactivatedPrinters = new List<Guid>();
            foreach (PrinterBase printer in printers)
            {
                // A failure reading one type's settings is logged and does not stop the other
                // printers.
                try
                {
                    PrinterTypeSettings typeSettings =
                        _cpSystem.SystemPools.PrinterTypePool.GetTypeSettingsForPrinter(printer.PrinterTypeID);

                    if (typeSettings != null && typeSettings.ActivationStatus == ActivationStatus.Demo)
                    {
                        typeSettings.ActivationStatus = ActivationStatus.Activated;
                        deactivatedPrinters.Add(typeSettings.ID);
                    }
                }
                catch (Exception e)
                {
                    global::BasicTools.Logging.Logging.LogException(e);
                }
            }

            if (deactivatedPrinters.Count > 0)
            {
                _cpSystem.SystemPools.PrinterTypePool.UpdateTypeSettingsForPrinter(deactivatedPrinters);
            }

            foreach (PrinterBase printer in printers)
            {
                var updatePrinterPoolResult = _cpSystem.SystemPools.PrinterPool.UpdatePrinterPool(printer);
                // A non-success result picks one message: media failure first, then the imposition
                // proofer case, then a missing license for the type. None of them stop the later
                // printers.
                if (updatePrinterPoolResult.Category != QuarorioResultCategory.Success)
                {
                    if (failedMediaRestorePrinters.Contains(printer.PrinterID))
                    {
                        LogError(string.Format(
                            Localized.Resources.Properties.Resources.SysBcpRst_RestorePrinterWithMediaFailed, printer.PrinterName, printer.PrinterMedium));
                    }

                    //If the printer type is Imposition Proofer, remove the PaperSize from available list
                    else if (printer.PrinterTypeID == ImpositionProoferConstants.ImpositionProoferTypeId)
                    {
                        // For an imposition proofer, the printer's own paper size is handed to the
                        // paper pool's size assignment for the proofer paper type before the
                        // warning is logged.
                        RemoveMediaSizeSpecificForThisPrinterInstance(printer);
                        LogWarning(string.Format(Localized.Resources.Properties.Resources.SysBcpRst_Printer_Rst_NoLicenseForThisImpositionProoferPrinter_msg, printer.PrinterName));
                    }
                    else
                    {
                        string typeName = _cpSystem.SystemPools.PrinterTypePool.GetPrinterTypeName(printer.PrinterTypeID);
                        LogWarning(string.Format(Localized.Resources.Properties.Resources.SysBcpRst_Printer_Rst_NoLicenseErr_msg, typeName));
                    }
                }
                else
                {
                    LogSuccess(string.Format(Localized.Resources.Properties.Resources.SysBcpRst_Printers_Rst_printerAdded_msg, printer.PrinterName));
                    // Calibrations and paper advanced settings are restored only for printers the
                    // pool accepted, and calibrations go first.
                    RestorePrinterCalibrations(printer, restoreXmlDoc);
                    RestorePrinterPaperAdvancedSettings(printer, restoreXmlDoc);
                }
            }
        }

        /// <summary>
        /// Reads printer.Media.PaperSize, so the printer's media must already be set; the size goes
        /// in the first list and an empty list in the second.
        /// </summary>
        private void RemoveMediaSizeSpecificForThisPrinterInstance(PrinterBase printer)
        {
            List<Guid> sizeIds = new List<Guid> { printer.Media.PaperSize };

            // assign media size specific for provided printer and media size to type imops
            _cpSystem.SystemPools.PaperPool.UpdatePaperSizesAssignment(
                ImpositionProoferConstants.ImpositionProoferPaperTypeId,
                sizeIds,
                new List<Guid>());
        }

        /// <summary>
        /// Existing calibrations for the printer are removed first, even when the backup holds
        /// none, so the printer ends with only the backed-up calibrations whose container detail
        /// still exists. A failed removal is logged and the restore continues.
        /// </summary>
        private void RestorePrinterCalibrations(PrinterBase printer, XmlDocument restoreXmlDoc)
        {
            var delPrinterCalibrationsResult = _cpSystem.SystemPools.PrinterCalibrationPool.RemovePrinterCalibrationsForPrinter(printer.PrinterID);
            if (!delPrinterCalibrationsResult.Succeeded)
            {
                LogError(Localized.Resources.Properties.Resources.SysBcpRst_Printers_Rst_caliDel_fail_msg);
            }

            // The XPath compares the ID element text with the uppercase form of the GUID, so a
            // match needs the ID stored in uppercase in the backup.
            XmlNode calibrationsNode = restoreXmlDoc.SelectSingleNode(string.Format(@"EnvironmentBackup/Printers/Printer[ID='{0}']/PrinterCalibrations", printer.PrinterID.ToString().ToUpper()));
            if (calibrationsNode != null && !string.IsNullOrEmpty(calibrationsNode.InnerXml))
            {
                List<XmlNode> removeList = new List<XmlNode>();
                XmlNodeList printerCalibrations = calibrationsNode.SelectNodes("PrinterCalibration");
                // The container pool is refreshed before the existence checks, so the checks run
                // against its current contents.
                _cpSystem.SystemPools.CaliContainers.UpdateCaliContainerPool();
                foreach (XmlNode printerCalibration in printerCalibrations)
                {
                    //check if the printer calibration exist in the cali container pool, if not add to removeList collection
                    Guid caliContainerDetailID = new Guid(printerCalibration.SelectSingleNode("CaliContainerDetailID").InnerText);
                    if (!_cpSystem.SystemPools.CaliContainers.CaliContainerDetailExist(caliContainerDetailID))
                    {
                        removeList.Add(printerCalibration);
                    }
                }

                // Unknown calibrations are removed only after the loop has finished enumerating;
                // the removal also edits restoreXmlDoc.
                foreach (XmlNode removeNode in removeList)
                {
                    calibrationsNode.RemoveChild(removeNode);
                }

                XmlNodeList calibrationNodes = calibrationsNode.SelectNodes("PrinterCalibration");
                if (calibrationNodes != null)
                {
                    foreach (XmlNode node in calibrationNodes)
                    {
                        // Empty calibration nodes are skipped. Each remaining node is parsed into
                        // a PrinterCali and stored on its own, so one failure logs an error
                        // without stopping the rest.
                        if (!string.IsNullOrEmpty(node.InnerXml))
                        {
                            PrinterCali printerCali = PrinterCali.Create(node.OuterXml);
                            var setCalibrationResult = _cpSystem.SystemPools.PrinterCalibrationPool.SetPrinterCali(printerCali);
                            if (setCalibrationResult.Succeeded)
                            {
                                LogSuccess(string.Format(Localized.Resources.Properties.Resources.SysBcpRst_Printers_Rst_caliAdd_succ_msg, printer.PrinterName));
                            }
                            else
                            {
                                LogError(Localized.Resources.Properties.Resources.SysBcpRst_Printers_Rst_AddCali_fail_msg);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restores PrinterPaper records from the PrinterPaper children of this printer's backup
        /// node; a null argument or a missing printer node ends quietly.
        /// </summary>
        private void RestorePrinterPaperAdvancedSettings(PrinterBase temPrn, XmlDocument restoreXmlDoc)
        {
            if (temPrn == null || restoreXmlDoc == null)
            {
                return;
            }

            try
            {
                // Uses the same uppercase-ID XPath as RestorePrinterCalibrations.
                XmlNode printerNode = restoreXmlDoc.SelectSingleNode(string.Format(@"EnvironmentBackup/Printers/Printer[ID='{0}']", temPrn.PrinterID.ToString().ToUpper()));
                if (printerNode == null)
                {
                    return;
                }

                XmlNodeList printerPaperNodes = printerNode.SelectNodes("PrinterPaper");
                if (printerPaperNodes != null)
                {
                    foreach (XmlNode printerPaperNode in printerPaperNodes)
                    {
                        XmlNode idNode = printerPaperNode.SelectSingleNode("ID");
                        XmlNode printerNode1 = printerPaperNode.SelectSingleNode("Printer");
                        XmlNode printerTypePaperNode = printerPaperNode.SelectSingleNode("PrinterTypePaper");
                        XmlNode printerTypeIdNode = printerPaperNode.SelectSingleNode("PrinterTypeID");
                        XmlNode paperTypeNode = printerPaperNode.SelectSingleNode("PaperTypeID");
                        XmlNode advancedNode = printerPaperNode.SelectSingleNode("Advanced");

                        // ID, Printer, PrinterTypePaper and Advanced are required, while
                        // PrinterTypeID and PaperTypeID are optional and stay Guid.Empty when
                        // absent. A missing required node or a bad GUID throws to the outer catch,
                        // which also skips every later PrinterPaper node of this printer.
                        Guid id = new Guid(idNode.InnerText);
                        Guid printerId = new Guid(printerNode1.InnerText);
                        Guid printerTypePaperId = new Guid(printerTypePaperNode.InnerText);
                        Guid printerTypeId = Guid.Empty;
                        if (printerTypeIdNode != null)
                        {
                            printerTypeId = new Guid(printerTypeIdNode.InnerText);
                        }

                        Guid paperTypeId = Guid.Empty;
                        if (paperTypeNode != null)
                        {
                            paperTypeId = new Guid(paperTypeNode.InnerText);
                        }

                        string advancedXml = advancedNode.InnerText;

                        // The advanced-settings list is fetched again for every paper node, by the
                        // restored printer's type rather than the type stored in the node.
                        List<PrinterTypePaper> pTPaperList = _cpSystem.SystemPools.PrinterPaperPool.GetAdvancedPaperSettings(temPrn.PrinterTypeID);
                        PrinterTypePaper atypePaper = null;
                        foreach (PrinterTypePaper ptP in pTPaperList)
                        {
                            if (ptP.ID == printerTypePaperId)
                            {
                                atypePaper = ptP;
                                break;
                            }
                        }

                        // Fallback when the backed-up PrinterTypePaper ID is gone: match by paper
                        // type and printer type, but only when both IDs were present in the
                        // backup.
                        if (atypePaper == null && paperTypeId != Guid.Empty && printerTypeId != Guid.Empty)
                        {
                            foreach (PrinterTypePaper ptP in pTPaperList)
                            {
                                if (ptP.PaperType == paperTypeId && ptP.PrinterType == printerTypeId)
                                {
                                    atypePaper = ptP;
                                    break;
                                }
                            }
                        }

                        // Without a match the paper is skipped silently; a failed database set is
                        // logged with the printer name.
                        if (atypePaper != null)
                        {
                            PrinterPaper pP = PrinterPaper.CreatePrinterPaper(id, atypePaper, printerId, advancedXml);
                            if (!_cpSystem.SystemDB.Entities.PrinterPaper.Set(pP))
                            {
                                global::BasicTools.Logging.Logging.LogMessage(String.Format("Printer Paper object set failed for printer: {0}", temPrn.PrinterName));
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                global::BasicTools.Logging.Logging.LogException(exc);
            }
        }

        /// <summary>
        /// Reads the PaperSizeType element that AddPaperRelations writes, holding ID, Size and Type
        /// GUIDs. Returns false when the element or any child is missing or a GUID does not parse.
        /// ID is assigned before Size and Type are parsed, so a later parse failure can leave
        /// paperID already changed.
        /// </summary>
        private bool ReadMediaIDs(XmlNode printerNode, ref Guid paperID, ref Guid paperTypeID, ref Guid paperSizeID)
        {
            if (printerNode == null)
            {
                return false;
            }

            try
            {
                XmlNode paperTypeSizeNode = printerNode.SelectSingleNode("PaperSizeType");
                if (paperTypeSizeNode == null)
                {
                    return false; // there is no media
                }

                XmlNode paperIdNode = paperTypeSizeNode.SelectSingleNode("ID");
                XmlNode sizeIdNode = paperTypeSizeNode.SelectSingleNode("Size");
                XmlNode typeIdNode = paperTypeSizeNode.SelectSingleNode("Type");

                if (paperIdNode == null || sizeIdNode == null || typeIdNode == null)
                {
                    return false; // the media data is corrupted
                }

                paperID = new Guid(paperIdNode.InnerText);
                paperSizeID = new Guid(sizeIdNode.InnerText);
                paperTypeID = new Guid(typeIdNode.InnerText);

            }
            catch (Exception)
            {
                return false; // parse failed
            }

            return true;
        }

        /// <summary>
        /// Returns true when nothing needs doing, either null input or a backed-up paper ID equal
        /// to the current one. Returns false when the backup has no usable media or no paper can be
        /// found or saved.
        /// </summary>
        private bool RestorePrinterMedia(PrinterBase printer, XmlNode printerNode)
        {
            if (printer == null || printerNode == null)
            {
                return true;
            }

            Guid paperId = Guid.Empty;
            Guid paperTypeId = Guid.Empty;
            Guid paperSizeId = Guid.Empty;

            if (!ReadMediaIDs(printerNode, ref paperId, ref paperTypeId, ref paperSizeId))
            {
                return false; // printer from backup does not contain any media
            }

            if (paperId == printer.Media.PaperID)
            {
                return true; // no need to update printer media
            }
            // The backed-up type and size are looked up for the restored printer's type. When that
            // pair is no longer available, the defaults from GetPaperType and GetPaperSize are
            // used instead, with a warning.
            Paper paper = _cpSystem.SystemPools.PaperPool.GetPaper(printer.PrinterTypeID, paperTypeId, paperSizeId);
            if (paper == null)
            {
                // backed up media is not applicable anymore for printer - set type and size default for restored printer                                                                                                   
                Guid defaultPaperType = GetPaperType(printer.PrinterTypeID);
                Guid defaultPaperSize = GetPaperSize(printer.PrinterTypeID, defaultPaperType);
                paper = _cpSystem.SystemPools.PaperPool.GetPaper(printer.PrinterTypeID, defaultPaperType, defaultPaperSize);
                if (paper == null)
                {                                        
                    return false;
                }

                LogWarning(string.Format(QuarorioExportImportResource.PrinterOriginalMediaNotFoundInBackupFile, printer.PrinterName)); 
            }
            // The printer-instance paper for the chosen paper's type is saved before PaperID is
            // set, so a failed save leaves the printer's media unchanged.
            if (!_cpSystem.SystemPools.PrinterPaperPool.GetPrinterInstancePaper(paper.TypeID, printer.PrinterTypeID, Guid.Empty).Save())
            {
                return false; // setting of printer media failed
            }

            printer.Media.PaperID = paper.ID;

            return true;
        }

        /// <summary>
        /// Picks a default paper type for the printer type from the allowed types, added with their
        /// priorities and sorted by the collection.
        /// </summary>
        private Guid GetPaperType(Guid printerTypeID)
        {
            Guid paperTypeGuid = Guid.Empty;
            QUARORIOPropertyItemCollection paperTypes = new QUARORIOPropertyItemCollection();
            PaperTypeClass[] pTypeArray =
                _cpSystem.SystemPools.PaperPool.GetAllPaperTypesArrayFilteredByPrinterType(printerTypeID);

            foreach (PaperTypeClass ptType in pTypeArray)
            {
                paperTypes.Add(ptType.Name, ptType.ID, ptType.Priority);
            }

            //Make sure all the types are added and sorted correctly
            paperTypes.Sort();

            // paperTypeGuid is still Guid.Empty here, so this takes the first sorted entry unless
            // Empty itself is in the list; the check below then also falls back to the first
            // entry.
            if (paperTypes.Count > 0 && paperTypes.Find(paperTypeGuid) < 0)
            {
                //If roll type is not found take the first one
                paperTypeGuid = (Guid)paperTypes[0].ItemValue;
            }

            //Validate the data
            if (paperTypeGuid == Guid.Empty)
            {
                paperTypeGuid = (Guid)paperTypes[0].ItemValue;
            }

            return paperTypeGuid;
        }

        /// <summary>
        /// Returns Guid.Empty when either ID is empty or the pool returns no array; otherwise
        /// prefers the widest roll size, then the widest sheet-fed size.
        /// </summary>
        private Guid GetPaperSize(Guid printerTypeId, Guid paperTypeId)
        {
            Guid result = Guid.Empty;
            QUARORIOPropertyItemCollection paperSizes = new QUARORIOPropertyItemCollection();
            if (paperTypeId == Guid.Empty || printerTypeId == Guid.Empty)
            {
                return Guid.Empty;
            }
            PaperSizeSettings[] pSizeArray =
                _cpSystem.SystemPools.PaperPool.GetPaperSizesArrayFilteredByPrinterTypeAndPaperType(printerTypeId,
                    paperTypeId);


            if (pSizeArray == null)
            {
                return Guid.Empty;
            }
            // Sizes are sorted by name before indices are recorded, so each index refers to a
            // position in paperSizes after sorting. A duplicate size name makes SortedList.Add
            // throw.
            SortedList<string, PaperSizeSettings> list = new SortedList<string, PaperSizeSettings>();
            //Sort data
            foreach (PaperSizeSettings psize in pSizeArray)
            {
                list.Add(psize.Name, psize);
            }
            //This constants are used to find best in favor of roll/sheet-fed quality
            double maxQuality = 0;
            int bestRollIndex = -1;

            double maxSheetFedQuality = 0;
            int bestSheetFedIndex = -1;

            foreach (KeyValuePair<string, PaperSizeSettings> kvp in list)
            {
                PaperSizeSettings psize = kvp.Value;
                // Example: sorted sizes A roll 610, B sheet 210 and C roll 1118 give bestRollIndex
                // 2 and bestSheetFedIndex 1, so C is chosen. Widths must exceed zero to count, and
                // ties keep the earlier name.
                if (psize.Roll && (psize.Width > maxQuality))
                {
                    bestRollIndex = paperSizes.Count;
                    maxQuality = psize.Width;
                }
                else if (!psize.Roll && (psize.Width > maxSheetFedQuality))
                {
                    bestSheetFedIndex = paperSizes.Count;
                    maxSheetFedQuality = psize.Width;
                }
                paperSizes.Add(psize.Name, psize.ID);
            }

            //Load sizes
            if (paperSizes.Count > 0 && paperSizes.Find(result) < 0)
            {
                //If roll type is not found take the first one
                if (bestRollIndex >= 0)
                {
                    result = (Guid)paperSizes[bestRollIndex].ItemValue;
                }
                else if (bestSheetFedIndex >= 0)
                {
                    result = (Guid)paperSizes[bestSheetFedIndex].ItemValue;
                }
                else
                {
                    result = (Guid)paperSizes[1].ItemValue;
                }
            }
            return result;
        }

        /// <summary>
        /// Appends a PaperSizeType element with the printer's current paper ID, size and type,
        /// which ReadMediaIDs reads back on restore. FirstChild is taken as the Printer element, so
        /// the document must have nothing before it.
        /// </summary>
        private void AddPaperRelations(XmlDocument xmlDoc, PrinterBase printer)
        {
            if (xmlDoc == null || printer == null)
            {
                return;
            }

            XmlNode printerNode = xmlDoc.FirstChild;
            if (printerNode == null)
            {
                return;
            }

            XmlNode paperSizeTypeNode = xmlDoc.CreateNode(XmlNodeType.Element, "PaperSizeType", string.Empty);
            printerNode.AppendChild(paperSizeTypeNode);

            XmlNode idNode = xmlDoc.CreateNode(XmlNodeType.Element, "ID", string.Empty);
            idNode.InnerText = printer.Media.PaperID.ToString();
            paperSizeTypeNode.AppendChild(idNode);

            XmlNode sizeNode = xmlDoc.CreateNode(XmlNodeType.Element, "Size", string.Empty);
            sizeNode.InnerText = printer.Media.PaperSize.ToString();
            paperSizeTypeNode.AppendChild(sizeNode);

            XmlNode typeNode = xmlDoc.CreateNode(XmlNodeType.Element, "Type", string.Empty);
            typeNode.InnerText = printer.Media.PaperType.ToString();
            paperSizeTypeNode.AppendChild(typeNode);
        }

        /// <summary>
        /// The calibration collection's XML is parsed on its own and its PrinterCalibrations
        /// element imported, since a node from another XmlDocument must be imported before it can
        /// be appended. Empty calibration XML adds nothing.
        /// </summary>
        private void AddPrinterCalibrations(XmlDocument tempXml, PrinterBase printer)
        {
            PrinterCaliColection caliCol;
            _cpSystem.SystemPools.PrinterCalibrationPool.GetPrinterCaliForPrinter(printer.PrinterID, out caliCol);
            string caliXml = caliCol.GetXml();

            if (!string.IsNullOrEmpty(caliXml))
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(caliXml);
                XmlNode node = doc.SelectSingleNode("PrinterCalibrations");
                if (node != null)
                {
                    XmlNode caliNode = tempXml.ImportNode(node, true);
                    tempXml.SelectSingleNode("Printer").AppendChild(caliNode);
                }
            }
        }

        /// <summary>
        /// Applies only to imposition proofers whose per-spooler settings file exists; the element
        /// holds that file's path, which UpdateFilePaths rewrites later. The cast assumes an
        /// imposition proofer's connection is a spooler connection, and the &amp;&amp; stops the
        /// cast for other types.
        /// </summary>
        private void AddSpoolerSettings(XmlDocument tempXml, PrinterBase printer)
        {
            if (printer.PrinterTypeID == ImpositionProoferConstants.ImpositionProoferTypeId &&
                IsSpoolerSettingsSaved(((IPrinterSpoolerConnection)printer.CurrentConnection).Spooler))
            {
                XmlNode spoolerNode = tempXml.CreateNode(XmlNodeType.Element, "SpoolerSettings", string.Empty);
                spoolerNode.InnerText = GetSpoolerSettingsFilePath(((IPrinterSpoolerConnection)printer.CurrentConnection).Spooler);
                tempXml.SelectSingleNode("Printer").AppendChild(spoolerNode);
            }
        }

        /// <summary>
        /// Also applies only to imposition proofers, and only when a custom ICC path is set; that
        /// path is rewritten later by UpdateFilePaths.
        /// </summary>
        private void AddCustomICC(XmlDocument tempXml, PrinterBase printer)
        {
            if (printer.PrinterTypeID == ImpositionProoferConstants.ImpositionProoferTypeId
                && !String.IsNullOrEmpty(((IPrinterSpoolerConnection)printer.CurrentConnection).CustomICC))
            {
                XmlNode spoolerNode = tempXml.CreateNode(XmlNodeType.Element, "CustomICC", string.Empty);
                spoolerNode.InnerText = ((IPrinterSpoolerConnection)printer.CurrentConnection).CustomICC;
                tempXml.SelectSingleNode("Printer").AppendChild(spoolerNode);
            }
        }

        /// <summary>
        /// The file name is the spooler name's hash code with a .data extension, inside the proofer
        /// settings folder under the suite's app-data path.
        /// </summary>
        private string GetSpoolerSettingsFilePath(string spooler)
        {
            return Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(),
                ImpositionProoferConstants.ImpositionProoferSettingsFolderName, spooler.GetHashCode() + ".data");
        }

        private bool IsSpoolerSettingsSaved(string spooler)
        {
            return File.Exists(GetSpoolerSettingsFilePath(spooler));
        }

        /// <summary>
        /// Writes one PrinterPaper element per stored printer paper, holding the fields that
        /// RestorePrinterPaperAdvancedSettings reads back; papers not found in the database are
        /// skipped.
        /// </summary>
        private void AddPaperAdvancedSettings(XmlDocument tempXml, PrinterBase printer)
        {
            if (tempXml == null || printer == null)
            {
                return;
            }

            XmlNode printerNode = tempXml.FirstChild;
            if (printerNode == null)
            {
                return;
            }

            //Get all printerPaper which are available for printer
            var printerPapers =
                _cpSystem.SystemPools.PrinterPaperPool.GetAllPrinterPapersForPrinterType(printer.PrinterTypeID,
                    printer.PrinterID);

            foreach (IPrinterPaper pPaper in printerPapers)
            {
                //save printer paper advanced settings
                PrinterPaper printerPaper = _cpSystem.SystemDB.Entities.PrinterPaper.Get(pPaper.ID);

                if (printerPaper == null)
                {
                    continue;
                }
                XmlNode printerPaperNode = tempXml.CreateNode(XmlNodeType.Element, "PrinterPaper", string.Empty);
                printerNode.AppendChild(printerPaperNode);

                XmlNode printerPaperIdNode = tempXml.CreateNode(XmlNodeType.Element, "ID", string.Empty);
                printerPaperIdNode.InnerText = printerPaper.ID.ToString();
                printerPaperNode.AppendChild(printerPaperIdNode);

                XmlNode printerIdNode = tempXml.CreateNode(XmlNodeType.Element, "Printer", string.Empty);
                printerIdNode.InnerText = printer.PrinterID.ToString();
                printerPaperNode.AppendChild(printerIdNode);

                XmlNode printerTypePaperIdIdNode = tempXml.CreateNode(XmlNodeType.Element, "PrinterTypePaper",
                    string.Empty);
                printerTypePaperIdIdNode.InnerText = printerPaper.PrinterTypePaper.ID.ToString();
                printerPaperNode.AppendChild(printerTypePaperIdIdNode);

                XmlNode printerTypeIdNode = tempXml.CreateNode(XmlNodeType.Element, "PrinterTypeID", string.Empty);
                printerTypeIdNode.InnerText = printerPaper.PrinterTypeID.ToString();
                printerPaperNode.AppendChild(printerTypeIdNode);

                XmlNode paperTypeIdIdNode = tempXml.CreateNode(XmlNodeType.Element, "PaperTypeID", string.Empty);
                paperTypeIdIdNode.InnerText = printerPaper.PaperTypeID.ToString();
                printerPaperNode.AppendChild(paperTypeIdIdNode);

                XmlNode advancedSettingsIdNode = tempXml.CreateNode(XmlNodeType.Element, "Advanced", string.Empty);
                // The advanced XML is stored as inner text, so it is escaped here and read back on
                // restore as a string through InnerText.
                advancedSettingsIdNode.InnerText = printerPaper.AdvancedXml;
                printerPaperNode.AppendChild(advancedSettingsIdNode);
            }
        }

        /// <summary>
        /// Rewrites file paths through the base UpdateFilePathForSingleNode for custom ICC files,
        /// spooler settings, label images, the simulation output path and calibration files. The
        /// simulation output path is the only one passed false, true; all the others use true,
        /// false.
        /// </summary>
        private void UpdateFilePaths(XmlDocument xmlDoc)
        {
            XmlNodeList printerNodes = xmlDoc.SelectNodes("Printer");

            for (int i = 0; i < printerNodes.Count; i++)
            {
                //custom ICC file path
                XmlNode customICCNode = printerNodes[i].SelectSingleNode(@"CustomICC");
                
                UpdateFilePathForSingleNode(xmlDoc, customICCNode, true, false);
            }

            for (int i = 0; i < printerNodes.Count; i++)
            {
                //spooler settings file path
                XmlNode spoolerSettingsNode = printerNodes[i].SelectSingleNode(@"SpoolerSettings");

                UpdateFilePathForSingleNode(xmlDoc, spoolerSettingsNode, true, false);

            }

            XmlNodeList labelElementsNodes = xmlDoc.SelectNodes("Printer/LabelXml/Label/LabelElements/LabelElement");
            for (int i = 0; i < labelElementsNodes.Count; i++)
            {
                //update image label element image path name 
                XmlNode imageLabelElementNode = labelElementsNodes[i].SelectSingleNode(@"ImagePathName");
                                
                UpdateFilePathForSingleNode(xmlDoc, imageLabelElementNode, true, false);
            }

            //update output path from simulation tab
            XmlNodeList simulationNodes = xmlDoc.SelectNodes("Printer/Extra/PrinterSpecifics/FileOutSimulation");
            for (int i = 0; i < simulationNodes.Count; i++)
            {
                XmlNode outputNode = simulationNodes[i].SelectSingleNode(@"OutputPath");

                UpdateFilePathForSingleNode(xmlDoc, outputNode, false, true);
            }

            XmlNodeList calibrationsNodes = xmlDoc.SelectNodes("Printer/PrinterCalibrations/PrinterCalibration");

            for (int i = 0; i < calibrationsNodes.Count; i++)
            {
                //update calibration file path
                XmlNode calibrationPath = calibrationsNodes[i].SelectSingleNode(@"Calibration");

                // The full gamut files are found from the calibration's current path and added as
                // OriginalFullGamutFile nodes before that path is rewritten, because the lookup
                // needs the original location. Each gamut node, then the calibration path, goes
                // through the same path update.
                if (calibrationPath != null && !string.IsNullOrEmpty(calibrationPath.InnerText))
                {
                    foreach (string gamutFile in CommonCaliSetHelpers.GetFullGamutsFromCalibration(_cpSystem.Interop.HFTools.ProfileAccess, calibrationPath.InnerText,
                        _logItem, true, CommonHelpers.CommonHelpers.ReadBaseDataDir(_cpSystem.SystemDB.DBCommon)))
                    {
                        XmlNode originalGamutCalibrationPathNode = xmlDoc.CreateNode(XmlNodeType.Element, "OriginalFullGamutFile", string.Empty);
                        originalGamutCalibrationPathNode.InnerText = gamutFile;
                        calibrationsNodes[i].AppendChild(originalGamutCalibrationPathNode);
                    }

                    XmlNodeList originalGamutNodes = calibrationsNodes[i].SelectNodes(@"OriginalFullGamutFile");
                    if (originalGamutNodes != null)
                    {
                        foreach (XmlNode node in originalGamutNodes)
                        {
                            UpdateFilePathForSingleNode(xmlDoc, node, true, false);
                        }
                    }

                    UpdateFilePathForSingleNode(xmlDoc, calibrationPath, true, false);
                }

                // The PrinterICC node is passed on even when the calibration path is empty.
                XmlNode printerIcc = calibrationsNodes[i].SelectSingleNode(@"PrinterICC");

                UpdateFilePathForSingleNode(xmlDoc, printerIcc, true, false);
            }
        }

        /// <summary>
        /// For each restored calibration, chooses which calibration file and which full gamut file
        /// to check. Files named by OriginalFilePath attributes win when they exist on this
        /// machine; otherwise the current restored paths are used. The chosen pair goes to
        /// CheckGamutFilePath.
        /// </summary>
        private void UpdateInitialCalibrations(XmlNode printer)
        {
            var allCalibrations = printer.SelectNodes("PrinterCalibrations/PrinterCalibration");
            for (int i = 0; i < allCalibrations.Count; i++)
            {
                var calibrationNode = allCalibrations[i];
                // Every PrinterCalibration must have a Calibration child, since its text is read
                // without a null check.
                var calibrationPath = calibrationNode.SelectSingleNode("Calibration").InnerText; //default calibration path = current file path
                              
                var fileInfo = new FileInfo(calibrationPath);
                string calibrationExtension = fileInfo.Extension;
                var originalPath = calibrationNode.SelectSingleNode("Calibration").Attributes["OriginalFilePath"];

                string currentGamutMatch = string.Empty;
                XmlAttribute originalGamutPath = null;
                Dictionary<string, XmlNode> gamutFilesForCalibrationFile = new Dictionary<string, XmlNode>();

                //check gamut files as well 
                XmlNodeList originalGamutNodeList = calibrationNode.SelectNodes("OriginalFullGamutFile");
                // Only gamut files that exist on disk become candidates; the helper picks the
                // final one for the calibration, and that node supplies both currentGamutMatch and
                // its OriginalFilePath attribute.
                if (originalGamutNodeList != null)
                {
                    foreach (XmlNode fullGamutNode in originalGamutNodeList)
                    {
                        if (File.Exists(fullGamutNode.InnerText))
                        {
                            gamutFilesForCalibrationFile.Add(fullGamutNode.InnerText, fullGamutNode);
                        }
                    }

                    string finalGamutFilePath = CommonCaliSetHelpers.GetFinalGamutFilePath(_cpSystem.Interop.HFTools.ProfileAccess, calibrationPath,
                        gamutFilesForCalibrationFile.Keys.ToList(), _logItem, true, CommonHelpers.CommonHelpers.ReadBaseDataDir(_cpSystem.SystemDB.DBCommon));

                    if (!string.IsNullOrEmpty(finalGamutFilePath))
                    {
                        var gamutNode = gamutFilesForCalibrationFile[finalGamutFilePath];
                        if (gamutNode != null)
                        {
                            currentGamutMatch = gamutNode.InnerText;
                            originalGamutPath = gamutNode.Attributes["OriginalFilePath"];
                        }
                    }
                }


                string calibrationFile = string.Empty;
                string gamutFile = string.Empty;

                // Each original file is used when it exists after ReplaceAcronymWithBaseDir,
                // otherwise the current one. Example: both attributes present, the original
                // calibration exists but the original gamut does not, so the original calibration
                // is paired with currentGamutMatch.
                if (originalPath != null && originalGamutPath != null)
                {
                    //in case OriginalFilePath attribute is there in xml try to load those files and set it if it exists
                    var newOriginalCalibration = CommonHelpers.CommonHelpers.ReplaceAcronymWithBaseDir(originalPath.Value, _cpSystem.SystemDB.DBCommon);
                    var newOriginalGamut = CommonHelpers.CommonHelpers.ReplaceAcronymWithBaseDir(originalGamutPath.Value, _cpSystem.SystemDB.DBCommon);
                    if (File.Exists(newOriginalCalibration) && File.Exists(newOriginalGamut))
                    {
                        calibrationFile = newOriginalCalibration;
                        gamutFile = newOriginalGamut;
                    }
                    else if (File.Exists(newOriginalCalibration) && !File.Exists(newOriginalGamut))
                    {
                        calibrationFile = newOriginalCalibration;
                        gamutFile = currentGamutMatch;
                    }
                    else if (!File.Exists(newOriginalCalibration) && File.Exists(newOriginalGamut))
                    {
                        calibrationFile = calibrationPath;
                        gamutFile = newOriginalGamut;
                    }
                    else
                    {
                        calibrationFile = calibrationPath;
                        gamutFile = currentGamutMatch;
                    }
                }
                else if (originalPath != null)
                {
                    //in case OriginalFilePath attribute is there in xml try to load only original calibration file and keep current gamut file
                    var newOriginalCalibration = CommonHelpers.CommonHelpers.ReplaceAcronymWithBaseDir(originalPath.Value, _cpSystem.SystemDB.DBCommon);
                    if (File.Exists(newOriginalCalibration))
                    {
                        calibrationFile = newOriginalCalibration;
                        gamutFile = currentGamutMatch;
                    }
                    else
                    {
                        calibrationFile = calibrationPath;
                        gamutFile = currentGamutMatch;
                    }
                }
                else if (originalGamutPath != null)
                {
                    //in case OriginalFilePath attribute is there in xml try to load only original gamut file and calibration file is the current one
                    var newOriginalGamut = CommonHelpers.CommonHelpers.ReplaceAcronymWithBaseDir(originalGamutPath.Value, _cpSystem.SystemDB.DBCommon);
                    calibrationFile = calibrationPath;
                    if (File.Exists(newOriginalGamut))
                    {
                        gamutFile = newOriginalGamut;
                    }
                    else
                    {
                        gamutFile = currentGamutMatch;
                    }
                }
                else
                {
                    calibrationFile = calibrationPath;
                    gamutFile = currentGamutMatch;
                }

                // Without a gamut match only a warning is logged and the check is skipped; a .mxc
                // calibration still goes on to the check with an empty gamut file.
                if (currentGamutMatch == string.Empty && calibrationExtension != ".mxc")
                {
                    LogWarning(String.Format(Localized.Resources.Properties.Resources.SysBcpRst_MissingFullGamutFile, calibrationPath));
                    continue;
                }

                CommonCaliSetHelpers.CheckGamutFilePath(_cpSystem.Interop.HFTools.ProfileAccess, calibrationFile, gamutFile, _logItem,
                    true, CommonHelpers.CommonHelpers.ReadBaseDataDir(_cpSystem.SystemDB.DBCommon));
            }
        }

        /// <summary>
        /// Sets every activated Quarorio printer type to Demo in one batch update; Restore relies
        /// on this running before the backed-up activations are applied.
        /// </summary>
        private void ResetAllQuarorioActivationStatuses()
        {
            SortedList<string, Guid> quarorioDevices = _cpSystem.SystemPools.PrinterTypePool.GetActivatedFilteredPrinterTypeIds(PrinterTypeFilter.QUARORIOPrinters);
            if (quarorioDevices != null && quarorioDevices.Count > 0)
            {
                List<Guid> deactivatedPrinters = new List<Guid>();
                foreach (Guid quarorioTypeId in quarorioDevices.Values)
                {
                    PrinterTypeSettings typeSettings = _cpSystem.SystemPools.PrinterTypePool.GetTypeSettingsForPrinter(quarorioTypeId);
                    if (typeSettings != null)
                    {
                        typeSettings.ActivationStatus = ActivationStatus.Demo;
                        deactivatedPrinters.Add(typeSettings.ID);
                    }
                }

                if (deactivatedPrinters.Count > 0)
                {
                    _cpSystem.SystemPools.PrinterTypePool.UpdateTypeSettingsForPrinter(deactivatedPrinters);
                }
            }
        }
    }
}
