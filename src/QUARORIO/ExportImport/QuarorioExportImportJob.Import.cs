/*
 * Helpers for importing an exported job: they adjust paths and settings in the job's resource XML
 * (_resourceXml), check that the job's target printer exists locally, and add the label templates
 * and custom strips referenced by the in-memory job tree (_importExportJob) to the local database.
 * Referenced items are deserialized from ExportImportContainer, and its Imported flag keeps an
 * entry from being saved twice. When an item is saved under a new Guid, the old-to-new pair goes
 * into _replacedLableTemplatesIds or _importedStrips, and strip file paths changed during saving
 * go into _stripReplacedPaths, so later elements pointing at the same item get the same new id and
 * path. A failed label or strip import is added to CollectedErrors and the import goes on, while
 * the printer and flag checks throw QuarorioExportImportException. SplitMergedJob separates each
 * image's FrameTreeRoot from a merged job document.
 */
using QUARORIO.Shared.Tools.ExportImportTool;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using BasicTools.FileHash;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CacheStructure;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.Interfaces.ImpositionProofer;
using QUARORIO.CPTypes.Types;
using QUARORIO.ExportImport.ExportImportEntities;

namespace QUARORIO.ExportImport
{
    //******************************************************************************
    //
    // This class import a quarorio Job file to ColorProof on the client.
    //
    //******************************************************************************
    public partial class QuarorioExportImportJob : QuarorioBaseExportImportTask, IExportImportJob
    {
        #region Methods

        #region Common Functions

        /// <summary>
        /// Rewrites the database paths selected by xpath so that they point below the local base
        /// data directory. The folder segment used to cut each path is chosen by the query itself:
        /// only the exact spot color database query uses the SpotColors segment, and every other
        /// query uses the Calibrations segment.
        /// </summary>
        private void CheckChannelNode(string xpath)
        {
            string archivedStr = string.Empty;

            // This is an exact string comparison, so a spot color query written any other way
            // falls into the Calibrations branch.
            if (xpath == "/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/Channels/Channel/ColorDefinition[SpotColorDbType!='EskoSmartColour' and SpotColorDbType!='SunColor']/SpotColorDbPath")
            {
                archivedStr = @"\SpotColors\";
            }
            else
            {
                archivedStr = @"\Calibrations\";
            }

            // An xpath that matches nothing gives an empty list, and no node is changed.
            foreach (XmlNode node in _resourceXml.SelectNodes(xpath))
            {
                // Nodes that carry an Archived or OriginalFilePath attribute keep their stored
                // path. Only nodes with neither attribute are passed on for rewriting.
                if (node != null && node.Attributes["Archived"] == null && node.Attributes["OriginalFilePath"] == null)
                {
                    // Needed when color proofing starts with other drive letter than what the original color proofing installation was installed.
                    // In such case we want to try and get the database for the original color proofing installation.
                    // To do that we try to remove the original path to to the installation folder and try to use the the install path from
                    // where we are currently proofing.

                    TryToUseInstallationPath(node, archivedStr);
                }

            }
        }

        /// <summary>
        /// Sets _printDirectly only when the job's printer type is the imposition proofer type.
        /// Nothing here sets it back to false.
        /// </summary>
        private void CheckIsImpositionProoferJob()
        {
            if (_importExportJob.ColorProcess.PrinterTypeID == ImpositionProoferConstants.ImpositionProoferTypeId)
            {
                _printDirectly = true;
            }
        }

        /// <summary>
        /// Reads the target printer name and the used printer type from the job XML and checks them
        /// against the installed printers. The check runs only when both values are present. It
        /// throws TargetPrinterNotFound when no installed printer matches the name, or when the
        /// matched printer's type differs from the job's type and is not in the same printer
        /// family. On success _importTargetPrinterName holds the installed printer's name.
        /// </summary>
        protected virtual void CheckTargetPrinterExistance()
        {
            XmlNode xmlNodeTargetPrinterName = _resourceXml.SelectSingleNode("/Job/TargetPrinterName");
            XmlNode xmlNodeUsedPrinterType = _resourceXml.SelectSingleNode("/Job/ColorProcessCalibration/PrinterTypeID");

            var usedPrinterTypeIdFromJob = Guid.Empty;
            if (xmlNodeUsedPrinterType != null)
            {
                // Guid.Parse throws FormatException for text that is not a GUID, and nothing here
                // catches it.
                usedPrinterTypeIdFromJob = Guid.Parse(xmlNodeUsedPrinterType.InnerText);
            }
            else
            {
                // A missing type node leaves usedPrinterTypeIdFromJob empty, so the whole printer
                // check below is skipped and only a log entry remains.
                Logging.LogMessage("usedPrinterTypeNode is null");
            }
            if (xmlNodeTargetPrinterName != null)
            {
                // The name from the XML is stored even when the check is later skipped, so callers
                // may see the job's own name and not an installed one.
                _importTargetPrinterName = xmlNodeTargetPrinterName.InnerText;
            }
            if (usedPrinterTypeIdFromJob != Guid.Empty && !string.IsNullOrEmpty(_importTargetPrinterName))
            {
                IList<string> installedPrinterNames = new List<string>();

                // Names of all installed printers are collected so the helper can resolve the
                // job's stored name against them.
                foreach (PrinterBase printer in ExportImportSystem.WorkflowPools.PrinterPool.GetAllInstalledPrinters())
                {
                    installedPrinterNames.Add(printer.PrinterName);
                }

                // The resolved name, not the job's original text, is what the printer pool is
                // queried with next.
                string targetPrinterName = QuarorioExportImportJobTargetPrinterNameHelper.GetTargetPrinterNameFromInstalledPrinters(_importTargetPrinterName, installedPrinterNames);

                PrinterBase printerInstanceByTargetPrinterName = ExportImportSystem.WorkflowPools.PrinterPool.GetPrinter(targetPrinterName);

                // The error message shows the name as stored in the job, because that is the name
                // the user knows.
                if (printerInstanceByTargetPrinterName == null)
                {
                    throw new QuarorioExportImportException(
                        QuarorioExportImportConstantsEnums.QuarorioExportImportError.TargetPrinterNotFound,
                        string.Format(QuarorioExportImportResource.QuarorioExportImportJob_JobImport_TargetPrinterNotFoundByName_ErrorMessage, _importTargetPrinterName));
                }

                //Match used printer type from the job with the printer type of the printer
                if (usedPrinterTypeIdFromJob != printerInstanceByTargetPrinterName.PrinterTypeID)
                {
                    //Get the printer family for the used printer type
                    PrinterFamily printerFamily = _printerFamilies.SearchForPrinterFamilyByPrinterTypeId(usedPrinterTypeIdFromJob);

                    // If the job's printer type belongs to no known family, printerFamily is null
                    // and the import is rejected just as for a type outside the family.
                    if (printerFamily == null
                        || !printerFamily.PrinterTypes.Any(x => x.PrinterTypeId == printerInstanceByTargetPrinterName.PrinterTypeID))
                    {
                        throw new QuarorioExportImportException(
                       QuarorioExportImportConstantsEnums.QuarorioExportImportError.TargetPrinterNotFound,
                       string.Format(QuarorioExportImportResource.QuarorioExportImportJob_JobImport_TargetPrinterNotFoundByPrinterType_ErrorMessage,
                           _importTargetPrinterName, ExportImportSystem.WorkflowPools.PrinterTypePool.GetPrinterTypeName(usedPrinterTypeIdFromJob)));
                    }
                }

                // Overwritten only after every check has passed, so later import steps address the
                // installed printer by its real name.
                _importTargetPrinterName = targetPrinterName;
            }
        }

        /// <summary>
        /// Replaces everything before the first occurrence of searchStr with the local base data
        /// directory. For example, with searchStr \Calibrations\, the path
        /// D:\Data\Calibrations\x.db gives prefix D:\Data (IndexOf is 7), and with a base directory
        /// E:\Base the result is E:\Base\Calibrations\x.db. Paths without the segment are left
        /// unchanged.
        /// </summary>
        private void TryToUseInstallationPath(XmlNode node, string searchStr)
        {
            string origpath = node.InnerText;
            if (origpath.Contains(searchStr))
            {
                // For a UNC path, all doubled backslashes are collapsed first and one leading
                // backslash is added back, so the path still starts with two backslashes but has
                // no doubled separators inside.
                if (origpath.StartsWith(@"\\"))
                {
                    origpath = @"\" + origpath.Replace(@"\\", @"\");
                }

                int startremove = origpath.IndexOf(searchStr);
                // The prefix is the text before the first occurrence of the segment, so the
                // segment and everything after it are kept.
                string path = origpath.Substring(0, startremove);
                string colorProofingPath = CommonHelpers.CommonHelpers.ReadBaseDataDir(ExportImportSystem.SystemDB.DBCommon);

                string newPath = origpath.Replace(path, colorProofingPath);
                // Collapses the doubled separator that appears when the base directory ends with a
                // backslash, as in E:\Base\ followed by \Calibrations\.
                newPath = newPath.Replace(@"\\", @"\");

                // The node is changed in place, so the rewritten path is what later steps read
                // from _resourceXml.
                node.InnerText = newPath;
            }
        }

        private void PerformAutomaticPlacementForImportedJob()
        {
            // If Auto Placement is enabled !
            if (ExportImportSystem.CP05ReceivingProofJobsSettings.ImportJobsWithBigPaperSize == ImportBigPaperSizeJobHandlings.UseAutoplacement && _loadingBalancingEngine.FinalJobLoadBalancingData.DoAutoPlacement)
            {
                DoAutomaticPlacementForImportedJob();
            }
        }

        private void DoAutomaticPlacementForImportedJob()
        {
            // Runs placement only, with no cutting optimization, on the imported job held in
            // _importExportJob.
            ExportImportSystem.JobManager.AutoPlacement(_importExportJob, CuttingOptimization.NONE, AutoPlacementMode.AutoPlacementOnly, null);
        }

        private void CheckImportCapabilties()
        {
            // Capability checking is delegated to _impexCapabilities, which gets the whole import
            // system and the job.
            _impexCapabilities.CheckImportCapabilties(ExportImportSystem, _importExportJob);
        }

        #endregion
        /// <summary>
        /// Reads the DisableModificationAfterJobImport flag from the job XML into
        /// _disableModificationAfterJobImport and reports progress before and after.
        /// Boolean.TryParse accepts True or False in any letter case with surrounding whitespace.
        /// Any other text, such as 1 or yes, throws ExtractDisableModificationAfterImportFailed, so
        /// the import stops there.
        /// </summary>
        private void SetDisableModificationsAfterImport()
        {
            OnJobChanged(QuarorioExportImportResource.QuarorioExportImportProgressBar_XMLLoaded, QuarorioExportImportMessageType.Regular);

            //Get disableModification Node
            XmlNode xmlNode = _resourceXml.SelectSingleNode("/Job/DisableModificationAfterJobImport");

            bool disableModificationAfterJobImportValue = false;

            if (Boolean.TryParse(xmlNode.InnerText, out disableModificationAfterJobImportValue))
            {
                OnJobChanged(QuarorioExportImportResource.QuarorioExportImportProgressBar_ReadingXml, QuarorioExportImportMessageType.Regular);
                _disableModificationAfterJobImport = disableModificationAfterJobImportValue;
            }
            else
            {
                throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ExtractDisableModificationAfterImportFailed, QuarorioExportImportResource.QuarorioExportImportJob_Import_ImportJobDisableModificationExtractionFailed);
            }
        }

        // imports all the label templates that are used in the export job and not already in the database with the same id
        private void ImportReferencedLabelTemplates()
        {
            // Declared outside the try so that the job label, when found, still reaches the image
            // label pass below even if importing it throws.
            global::QUARORIO.Caching.Interfaces.ILabel jobLabel = null;
            try
            {
                // get all the labeltemplates referenced in the job
                IList<global::QUARORIO.Caching.Interfaces.ILabel> labels = JobTreeFilter<global::QUARORIO.Caching.Interfaces.ILabel>.FilterJobTree(_importExportJob);
                // The job label is looked up only when the job tree holds at least one label.
                // Otherwise jobLabel stays null.
                if (labels != null && labels.Count > 0)
                {
                    // check if any of these labeltemplates are labels for the job
                    ExportImportSystem.JobManager.GetJobLabel(_importExportJob, out jobLabel);
                    // Unsupported elements are stripped from the job label before the Active
                    // check, so even an inactive job label is changed.
                    DisableUnsupportedElementsAndChangeLogo(jobLabel);
                    if (jobLabel != null && jobLabel.Active && jobLabel.LabelTemplateId != Guid.Empty)
                    {
                        // A template whose id was already replaced during this import reuses the
                        // new id, so it is not imported a second time.
                        if (_replacedLableTemplatesIds.ContainsKey(jobLabel.LabelTemplateId))
                        {
                            jobLabel.LabelTemplateId = _replacedLableTemplatesIds[jobLabel.LabelTemplateId];
                        }
                        else
                        {
                            ProcessLabelImport(jobLabel, LabelCategoryType.Label);
                        }
                    }
                }
            }
            catch (QuarorioExportImportException ieix)
            {
                // A failed label import is recorded, and the image label pass at the end still
                // runs.
                CollectedErrors.Add(ieix);
            }

            // Passing the job label lets the next pass skip it, so the same label is not imported
            // twice under another category.
            ImportReferencedImageLabelTemplates(jobLabel);
        }

        // imports all the label templates that are used in the export job and not already in the database with the same id
        protected void ImportReferencedImageLabelTemplates(global::QUARORIO.Caching.Interfaces.ILabel checkedJobLabel)
        {
            // Imports the templates of every active label in the job tree other than
            // checkedJobLabel as image labels. The comparison is by reference. Because the catch
            // is outside the loop, an exception from one label ends the pass: the labels after it
            // are left as they are, and the error goes to CollectedErrors.
            try
            {
                // get all the labeltemplates referenced in the job
                IList<global::QUARORIO.Caching.Interfaces.ILabel> labels = JobTreeFilter<global::QUARORIO.Caching.Interfaces.ILabel>.FilterJobTree(_importExportJob);
                if (labels != null && labels.Count > 0)
                {
                    // check if any of these labeltemplates are imagelabels
                    foreach (global::QUARORIO.Caching.Interfaces.ILabel label in labels)
                    {
                        // Inactive labels are skipped here and are not passed through
                        // DisableUnsupportedElementsAndChangeLogo.
                        if (label != checkedJobLabel && label.Active)
                        {
                            DisableUnsupportedElementsAndChangeLogo(label);

                            // The same old-to-new id map that the job label pass uses is checked
                            // first, so labels that share a template end up with one new id.
                            if (_replacedLableTemplatesIds.ContainsKey(label.LabelTemplateId))
                            {
                                label.LabelTemplateId = _replacedLableTemplatesIds[label.LabelTemplateId];
                            }
                            else
                            {
                                ProcessLabelImport(label, LabelCategoryType.ImageLabel);
                            }
                        }
                    }
                }
            }
            catch (QuarorioExportImportException ieix)
            {
                CollectedErrors.Add(ieix);
            }
        }

        /// <summary>
        /// Changes the label's enabled elements in place. File status and closed-printing-reason
        /// elements are hidden and disabled, image elements point at the logo file in the suite's
        /// application data folder, and rectangle images are hidden, disabled and lose their path.
        /// Elements of any other content type are left unchanged, and a null label is ignored.
        /// </summary>
        private void DisableUnsupportedElementsAndChangeLogo(global::QUARORIO.Caching.Interfaces.ILabel label)
        {
            if (label == null)
            {
                return;
            }

            foreach (global::QUARORIO.Caching.Interfaces.ILabelElement element in label.EnabledLabelElements)
            {
                switch (element.ContentType)
                {
                    case LabelContentType.FileStatus:
                    case LabelContentType.JobClosedPrintingReason:
                        {
                            element.Enabled = false;
                            element.Visible = false;
                            break;
                        }
                    case LabelContentType.Image:
                        {
                            // Every image element gets the same logo path, whatever image it
                            // pointed to before.
                            element.ImagePathName = Path.Combine(
                                QUARORIO.BasicTools.SoftwareSuiteEnvironment.GetAppDataPathForSuite(),
                                @"Images\QUARORIOLogo.jpg");
                            break;
                        }
                    case LabelContentType.RectangleImage:
                        {
                            element.Enabled = false;
                            element.Visible = false;
                            element.ImagePathName = string.Empty;
                            break;
                        }
                }
            }
        }

        // if it's a label / imagelabel and it doesn't exists in the database it will be imported
        private void ProcessLabelImport(global::QUARORIO.Caching.Interfaces.ILabel label, LabelCategoryType labelCategoryType)
        {
            // Acts only when the container holds a value for the template id and that entry is not
            // yet imported, so each exported template is considered at most once per import.
            if (ExportImportContainer[label.LabelTemplateId] != null &&
                ExportImportContainer[label.LabelTemplateId].Value != null &&
                !ExportImportContainer[label.LabelTemplateId].Imported)
            {
                var exportImportLabelTemplate = new QuarorioExportImportLabelTemplate(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                exportImportLabelTemplate.JobChanged += ExportImport_ReferenceChanged;
                // Builds LabelTemplateEntity from the exported data held under the label's current
                // template id.
                exportImportLabelTemplate.DeserializeObject(label.LabelTemplateId);
                exportImportLabelTemplate.JobChanged += ExportImport_ReferenceChanged;

                // This lookup uses the original id, so it detects a plain id clash with a template
                // already stored locally.
                bool labelTemplateWithSameIdAlreadyInDb = ExportImportSystem.SystemDB.Entities.LabelTemplates.GetSingleLabelTemplate(label.LabelTemplateId) != null;
                // The choice below follows from two facts. A related entity with equal designer
                // files means nothing is imported, and the container entry stays marked as not
                // imported. A related entity with different designer files, or an id clash with no
                // related entity, means the template is saved under a new id. Otherwise it is
                // saved under its original id.
                LabelTemplateEntity relatedLabelTemplateEntity = GetRelatedLabelTemplateEntity(label, labelCategoryType);

                if (relatedLabelTemplateEntity != null)
                {
                    if (!LabelTemplatesAreTheSame(relatedLabelTemplateEntity, exportImportLabelTemplate.LabelTemplateEntity))
                    {
                        ImportLabelTemplateToColorProofWithNewId(label, exportImportLabelTemplate);
                    }
                }
                else
                {
                    if (labelTemplateWithSameIdAlreadyInDb)
                    {
                        ImportLabelTemplateToColorProofWithNewId(label, exportImportLabelTemplate);
                    }
                    else
                    {
                        ImportLabelTemplateToColorProof(label, exportImportLabelTemplate);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the template under a freshly generated Guid and points the label at it. The
        /// old-to-new pair is recorded so that other labels with the same old id are rewritten at
        /// their ContainsKey checks instead of being imported again.
        /// </summary>
        private void ImportLabelTemplateToColorProofWithNewId(global::QUARORIO.Caching.Interfaces.ILabel label, QuarorioExportImportLabelTemplate exportImportLabelTemplate)
        {
            Guid labelTemplateId = Guid.NewGuid();
            exportImportLabelTemplate.LabelTemplateEntity.Id = labelTemplateId;
            // This must run before the label's id changes, because it marks the container entry
            // Imported through label.LabelTemplateId, which is still the old id at this point.
            ImportLabelTemplateToColorProof(label, exportImportLabelTemplate);

            // The first mapping recorded for an old id is kept, and later ones do not overwrite
            // it.
            if (!_replacedLableTemplatesIds.ContainsKey(label.LabelTemplateId))
            {
                _replacedLableTemplatesIds.Add(label.LabelTemplateId, labelTemplateId);
            }
            label.LabelTemplateId = labelTemplateId;
        }

        private void ImportLabelTemplateToColorProof(global::QUARORIO.Caching.Interfaces.ILabel label, QuarorioExportImportLabelTemplate exportImportLabelTemplate)
        {
            // The template is added to the database under the imported job's context.
            exportImportLabelTemplate.LabelTemplateEntity.ContextId = _importExportJob.ContextID;
            ExportImportSystem.SystemDB.Entities.LabelTemplates.AddLabelTemplate(exportImportLabelTemplate.LabelTemplateEntity);
            // Marked through the label's current id. For the new-id path that is still the
            // exported id, which is the key the container knows.
            ExportImportContainer[label.LabelTemplateId].Imported = true;
        }

        private bool LabelTemplatesAreTheSame(LabelTemplateEntity labelTemplateEntityA, LabelTemplateEntity labelTemplateEntityB)
        {
            // Two templates count as the same only when their designer files compare equal through
            // the file hash tool. No other field is compared.
            return QuarorioFileHashTool.AreEqual(labelTemplateEntityA.LabelDesignerFilepath, labelTemplateEntityB.LabelDesignerFilepath);
        }

        /// <summary>
        /// Walks two levels of the job tree, the job's children and then their children, and
        /// handles every enabled, user-enabled strip that is not yet known to the strip pool. Each
        /// such strip is saved locally under a new id taken from the container, or mapped to the
        /// new id of an earlier save, and then its path and context are updated. Strips already in
        /// the pool are left unchanged. Strips with no container data add an
        /// ImportJobStripNotExistOnSystem error to CollectedErrors.
        /// </summary>
        protected void ImportCustomStrips()
        {
            if (_importExportJob.HasStrip())
            {
                foreach (global::QUARORIO.Caching.Interfaces.IJobElement element in _importExportJob.ReadOnlyChildsList)
                {
                    global::QUARORIO.Caching.Interfaces.IChilds child = element as global::QUARORIO.Caching.Interfaces.IChilds;

                    if (child != null)
                    {
                        foreach (global::QUARORIO.Caching.Interfaces.IJobElement childElement in child.ReadOnlyChildsList)
                        {
                            global::QUARORIO.Caching.Interfaces.IStrip strip = childElement as global::QUARORIO.Caching.Interfaces.IStrip;

                            if (strip != null)
                            {
                                if (strip.Enable && strip.UserEnabledStrip)
                                {
                                    Guid stripId = strip.StripTypeID;

                                    // A strip with an empty type id takes the default control
                                    // strip of the first image sibling's standard and the strip's
                                    // measurement device. If no sibling is an image or no default
                                    // is found, the id stays Guid.Empty.
                                    if (stripId == Guid.Empty)
                                    {
                                        foreach (global::QUARORIO.Caching.Interfaces.IJobElement parentElement in child.ReadOnlyChildsList)
                                        {
                                            global::QUARORIO.Caching.Interfaces.IImage image = parentElement as global::QUARORIO.Caching.Interfaces.IImage;
                                            if (image != null)
                                            {
                                                stripId = GetStripIdForDefaultControStrip(image.ColorProcess.StandardDetailID, strip.MeasurementDevice);
                                                break;
                                            }
                                        }
                                    }

                                    // A strip the pool already knows needs no import, so its id,
                                    // path and context are kept as they are.
                                    if (ExportImportSystem.WorkflowPools.StripPool.GetStripInfo(stripId) == null)
                                    {
                                        if (ExportImportContainer[stripId] != null && ExportImportContainer[stripId].Value != null)
                                        {
                                            if (!ExportImportContainer[stripId].Imported)
                                            {
                                                try
                                                {
                                                    // The new id is created before the map is checked.
                                                    // The first pair stored for an exported id is kept,
                                                    // and later strips with the same id take that value.
                                                    Guid newStripId = Guid.NewGuid();
                                                    if (!_importedStrips.ContainsKey(stripId))
                                                    {
                                                        _importedStrips.Add(stripId, newStripId);
                                                    }
                                                    else
                                                    {
                                                        strip.StripTypeID = _importedStrips[stripId];
                                                        // continue moves on to the next child element, so
                                                        // for this strip the path replacement and ContextID
                                                        // assignment below do not run.
                                                        continue;
                                                    }

                                                    QuarorioExportImportStrip newStrip = new QuarorioExportImportStrip(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                                                    newStrip.ContextID = _importExportJob.ContextID;
                                                    newStrip.NewStripId = newStripId;
                                                    newStrip.CP523Version = CP523Version;
                                                    newStrip.JobChanged += ExportImport_ReferenceChanged;
                                                    // The handler is attached only while the strip is
                                                    // deserialized and is removed right after.
                                                    newStrip.DeserializeObject(stripId);
                                                    newStrip.JobChanged -= ExportImport_ReferenceChanged;

                                                    // The entry is flagged before saving, so if the save
                                                    // below throws, the entry still counts as imported
                                                    // and the error goes to CollectedErrors.
                                                    ExportImportContainer[stripId].Imported = true;

                                                    newStrip.ImportAsReference = true;

                                                    newStrip.DeserializeSaveInColorProof(false);

                                                    // Paths that the save changed are added first-wins
                                                    // to the shared map. The job strip import also reads
                                                    // this map, so it sees paths changed here.
                                                    foreach (KeyValuePair<string, string> replacedPath in newStrip.StripReplacedPaths)
                                                    {
                                                        if (!_stripReplacedPaths.ContainsKey(replacedPath.Key))
                                                        {
                                                            _stripReplacedPaths.Add(replacedPath.Key, replacedPath.Value);
                                                        }
                                                    }


                                                    // NewStripId was set on newStrip above, so the job
                                                    // element now refers to the newly saved strip.
                                                    strip.StripTypeID = newStrip.NewStripId;
                                                }
                                                catch (QuarorioExportImportException ieix)
                                                {
                                                    CollectedErrors.Add(ieix);
                                                }
                                            }
                                            else // Get the new Strip for the element that is already imported.
                                            {
                                                // An entry imported earlier in this run has its new
                                                // id in the map. Without a map entry the strip keeps
                                                // its exported id.
                                                if (_importedStrips.ContainsKey(stripId))
                                                {
                                                    strip.StripTypeID = _importedStrips[stripId];
                                                }
                                            }

                                            // location of custom strips may also change.
                                            foreach (KeyValuePair<string, string> replacedPath in _stripReplacedPaths)
                                            {
                                                if (strip.FilePathName.Equals(replacedPath.Key))
                                                {
                                                    strip.FilePathName = replacedPath.Value;
                                                }
                                            }

                                            // The strip element is moved into the imported job's
                                            // context, whether it was just saved or already
                                            // imported.
                                            strip.ContextID = _importExportJob.ContextID;
                                        }
                                        else
                                        {
                                            // Without exported data for the id the strip cannot be
                                            // restored. The error names the strip, and the strip
                                            // element is left unchanged.
                                            CollectedErrors.Add(new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ImportJobStripNotExistOnSystem,string.Format(QuarorioExportImportResource.QuarorioExportImportJob_Import_LinkedStripNotFound,strip.Name)));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // Retrieve the default control strip ID for a certain std detail or standard via measurement device
        private Guid GetStripIdForDefaultControStrip(Guid standardDetailId, Guid measurementDeviceId)
        {
            // Follows three links: standard detail to standard id, standard to its
            // DefaultControlStrip name, and that name plus the measurement device to a strip in
            // the pool. If any link fails (an empty standard id, no standard, an empty name or no
            // strip), the result is Guid.Empty.
            Guid stripCacheItemId = Guid.Empty;

            Guid standardId;
            ExportImportSystem.WorkflowPools.StdPool.GetStandardIDForStdDetail(standardDetailId, out standardId);
            if (standardId != Guid.Empty)
            {
                Standard standard = ExportImportSystem.WorkflowPools.StdPool.GetStandard(standardId);

                if (standard != null && !string.IsNullOrEmpty(standard.DefaultControlStrip))
                {
                    StripCacheItem item = ExportImportSystem.WorkflowPools.StripPool.GetStripByName(standard.DefaultControlStrip, measurementDeviceId);

                    if (item != null)
                    {
                        stripCacheItemId = item.ID;
                    }
                }
            }

            return stripCacheItemId;
        }

        /// <summary>
        /// Same import flow as ImportCustomStrips, but for job strips: it has no Enable or
        /// UserEnabledStrip filter and no default control strip fallback for an empty id. It shares
        /// _importedStrips and _stripReplacedPaths, so a strip id imported by either method is
        /// mapped to the same new id by both.
        /// </summary>
        private void ImportJobCustomStrip()
        {
            if (_importExportJob.HasJobStrip())
            {
                // check if there is a job strip of this.
                foreach (global::QUARORIO.Caching.Interfaces.IJobElement element in _importExportJob.ReadOnlyChildsList)
                {
                    global::QUARORIO.Caching.Interfaces.IChilds child = element as global::QUARORIO.Caching.Interfaces.IChilds;

                    if (child != null)
                    {
                        foreach (global::QUARORIO.Caching.Interfaces.IJobElement childElement in child.ReadOnlyChildsList)
                        {
                            global::QUARORIO.Caching.Interfaces.IJobStrip strip = childElement as global::QUARORIO.Caching.Interfaces.IJobStrip;

                            if (strip != null)
                            {
                                Guid stripId = strip.StripTypeID;

                                // check if this strip id already exists in the database
                                if (ExportImportSystem.WorkflowPools.StripPool.GetStripInfo(stripId) == null)
                                {
                                    // check if this strip id is also reference in the _importExportJob
                                    if (ExportImportContainer[stripId] != null && ExportImportContainer[stripId].Value != null)
                                    {
                                        // import the reference from the _importExportJob to the client
                                        if (!ExportImportContainer[stripId].Imported)
                                        {
                                            try
                                            {
                                                Guid newStripId = Guid.NewGuid();
                                                // As in ImportCustomStrips, the first new id stored
                                                // for an exported strip id wins, and a repeat skips
                                                // the path and context updates below.
                                                if (!_importedStrips.ContainsKey(stripId))
                                                {
                                                    _importedStrips.Add(stripId, newStripId);
                                                }
                                                else
                                                {
                                                    strip.StripTypeID = _importedStrips[stripId];
                                                    continue;
                                                }

                                                QuarorioExportImportStrip newStrip = new QuarorioExportImportStrip(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                                                newStrip.ContextID = _importExportJob.ContextID;
                                                newStrip.NewStripId = newStripId;
                                                newStrip.CP523Version = CP523Version;
                                                newStrip.JobChanged += ExportImport_ReferenceChanged;
                                                newStrip.DeserializeObject(stripId);
                                                newStrip.JobChanged -= ExportImport_ReferenceChanged;

                                                // Flagged before saving, so a save that throws still
                                                // leaves the entry marked as imported.
                                                ExportImportContainer[stripId].Imported = true;

                                                // save it in colorproof
                                                newStrip.ImportAsReference = true;

                                                newStrip.DeserializeSaveInColorProof(false);

                                                foreach (KeyValuePair<string, string> replacedPath in newStrip.StripReplacedPaths)
                                                {
                                                    if (!_stripReplacedPaths.ContainsKey(replacedPath.Key))
                                                    {
                                                        _stripReplacedPaths.Add(replacedPath.Key, replacedPath.Value);
                                                    }
                                                }

                                                strip.StripTypeID = newStrip.NewStripId;
                                            }
                                            catch (QuarorioExportImportException ieix)
                                            {
                                                CollectedErrors.Add(ieix);
                                            }
                                        }
                                        else // Get the new Strip for the element that is already imported.
                                        {
                                            if (_importedStrips.ContainsKey(stripId))
                                            {
                                                strip.StripTypeID = _importedStrips[stripId];
                                            }
                                        }

                                        // location of custom strips may also change.
                                        foreach (KeyValuePair<string, string> replacedPath in _stripReplacedPaths)
                                        {
                                            // Exact, case-sensitive match against paths that
                                            // either strip import changed while saving.
                                            if (strip.FilePathName.Equals(replacedPath.Key))
                                            {
                                                strip.FilePathName = replacedPath.Value;
                                            }
                                        }

                                        strip.ContextID = _importExportJob.ContextID;
                                    }
                                    else
                                    {
                                        CollectedErrors.Add(new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ImportJobStripNotExistOnSystem, string.Format(QuarorioExportImportResource.QuarorioExportImportJob_Import_LinkedStripNotFound, strip.Name)));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void ReadEmailAddressesForImport()
        {
        }

        /// <summary>
        /// Deletes the imported job file. IO, security and access exceptions are swallowed, so a
        /// file that cannot be deleted does not fail the import. Any other exception propagates.
        /// </summary>
        protected void DeleteJobFile()
        {
            try
            {
                FileName.Delete();
            }
            #region file exceptions
            catch (IOException) { }
            catch (System.Security.SecurityException) { }
            catch (UnauthorizedAccessException) { }
            #endregion
        }

        /// <summary>
        /// Adapts each image's advanced RIP settings to the local system defaults. The output
        /// folder and default font directory are always replaced. The default RGB and CMYK profiles
        /// are replaced only when their file is missing. A profile that exists under another path
        /// but has the same file hash as the local default is switched to the default's path.
        /// </summary>
        private void CheckRipAdvancedProperties()
        {
            XmlNodeList advancedRipNodes = _resourceXml.SelectNodes("Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/RipProperties/AdvancedRipProperties");
            if (advancedRipNodes != null && advancedRipNodes.Count > 0)
            {
                foreach (XmlNode advancedRipNode in advancedRipNodes)
                {
                    XmlNode outputFolderNode = advancedRipNode.SelectSingleNode("RipOutputFolder");
                    if (outputFolderNode != null)
                    {
                        outputFolderNode.InnerText = ExportImportSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder;
                    }

                    XmlNode defaultFontDirectoryNode = advancedRipNode.SelectSingleNode("DefaultFontDirectory");
                    if (defaultFontDirectoryNode != null)
                    {
                        defaultFontDirectoryNode.InnerText = ExportImportSystem.SystemDefaults.RipProperties.AdvancedRipProperties.DefaultFontDirectory;
                    }

                    XmlNode defaultRgbNode = advancedRipNode.SelectSingleNode("DefaultRGB");
                    if (defaultRgbNode != null && !File.Exists(defaultRgbNode.InnerText))
                    {
                        defaultRgbNode.InnerText = ExportImportSystem.SystemDefaults.RipProperties.AdvancedRipProperties.DefaultRGB;
                    }

                    XmlNode defaultCmykNode = advancedRipNode.SelectSingleNode("DefaultCMYK");
                    if (defaultCmykNode != null && !File.Exists(defaultCmykNode.InnerText))
                    {
                        defaultCmykNode.InnerText = ExportImportSystem.SystemDefaults.RipProperties.AdvancedRipProperties.DefaultCMYK;
                    }

                    // Read again after the replacement above, so a path just set to the default is
                    // equal to it and skips the hash comparison.
                    defaultRgbNode = advancedRipNode.SelectSingleNode("DefaultRGB");
                    if (defaultRgbNode != null && !defaultRgbNode.InnerText.Equals(ExportImportSystem.SystemDefaults.RipProperties.AdvancedRipProperties.DefaultRGB))
                    {
                        // For example, a job path C:\Other\rgb.icc with the same content as the
                        // local default is rewritten to the default's path, while a file with
                        // different content keeps its own path.
                        if (QuarorioFileHashTool.AreEqual(defaultRgbNode.InnerText, ExportImportSystem.SystemDefaults.RipProperties.AdvancedRipProperties.DefaultRGB))
                        {
                            defaultRgbNode.InnerText = ExportImportSystem.SystemDefaults.RipProperties.AdvancedRipProperties.DefaultRGB;
                        }
                    }

                    defaultCmykNode = advancedRipNode.SelectSingleNode("DefaultCMYK");

                    if (defaultCmykNode != null && !defaultCmykNode.InnerText.Equals(ExportImportSystem.SystemDefaults.RipProperties.AdvancedRipProperties.DefaultCMYK))
                    {
                        if (QuarorioFileHashTool.AreEqual(defaultCmykNode.InnerText, ExportImportSystem.SystemDefaults.RipProperties.AdvancedRipProperties.DefaultCMYK))
                        {
                            defaultCmykNode.InnerText = ExportImportSystem.SystemDefaults.RipProperties.AdvancedRipProperties.DefaultCMYK;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps each image's standard detail to one matching the job's printer type, paper type and
        /// final calibration container, with dot proof support worked out once for the job's
        /// printer. Images with an empty StandardDetailID, or for which GetNewStandardDetailID does
        /// not succeed, keep their color process unchanged.
        /// </summary>
        protected void SetStandardDetailIdByCalibrationId()
        {
            //Check if this printer supports dotproof
            bool dotProofIsSupported = PrinterUtil.DotProofIsSupportedByCaliset(ExportImportSystem.WorkflowPools.PrinterTypePool, _importExportJob.ColorProcess.PrinterTypeID, _importExportJob.ColorProcess);

            foreach (global::QUARORIO.Caching.Interfaces.IImage image in GetAllImagesFromExportJob())
            {
                if (image.ColorProcess.StandardDetailID != Guid.Empty)
                {
                    Guid standardId = Guid.Empty;
                    string standardVersion = string.Empty;

                    if (GetNewStandardDetailID(
                            image.ColorProcess.StandardDetailID,
                            _importExportJob.ColorProcess.PrinterTypeID,
                            _importExportJob.ColorProcess.PaperTypeID,
                            _loadingBalancingEngine.FinalJobLoadBalancingData.FinalCalibrationData.CaliContainerID,
                            out standardId,
                            out standardVersion,
                            dotProofIsSupported).Succeeded)
                    {
                        // For an open color standard only the ids and the version are stored.
                        // Otherwise the color process is reloaded from the standard pool with
                        // profile paths refreshed, and the output ICC profile is set again.
                        if (IsOpenColorStandard(standardId))
                        {
                            image.ColorProcess.StandardDetailID = standardId;
                            image.ColorProcess.StandardVersion = standardVersion;
                        }
                        else
                        {
                            image.ColorProcess.SetFromStandardDetailWithForceProfilePathsUpdate(ExportImportSystem.WorkflowPools.StdPool, standardId);
                            SetOutputICCProfile(image);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the XML text parses and its root element has a non-empty Contone
        /// node. A null or empty string gives false. LoadXml throws XmlException for malformed
        /// text, and that is not caught here.
        /// </summary>
        private bool ContainsContoneNode(string mx)
        {
            if (string.IsNullOrEmpty(mx))
            {
                return false;
            }
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(mx);
            if (xmlDocument.DocumentElement == null)
            {
                return false;
            }
            if (string.IsNullOrEmpty(QUARORIO.Tools.XML.XmlTool.ReadXmlNode(xmlDocument.DocumentElement, "Contone")))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Moves every image's FrameTreeRoot out of the merged document into framesXml, one string
        /// per ImageIDs child in document order, and returns the remaining document text as jobXml.
        /// For example, three ImageID elements give an array of length 3 and a jobXml without
        /// frames. The passed document is changed. framesXml stays null when there is no ImageIDs
        /// node or it has no children.
        /// </summary>
        private void SplitMergedJob(XmlDocument jobWithReferences, out string jobXml, out string[] framesXml)
        {
            framesXml = null;

            XmlElement imageIDs = (XmlElement)jobWithReferences.SelectSingleNode("/Job/ImageIDs");

            if (imageIDs != null && imageIDs.ChildNodes.Count > 0)
            {
                framesXml = new string[imageIDs.ChildNodes.Count];
                int frameindex = 0;
                foreach (XmlElement imagedef in imageIDs.ChildNodes)
                {
                    XmlElement frame = imagedef["FrameTreeRoot"];
                    // OuterXml is read before the frame is removed so that the stored string keeps
                    // the whole frame element.
                    framesXml[frameindex++] = frame.OuterXml;
                    // Removing the frame keeps it out of jobXml, so each frame appears only in
                    // framesXml.
                    imagedef.RemoveChild(frame);
                }
            }

            // Read only after every frame has been removed, so the job text and the frame strings
            // do not overlap.
            jobXml = jobWithReferences.InnerXml;
        }

        #endregion
    }
}
