/*
 * Adapts an imported workflow to the local system. Printer settings are remapped onto activated
 * local printers, the default image label is rebound to a stored label template, a fixed
 * file-format id is dropped from the filter, and color-process standard name and version are
 * synced with the standard pool. MergeWFPrinterSettings walks each printer setting and calls
 * FindCompatiblePrinter with a shared list of claimed printer ids, so no local printer is assigned
 * twice. It collects the results in a new map, then replaces the workflow's map and resets
 * calibration data. The other methods are independent and change the workflow in place.
 */
using System;
using System.Collections.Generic;
using System.IO;

using QUARORIO.BasicTools;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.Tools.XML;
using QUARORIO.Types;


namespace QUARORIO.ExportImport.CommonHelpers
{
    class CommonWorkflowHelpers
    {
        /// <summary>
        /// Format id that RemoveUnsupportedImageTypesFromFiltersCollection strips from a workflow's
        /// file-format filter.
        /// </summary>
        private static readonly Guid UnsupportedDeltaDocumentId = new Guid("bb3074ef-9ac0-4791-a107-7eec26512010");

        /// <summary>
        /// Rebuilds workflow.WFPrinterSettings, keyed by printer id, so that each kept setting
        /// points at a local printer; settings with no compatible printer are dropped. Problems are
        /// reported through the warnings list as formatted resource strings, not as exceptions.
        /// </summary>
        public static void MergeWFPrinterSettings(ICPSystemPools pools, IRemovedEntitiesHandler removedEntitiesHandler, IWorkflow workflow, out List<string> warnings)
        {
            warnings = new List<string>();
            var updatedWFPrinterSettings = new Dictionary<Guid, IWFPrinterProperties>();

            // Only activated printer types without a monitor station count as usable; a setting
            // whose type is outside this list goes through the printer-family fallback.
            var allPrinterTypeIds = new List<Guid>(pools.PrinterPool.GetAllActivatedPrinterTypeIDs(PrinterTypeFilter.PrinterWithoutMonitorStation));
            // Shared across all settings and filled by FindCompatiblePrinter, so two settings
            // never map to the same printer and the Add calls into updatedWFPrinterSettings never
            // meet a duplicate key.
            var alreadyUsedPrinters = new List<Guid>();

            foreach (var workflowPrinterSetting in workflow.WFPrinterSettings)
            {
                if (allPrinterTypeIds.Contains(workflowPrinterSetting.Value.CalibrationSet.PrinterTypeID))
                {
                    var compatiblePrinterId = FindCompatiblePrinter(new List<PrinterBase>(pools.PrinterPool.GetAllPrinters(new Guid[] { workflowPrinterSetting.Value.CalibrationSet.PrinterTypeID })),
                                                                    alreadyUsedPrinters,
                                                                    workflowPrinterSetting.Key,
                                                                    workflowPrinterSetting.Value.CalibrationSet.PaperTypeID);

                    // Guid.Empty means every printer of that type is already claimed; the setting
                    // is then dropped without a warning.
                    if (compatiblePrinterId != Guid.Empty)
                    {
                        updatedWFPrinterSettings.Add(compatiblePrinterId, workflowPrinterSetting.Value);
                    }
                }
                else
                {
                    // The type name from the local pool is preferred for the warning; the
                    // removed-entities handler is only asked when the pool returns no name.
                    var unsupportedPrinterTypeName = pools.PrinterTypePool.GetPrinterTypeName(workflowPrinterSetting.Value.CalibrationSet.PrinterTypeID);

                    if (!string.IsNullOrEmpty(unsupportedPrinterTypeName))
                    {
                        warnings.Add(string.Format(QuarorioExportImportResource.QuarorioExportImportWorkflow_ImportCall_PrinterTypeId_Warning, unsupportedPrinterTypeName));
                    }
                    else if (removedEntitiesHandler != null)
                    {
                        var unsupportedPrinterByResource = removedEntitiesHandler.GetUnsupportedPrinterTypeName(workflowPrinterSetting.Value.CalibrationSet.PrinterTypeID);

                        if (!string.IsNullOrEmpty(unsupportedPrinterByResource))
                        {
                            warnings.Add(string.Format(QuarorioExportImportResource.QuarorioExportImportWorkflow_UnsupportedPrinterTypeInWorkflow_Warning, unsupportedPrinterByResource));
                        }
                    }

                    // The family table is rebuilt from the embedded resource for every setting
                    // whose type is not activated.
                    var printerFamilies = new PrinterFamilies();
                    printerFamilies.InitializePrinterFamiliesStructure(CPTypes.Properties.Resources.PrinterFamiliesForWFImport);
                    
                    // A null family means no substitute type is known, so the setting is dropped
                    // after any warning above.
                    var printerFamily = printerFamilies.SearchForPrinterFamilyByPrinterTypeId(workflowPrinterSetting.Value.CalibrationSet.PrinterTypeID);

                    if (printerFamily != null)
                    {
                        // Family members are tried in order, but both break statements end the
                        // loop at the first member whose type is activated, whether or not a
                        // printer was found for it.
                        foreach (var printerType in printerFamily.PrinterTypes)
                        {
                            if (allPrinterTypeIds.Contains(printerType.PrinterTypeId))
                            {
                                var compatiblePrinterId = FindCompatiblePrinter(new List<PrinterBase>(pools.PrinterPool.GetAllPrinters(new Guid[] { printerType.PrinterTypeId })),
                                                                    alreadyUsedPrinters,
                                                                    workflowPrinterSetting.Key,
                                                                    workflowPrinterSetting.Value.CalibrationSet.PaperTypeID);
                                if (compatiblePrinterId != Guid.Empty)
                                {
                                    // The calibration set is retargeted to the substitute type
                                    // before being stored, which changes the original settings
                                    // object.
                                    workflowPrinterSetting.Value.CalibrationSet.PrinterTypeID = printerType.PrinterTypeId;
                                    updatedWFPrinterSettings.Add(compatiblePrinterId, workflowPrinterSetting.Value);

                                    var compatiblePrinterName = pools.PrinterPool.GetPrinterName(compatiblePrinterId);
                                    warnings.Add(string.Format(QuarorioExportImportResource.ImportAndRestore_MessageWhenCompatiblePrinterWillBeUsed, compatiblePrinterName));
                                    break;
                                }
                                break;
                            }
                        }
                    }
                }
            }

            // Replacing entries only after the loop avoids changing the collection while it was
            // being enumerated.
            workflow.WFPrinterSettings.Clear();

            foreach (var updatedWFPrinterSetting in updatedWFPrinterSettings)
            {
                workflow.WFPrinterSettings.Add(updatedWFPrinterSetting.Key, updatedWFPrinterSetting.Value);
            }

            foreach (var printer in workflow.WFPrinterSettings)
            {
                // Calibration file and printer ICC are reset against the new printer key only when
                // the referenced calibration container exists locally.
                if (pools.CaliContainers.CaliContainerExist(printer.Value.CalibrationSet.CaliContainerID))
                {
                    printer.Value.CalibrationSet.ResetCaliFileAndPrinterICC(pools.CaliContainers, pools.PrinterPool, printer.Key);
                }
            }
        }

        /// <summary>
        /// Picks a printer from printersList in three passes and claims it in
        /// alreadyUsedPrintersList: the original printer if present and unclaimed, else the first
        /// unclaimed printer with the same paper id, else any unclaimed printer. Example: P1 is the
        /// original but claimed, P2 has other paper, P3 has matching paper; pass one stops at P1,
        /// pass two returns P3. Returns Guid.Empty when the list is empty or fully claimed.
        /// </summary>
        private static Guid FindCompatiblePrinter(List<PrinterBase> printersList, List<Guid> alreadyUsedPrintersList, Guid originalPrinterId, Guid oldPaperTypeId)
        {
            Guid compatiblePrinterId = Guid.Empty;

            foreach (var printer in printersList)
            {
                if (printer.PrinterID == originalPrinterId)
                {
                    // A claimed original printer is not reused; the search falls through to the
                    // paper-based pass.
                    if (alreadyUsedPrintersList.Contains(printer.PrinterID))
                        break;

                    alreadyUsedPrintersList.Add(printer.PrinterID);
                    compatiblePrinterId = originalPrinterId;
                    break;
                }
            }

            if (compatiblePrinterId == Guid.Empty)
            {
                foreach (var printer in printersList)
                {
                    if (printer.Media.PaperID != oldPaperTypeId || alreadyUsedPrintersList.Contains(printer.PrinterID))
                    {
                        continue;
                    }
                    alreadyUsedPrintersList.Add(printer.PrinterID);
                    compatiblePrinterId = printer.PrinterID;
                    break;
                }
            }

            if (compatiblePrinterId == Guid.Empty)
            {
                foreach (var printer in printersList)
                {
                    if (alreadyUsedPrintersList.Contains(printer.PrinterID)) continue;
                    alreadyUsedPrintersList.Add(printer.PrinterID);
                    compatiblePrinterId = printer.PrinterID;
                    break;
                }
            }

            return compatiblePrinterId;
        }

        /// <summary>
        /// Rebinds the workflow's default image label to a stored template: an image-category
        /// template matching the label content, else a matching proof-category template, else the
        /// default image label. The chosen template's content types are then activated on the
        /// label.
        /// </summary>
        public static void UpdateWfImageLabel(IWorkflow workflow, IDbLabelTemplate labelTemplateDbAccess)
        {
            if (workflow == null || labelTemplateDbAccess == null)
            {
                throw new ArgumentNullException();
            }

            // Labels with no enabled elements are left unchanged.
            if (!workflow.PrerequisiteJobElements.DefaultImageLabel.HasEnabledLabelElements)
            {
                return;
            }

            LabelTemplateEntity templateEntity = GetLabelTemplateByContent(workflow.PrerequisiteJobElements.DefaultImageLabel,
                                                                           labelTemplateDbAccess, LabelCategoryType.Image);

            if (templateEntity == null)
            {
                templateEntity = GetLabelTemplateByContent(workflow.PrerequisiteJobElements.DefaultImageLabel,
                                                           labelTemplateDbAccess, LabelCategoryType.Proof);
            }

            if (templateEntity == null)
            {
                templateEntity = labelTemplateDbAccess.GetDefaultQuarorioImageLabel();
            }

            // The template XML holds a serialized list of content types; ImageGeneralPath is
            // removed before activation so it is not enabled on the label.
            List<LabelContentType> lstImageLabel = GenericXmlClassSerializer<List<LabelContentType>>.LoadXmlFromString(templateEntity.LabelTemplateXml);
            lstImageLabel.Remove(LabelContentType.ImageGeneralPath);

            workflow.PrerequisiteJobElements.DefaultImageLabel.ActivateLabels(lstImageLabel);
            // The customer logo entry is enabled and pointed at the logo image under the suite's
            // app-data folder.
            workflow.PrerequisiteJobElements.DefaultImageLabel.UpdateLabelList(LabelContentType.ImageCustomerLogo,
                true, Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), @"Images\QUARORIOLogo.jpg"));

            workflow.PrerequisiteJobElements.DefaultImageLabel.LabelTemplateId = templateEntity.Id;
            // Clears the designer file path, leaving LabelTemplateId as the label's reference to
            // its layout.
            workflow.PrerequisiteJobElements.DefaultImageLabel.LabelDesignerFilePath = string.Empty;
        }

        private static LabelTemplateEntity GetLabelTemplateByContent(ILabel label, IDbLabelTemplate dbLabelTemplate, LabelCategoryType labelCategoryType)
        {
            // Passes false as the last matcher argument; a null result makes UpdateWfImageLabel
            // try the next category or the default label.
            return CPTypes.Label.LabelMatcher.GetFirstMatchingTemplate(dbLabelTemplate, labelCategoryType, label, false);
        }

        /// <summary>
        /// Removes the fixed format id from the workflow's file-format filter; a missing filter,
        /// collection or id leaves the workflow unchanged.
        /// </summary>
        public static void RemoveUnsupportedImageTypesFromFiltersCollection(IWorkflow workflow)
        {
            if (workflow.Filter == null || workflow.Filter.FileFormatFilterCollection == null ||
                !workflow.Filter.FileFormatFilterCollection.Contains(UnsupportedDeltaDocumentId))
            {
                return;
            }
            workflow.Filter.FileFormatFilterCollection.Remove(UnsupportedDeltaDocumentId);
        }

        /// <summary>
        /// Copies the parent standard's name and the detail's version from the standard pool into
        /// the related color process when they differ under an invariant-culture comparison. An
        /// empty ProofStandardDetailID means no proof standard is set, and nothing is changed.
        /// </summary>
        internal static void RepairColorProcessStandardName(IWFPrinterProperties wfPrinterProperties, IStandardPool standardPool)
        {
            if (wfPrinterProperties.ProofStandardDetailID == Guid.Empty)
            {
                return;
            }

            StandardDetail standardDetail = standardPool.GetStandardDetail(wfPrinterProperties.ProofStandardDetailID);
            
            if (!wfPrinterProperties.RelatedColorProcess.StandardName.Equals(standardDetail.ParentStandard.Name, StringComparison.InvariantCulture))
            {
                wfPrinterProperties.RelatedColorProcess.StandardName = standardDetail.ParentStandard.Name;
            }

            if (!wfPrinterProperties.RelatedColorProcess.StandardVersion.Equals(standardDetail.Version, StringComparison.InvariantCulture))
            {
                wfPrinterProperties.RelatedColorProcess.StandardVersion = standardDetail.Version;
            }
        }
    }
}
