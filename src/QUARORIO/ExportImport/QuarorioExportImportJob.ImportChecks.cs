/*
 * Runs the import-side checks and the job rebuild for a job being imported from an export package,
 * as one part of a partial class. DeserializationCreateObject builds the job and its frames from
 * _resourceXml, then marks the job as imported, remaps IDs through the entity conversion pool, and
 * normalises labels and strip names. Problems that do not stop the import go into CollectedErrors.
 * Deactivated papers, calibrations and spot colours are reported through OnJobChanged and queued
 * in the *ForActivation lists. Hard failures throw QuarorioExportImportException.
 * CheckStandardInfoForFrame reads _usedStandards, which CheckUsedStandardList fills, so the list
 * must be built first or packaged standards fall through to the system lookup.
 */
using QUARORIO.Shared.Tools.ExportImportTool;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using CP = QUARORIO.CP;
using CPTypes = QUARORIO.CPTypes;

namespace QUARORIO.ExportImport
{
    public partial class QuarorioExportImportJob : QuarorioBaseExportImportTask, CPTypes.Interfaces.ExportImport.IExportImportJob
    {
        #region Private Methods

        /// <summary>
        /// Returns the spot sets the import may use. With an empty caliContainerID it returns the
        /// whole prepared list. Otherwise it keeps only spot-colour details whose calibration
        /// container has a binding for printerTypeID and whose CaliContainerIDs include
        /// caliContainerID. Deactivated picks are also queued in _spotColorsForActivation.
        /// </summary>
        private List<CP.SpotColors.ISpotSetItem> FindAvailableSpotSets(ref Guid printerTypeID, ref Guid caliContainerID,
           IEnumerable<CP.SpotColors.ISpotSetItem> spotSets, CP.SpotColors.SpotColor[] spotColors)
        {
            List<CP.SpotColors.ISpotSetItem> requestedSpotSet = null;

            if (caliContainerID == Guid.Empty)
            {
                // With no calibration container there is nothing to match against, so every
                // offered spot set is passed on.
                requestedSpotSet = ExportImportSystem.SpotSetTool.PrepareSpotSetItemList(spotSets);
            }
            else
            {
                // The lookup is first restricted to non-development printer types. The fallback
                // below widens it only when that finds nothing.
                Guid[] allPrinterTypeIDs = ExportImportSystem.WorkflowPools.SpotColorPool.GetAllNonDevelopmentPrinterTypeIDs();
                // Keyed by the chosen detail, with the spot colour's name as the value.
                // TransformToSpotSetItems later uses that name as the item name.
                Dictionary<CP.SpotColors.SpotColorDetail, string> selectedSpotSets = new Dictionary<CP.SpotColors.SpotColorDetail, string>();

                foreach (CP.SpotColors.SpotColor spotColor in spotColors)
                {
                    // Names match ignoring case, so a spot set named "Red" selects a spot colour
                    // named "RED".
                    if (spotSets.Any(x => x.Name.Equals(spotColor.Name, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // When this call returns null, the code falls back to the detail lookup
                        // with no printer filter.
                        CP.SpotColors.SpotColorDetail[] spotColorDetails = spotColor.GetDetails(allPrinterTypeIDs);

                        // Sometimes the database contains entries with development printer IDs - just in case, if nothing was found
                        // let's ignore development entries.
                        if (spotColorDetails == null)
                        {
                            spotColorDetails = spotColor.GetDetails();
                        }

                        // Both lookups can return null, and then this spot colour contributes
                        // nothing.
                        if (spotColorDetails != null)
                        {
                            foreach (CP.SpotColors.SpotColorDetail spotSetdetail in spotColorDetails)
                            {
                                // When a detail has no default container, its first listed
                                // container is used instead. An empty CaliContainerIDs makes
                                // FirstOrDefault pass Guid.Empty to Get.
                                var foundCaliContainer = spotSetdetail.DefaultCaliContainerID == Guid.Empty
                                    ? ExportImportSystem.WorkflowPools.CaliContainers.Get(spotSetdetail.CaliContainerIDs.FirstOrDefault())
                                    : ExportImportSystem.WorkflowPools.CaliContainers.Get(spotSetdetail.DefaultCaliContainerID);

                                // Details whose container cannot be resolved are skipped, not
                                // reported.
                                if (foundCaliContainer == null)
                                {
                                    continue;
                                }

                                // Only bindings for the requested printer type count. The breaks
                                // below leave this binding loop, so each detail is added at most
                                // once and the next detail is then examined.
                                for (int i = 0; i < foundCaliContainer.Bindings.Length; i++)
                                {
                                    if (foundCaliContainer.Bindings[i].PrinterType == printerTypeID)
                                    {
                                        bool bindingExists = false;
                                        // The detail qualifies only if the requested container is
                                        // among its own container IDs, not just the container that
                                        // supplied the binding.
                                        foreach (Guid id in spotSetdetail.CaliContainerIDs)
                                        {
                                            if (id == caliContainerID)
                                            {
                                                bindingExists = true;
                                                break;
                                            }
                                        }

                                        if (bindingExists)
                                        {
                                            // A detail already selected through another spot
                                            // colour is neither re-added nor re-announced.
                                            if (selectedSpotSets.ContainsKey(spotSetdetail))
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                if (spotSetdetail.ActivationStatus == CPTypes.ActivationStatus.Deactivated)
                                                {
                                                    // The user is told about each deactivated spot
                                                    // colour as soon as it is picked. Queuing for
                                                    // activation happens after the loop.
                                                    OnJobChanged(
                                                        string.Format(QuarorioExportImportResource.Import_MessageInProgressDlgAboutItemsToActivateSpotColor, spotSetdetail.ParentName),
                                                        CPTypes.Enums.QuarorioExportImportMessageType.Regular);
                                                }

                                                selectedSpotSets.Add(spotSetdetail, spotColor.Name);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Every deactivated detail that was selected is handed to
                // _spotColorsForActivation. Active ones are only returned.
                if (selectedSpotSets.Count(x => x.Key.ActivationStatus == CPTypes.ActivationStatus.Deactivated) > 0)
                {
                    foreach (KeyValuePair<CP.SpotColors.SpotColorDetail, string> spotSet in selectedSpotSets)
                    {
                        if (spotSet.Key.ActivationStatus == CPTypes.ActivationStatus.Deactivated)
                        {
                            _spotColorsForActivation.Add(spotSet.Key);
                        }
                    }
                }

                requestedSpotSet = TransformToSpotSetItems(selectedSpotSets);
            }

            return requestedSpotSet;
        }

        /// <summary>
        /// Converts the selected details into SpotSetItem objects, skipping any whose InputPath and
        /// name already appear in the list. A null dictionary yields an empty list.
        /// </summary>
        private List<CP.SpotColors.ISpotSetItem> TransformToSpotSetItems(Dictionary<CP.SpotColors.SpotColorDetail, string> spotSets)
        {
            List<CP.SpotColors.ISpotSetItem> listItem = new List<CP.SpotColors.ISpotSetItem>();

            if (spotSets != null)
            {
                foreach (KeyValuePair<CP.SpotColors.SpotColorDetail, string> set in spotSets)
                {
                    // calibrationName stays empty and valid stays true for every item built here.
                    string calibrationName = "";
                    bool spotSetIsCalibrated = true;
                    bool valid = true;

                    // Without a SpotDb3Connector each set is treated as calibrated, since
                    // spotSetIsCalibrated keeps its initial true.
                    if (ExportImportSystem.WorkflowPools.SpotDb3Connector != null)
                    {
                        ExportImportSystem.WorkflowPools.SpotDb3Connector.IsSpotSetCalibrated(set.Key.InputPath, set.Key.SelectedSpotColor, out spotSetIsCalibrated);
                    }

                    // The index is the list count when the item is built. Items actually added
                    // therefore get 0, 1, 2 … even when duplicates are skipped in between.
                    QUARORIO.Controls.SpotSetItem item = new QUARORIO.Controls.SpotSetItem(listItem.Count, valid, set.Value,
                                           set.Key.InputPath,
                                           set.Key.SelectedSpotColor,
                                           spotSetIsCalibrated, calibrationName, set.Key.SpotSetType, set.Key.ID);

                    // Example: two details with the same InputPath, both named "Gold", produce
                    // only one item, and the first one wins.
                    if (!ListContainsSpotSet(listItem, set.Value, set.Key))
                    {
                        listItem.Add(item);
                    }
                }
            }

            return listItem;
        }

        /// <summary>
        /// Matches on spot DB source path plus name, using ordinary string equality, so the
        /// comparison is case-sensitive.
        /// </summary>
        private bool ListContainsSpotSet(List<CP.SpotColors.ISpotSetItem> list, string setName, CP.SpotColors.SpotColorDetail detail)
        {
            foreach (CP.SpotColors.ISpotSetItem item in list)
            {
                if (item.SpotDBSource == detail.InputPath && item.Name == setName)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Checks that the job's paper type and paper size exist on this system. A missing item
        /// adds an error to CollectedErrors instead of throwing, so both checks always run.
        /// </summary>
        private void CheckPaperAndPaperSize()
        {
            //Paper
            Guid usedPaperID = _importExportJob.ColorProcess.PaperTypeID;
            // A null result means the paper type is unknown here.
            CPTypes.PaperSettings.PaperTypeClass exportJobUsedPaper = ExportImportSystem.WorkflowPools.PaperPool.GetPaperType(usedPaperID);

            if (exportJobUsedPaper == null)
            {
                // The exported paper name is read only to make the error readable. If the XML
                // lacks it, the package itself is reported as invalid.
                XmlNode paperName = _resourceXml.DocumentElement.SelectSingleNode("PaperName");
                if (paperName != null)
                {
                    CollectedErrors.Add(new CPTypes.ExportImport.QuarorioExportImportException(CPTypes.ExportImport.QuarorioExportImportConstantsEnums.QuarorioExportImportError.ImportJobPaperNotExistOnSystem, string.Format(QuarorioExportImportResource.QuarorioExportImportJob_Import_LinkedPaperNotFound, paperName.InnerText)));
                }
                else
                {
                    CollectedErrors.Add(new CPTypes.ExportImport.QuarorioExportImportException(CPTypes.ExportImport.QuarorioExportImportConstantsEnums.QuarorioExportImportError.FileNotValid, QuarorioExportImportResource.QuarorioExportImportJob_Export_ImportXmlJobNotValid));
                }
            } // Paper Set inactive
            else if (exportJobUsedPaper.ActivationStatus == CPTypes.ActivationStatus.Deactivated)
            {
                // A deactivated paper is not an error. It is announced and queued in
                // _papersForActivation.
                OnJobChanged(string.Format(QuarorioExportImportResource.Import_MessageInProgressDlgAboutItemsToActivatePaperType, exportJobUsedPaper.Name), CPTypes.Enums.QuarorioExportImportMessageType.Regular);
                _papersForActivation.Add(exportJobUsedPaper);
            }

            //Paper Size
            Guid paperSizeID = _importExportJob.PaperSizeID;
            bool paperSizeFound = false;
            // Sizes are fetched with Guid.Empty as the paper-type filter, and the job's size ID is
            // then searched for linearly.
            CPTypes.PaperSettings.PaperSizeSettings[] exportJobUsedPaperSizes = ExportImportSystem.WorkflowPools.PaperPool.GetPaperSizesArrayFilteredByPaperType(Guid.Empty);
            foreach (CPTypes.PaperSettings.PaperSizeSettings exportJobUsedPaperSize in exportJobUsedPaperSizes)
            {
                if (exportJobUsedPaperSize.ID == paperSizeID)
                {
                    paperSizeFound = true;
                    break;
                }
            }

            if (!paperSizeFound)
            {

                // As with the paper, the name in the XML only feeds the message. Its absence is
                // reported as an invalid file.
                XmlNode paperSizeName = _resourceXml.DocumentElement.SelectSingleNode("PaperSizeName");
                if (paperSizeName != null)
                {
                    CollectedErrors.Add(new CPTypes.ExportImport.QuarorioExportImportException(CPTypes.ExportImport.QuarorioExportImportConstantsEnums.QuarorioExportImportError.ImportJobPaperSizeNotExistOnSystem, string.Format(QuarorioExportImportResource.QuarorioExportImportJob_Import_LinkedPaperSizeNotFound, paperSizeName.InnerText)));
                }
                else
                {
                    CollectedErrors.Add(new CPTypes.ExportImport.QuarorioExportImportException(CPTypes.ExportImport.QuarorioExportImportConstantsEnums.QuarorioExportImportError.FileNotValid, QuarorioExportImportResource.QuarorioExportImportJob_Export_ImportXmlJobNotValid));
                }
            }
        }

        /// <summary>
        /// Fills _usedStandards with the standard-detail-ID to standard-ID pairs listed in the
        /// package.
        /// </summary>
        protected void CheckUsedStandardList()
        {
            // A relative path from the document node, so the root element has to be Job.
            XmlNodeList _standardDetailsIds = _resourceXml.SelectNodes("Job/UsedStandards/StandardDetailID");
            if (_standardDetailsIds != null && _standardDetailsIds.Count > 0)
            {
                for (int i = 0; i < _standardDetailsIds.Count; i++)
                {
                    // The element text must be a GUID, or the Guid constructor throws
                    // FormatException and the import stops here.
                    Guid standardDetailID = new Guid(_standardDetailsIds[i].InnerText);
                    // The standard ID comes from the first attribute of the element, whatever that
                    // attribute is named.
                    Guid standardID = new Guid(_standardDetailsIds[i].Attributes[0].InnerText);

                    // If the same detail ID is listed twice, the first pairing is kept.
                    if (!_usedStandards.ContainsKey(standardDetailID))
                    {
                        _usedStandards.Add(standardDetailID, standardID);
                    }
                }
            }
        }

        /// <summary>
        /// If the job's calibration container exists and is deactivated, it is announced and queued
        /// in _calibrationsForActivation. An empty ID or an unknown container is passed over
        /// without an error.
        /// </summary>
        private void CheckQuarorioCalibrationSetsActivationStatus()
        {
            if (_importExportJob.ColorProcess.CaliContainerID != Guid.Empty)
            {
                CP.CaliContainers.CaliContainer usedCalibration = ExportImportSystem.WorkflowPools.CaliContainers.Get(_importExportJob.ColorProcess.CaliContainerID);
                if (usedCalibration != null)
                {
                    if (usedCalibration.ActivationStatus == CPTypes.ActivationStatus.Deactivated)
                    {
                        // The message shows the container as its name and version joined by a
                        // space.
                        OnJobChanged(string.Format(QuarorioExportImportResource.Import_MessageInProgressDlgAboutItemsToActivateCalibration, usedCalibration.Name + " " + usedCalibration.Version), CPTypes.Enums.QuarorioExportImportMessageType.Regular);
                        _calibrationsForActivation.Add(usedCalibration);
                    }
                }

            }
        }

        /// <summary>
        /// Only the top-level children are visited here. CheckStandardInfoForFrame recurses into
        /// the rest.
        /// </summary>
        protected void CheckColorProcessInformations()
        {
            foreach (Caching.Interfaces.IJobElement jobElement in _importExportJob.ReadOnlyChildsList)
            {
                CheckStandardInfoForFrame(jobElement);
            }
        }

        /// <summary>
        /// Walks the element tree depth-first and settles each image's standard. A standard shipped
        /// in the package is deserialized. Otherwise the detail is resolved on this system, first
        /// as a context standard, then as a regular one, and the colour process is rebuilt from it.
        /// A detail not found either way is recorded as an error.
        /// </summary>
        private void CheckStandardInfoForFrame(Caching.Interfaces.IJobElement jobElement)
        {
            if (jobElement is Caching.Interfaces.IImage)
            {
                Caching.Interfaces.IImage image = (Caching.Interfaces.IImage)jobElement;
                // Images with no standard detail are not touched, but their children are still
                // visited below.
                if (image.ColorProcess.StandardDetailID != Guid.Empty)
                {
                    // A channel order marked as coming from an OpenColor proof standard is
                    // switched to Custom. That source no longer applies to the imported image.
                    if (IsOpenColorStandard(image.ColorProcess.StandardDetailID) && image.LastChannelOrderCreationMethod == CPTypes.Image.ChannelOrder.Method.FromOpenColorProofStandard)
                    {
                        image.LastChannelOrderCreationMethod = CPTypes.Image.ChannelOrder.Method.Custom;
                    }

                    // Being listed in the package's used standards means the standard travels with
                    // the package.
                    if (_usedStandards.ContainsKey(image.ColorProcess.StandardDetailID))
                    {
                        Guid standardID = _usedStandards[image.ColorProcess.StandardDetailID];
                        if (this.ExportImportContainer[standardID] != null && this.ExportImportContainer[standardID].Value != null)
                        {
                            // Each packaged standard is deserialized only once. Its Imported flag
                            // stops later images that share it from creating it again.
                            if (!this.ExportImportContainer[standardID].Imported)
                            {
                                QuarorioExportImportStandard stdObject = new QuarorioExportImportStandard(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                                stdObject.CP523Version = CP523Version;
                                stdObject.ContextUsedObject = true;
                                // The handler is attached only while DeserializeObject runs. The
                                // standard's progress messages are forwarded during that time and
                                // not afterwards.
                                stdObject.JobChanged += ExportImport_ReferenceChanged;
                                stdObject.DeserializeObject(standardID);
                                stdObject.JobChanged -= ExportImport_ReferenceChanged;

                                // Kept in _exportImportStandards so the deserialized standards
                                // remain reachable from this job import.
                                this._exportImportStandards.Add(stdObject);
                            }
                        }
                    }
                    else
                    {

                        Guid contextStdID = Guid.Empty;
                        CP.Standard.StandardDetail standardDetail = null;
                        // The context lookup is tried only for jobs that carry a ContextID.
                        if (_importExportJob.ContextID != Guid.Empty)
                        {
                            ExportImportSystem.WorkflowPools.StdPool.GetContextStandardIDForStdDetail(
                                image.ColorProcess.StandardDetailID, out contextStdID);
                            if (contextStdID != Guid.Empty)
                            {
                                var std = ExportImportSystem.WorkflowPools.StdPool.GetContextStandard(contextStdID);
                                if (std != null)
                                {
                                    standardDetail = std.GetDetail(image.ColorProcess.StandardDetailID);
                                }
                            }
                        }

                        // The regular standard pool is consulted only when no context standard ID
                        // was found. A context ID whose standard or detail is missing therefore
                        // ends with standardDetail still null.
                        if (contextStdID == Guid.Empty)
                        {
                            ExportImportSystem.WorkflowPools.StdPool.GetStandardIDForStdDetail(image.ColorProcess.StandardDetailID, out contextStdID);
                            if (contextStdID != Guid.Empty)
                            {
                                var std = ExportImportSystem.WorkflowPools.StdPool.GetStandard(contextStdID);
                                if (std != null)
                                {
                                    standardDetail = std.GetDetail(image.ColorProcess.StandardDetailID);
                                }
                            }
                        }
                        // The error names the standard by the name and version stored on the
                        // image.
                        if (standardDetail == null)
                        {
                            CollectedErrors.Add(new CPTypes.ExportImport.QuarorioExportImportException(CPTypes.ExportImport.QuarorioExportImportConstantsEnums.QuarorioExportImportError.ImportJobStandardNotExistOnSystem,
                            string.Format(QuarorioExportImportResource.QuarorioExportImportJob_Import_LinkedStandardNotFound, image.ColorProcess.StandardName + " " + image.ColorProcess.StandardVersion)));
                        }
                        else if (!IsOpenColorStandard(standardDetail.ID))
                        {
                            // For a normal standard, the colour process is re-derived from the
                            // local standard detail, with profile paths updated, and then the
                            // output ICC profile is set.
                            image.ColorProcess.SetFromStandardDetailWithForceProfilePathsUpdate(
                                ExportImportSystem.WorkflowPools.StdPool,
                                standardDetail.ID);
                            SetOutputICCProfile(image);
                        }
                        else //OpenColor Standard
                        {
                            // OpenColor standards take a separate path: licence check, cleared
                            // input profiles, then either a warning or the start of profile
                            // creation.
                            CheckLicenceForOpenColor();

                            //Generate new mxn for local GalvafenVersion if std have type open color
                            CPTypes.ColorProcessing.IMXN mxn = image.ColorProcess.UsedProfile as CPTypes.ColorProcessing.IMXN;
                            // Use only OutputProfile from mxn, after clearing input profile (input profile can be
                            // custom profile(path could have pointed on CP/CPP and this file can be missing on server))
                            mxn.ContoneProfile = string.Empty;
                            mxn.DotProofProfile = string.Empty;

                            bool isObsoleteOpenColorStandard = false;

                            // An empty MXN string is never treated as obsolete.
                            if (!string.IsNullOrEmpty(standardDetail.MXN) &&
                                CP.Standard.StandardTools.IsObsoleteOpenColorStandard(standardDetail.MXN))
                            {
                                isObsoleteOpenColorStandard = true;
                            }

                            if (isObsoleteOpenColorStandard)
                            {
                                // For an obsolete OpenColor standard the user only gets a message,
                                // and no profile creation is started.
                                OnJobChanged(QuarorioExportImportResource.QuarorioExportImportJob_Import_UnsupportedOpenColorStandardVersion, CPTypes.Enums.QuarorioExportImportMessageType.Regular);
                            }
                            else
                            {
                                OnJobChanged(QuarorioExportImportResource.QuarorioExportImportJob_Import_OpenColorCreateMXN, CPTypes.Enums.QuarorioExportImportMessageType.Regular);
                                // Profile creation is started for this image with its current
                                // channel-order method, which may have been changed to Custom
                                // above.
                                ExportImportSystem.OpenColorService.StartProfileCreatorsForImage(_importExportJob, image, image.LastChannelOrderCreationMethod, true, null);
                            }
                        }
                    }
                }
            }
            // The recursion runs for any element with children, so containers nested at any depth
            // are covered.
            if (jobElement is Caching.Interfaces.IChilds)
            {
                foreach (Caching.Interfaces.IJobElement childElement in ((Caching.Interfaces.IChilds)jobElement).ReadOnlyChildsList)
                {
                    CheckStandardInfoForFrame(childElement);
                }
            }
        }

        /// <summary>
        /// Rebuilds the job object from the package XML. Existence and capability checks run first,
        /// then the job is created, frames are created and added one by one, and import attributes
        /// are set. After that IDs are remapped through the conversion pool and labels, strip names
        /// and layout values are normalised. Any failed creation step throws and ends the import.
        /// </summary>
        protected override void DeserializationCreateObject()
        {
            CheckTargetPrinterExistance();
            CheckChannels();

            SetDisableModificationsAfterImport();

            // Cleared before creation, so _importExportJob stays null if anything below throws
            // before the finished job is assigned.
            _importExportJob = null;

            string _mergedJobString = null;
            string[] _frameStrings = null;

            CheckRipAdvancedProperties();

            // Splits the resource XML into the job part and one XML string per frame. The frame
            // strings drive the loop below.
            SplitMergedJob(_resourceXml, out _mergedJobString, out _frameStrings);

            Caching.Interfaces.IJob _job = null;
            // create job (with no frames)
            CPTypes.QuarorioResult.IQuarorioResult result = ExportImportSystem.JobAccessor.CreateJob(_resourceXml.InnerXml, out _job);
            // The dongle serial check runs on the created job before its result is examined.
            CheckJobDongleSerialNumber(_job);

            // Either a failed result or a null job aborts the whole import.
            if ((!result.Succeeded) || (_job == null))
            {
                throw new CPTypes.ExportImport.QuarorioExportImportException(CPTypes.ExportImport.QuarorioExportImportConstantsEnums.QuarorioExportImportError.ImportNotFinishedSuccessfully, QuarorioExportImportResource.QuarorioExportImportJob_Import_NotFinishedSuccessfully);
            }

            // create subordinated frames from xml string
            for (int i = 0; i < _frameStrings.Length; i++)
            {
                string _frameString = _frameStrings[i];
                Caching.Interfaces.IFrame _frame = null;
                // Frames are created and attached in the order of the split strings. The first
                // failure throws, and the frames added so far stay only on the local job.
                result = ExportImportSystem.JobAccessor.CreateFrame( _frameString, out _frame);

                if (!result.Succeeded)
                {
                    throw new CPTypes.ExportImport.QuarorioExportImportException(CPTypes.ExportImport.QuarorioExportImportConstantsEnums.QuarorioExportImportError.ImportNotFinishedSuccessfully, QuarorioExportImportResource.QuarorioExportImportJob_Import_NotFinishedSuccessfully);
                }

                result = ExportImportSystem.JobAccessor.AddFrameToJob(_job, _frame);

                if (!result.Succeeded)
                {
                    throw new CPTypes.ExportImport.QuarorioExportImportException(CPTypes.ExportImport.QuarorioExportImportConstantsEnums.QuarorioExportImportError.ImportNotFinishedSuccessfully, QuarorioExportImportResource.QuarorioExportImportJob_Import_NotFinishedSuccessfully);
                }
            }

            // Embedded jobs receive a newly generated ContextID, so two imports of the same
            // package end up with different context IDs.
            if (_job.IsEmbedded)
            {
                _job.ContextID = Guid.NewGuid();
            }

            // The job becomes visible to the rest of the class only after all frames are attached.
            // The checks that follow work on this assigned job.
            _importExportJob = _job;

            CheckRippedImages();

            CheckIsImpositionProoferJob();

            // set attributes for import
            _importExportJob.IsImported = true;
            _importExportJob.IsExported = false;
            _importExportJob.ImportPath = OutputFolder;
            _importExportJob.ReadOnlyImport = _disableModificationAfterJobImport;
            _importExportJob.State = CPTypes.PrintStatus.Deleted;
            _importExportJob.WaitForUserActionState = BasicTypes.States.WaitForUserActionUseCase.None;

            if (_importExportJob != null && _importExportJob.ReadOnlyChildsList != null)
            {
                //Get list of IDs which were not found in CP and was converted to other IDs.
                List<CPTypes.Interfaces.ConversionRules.IConversion> calibrationBindings = ExportImportSystem.EntityConversionPool.GetConversionsForSourceId(_importExportJob.ColorProcess.CaliContainerBindingID);
                if (calibrationBindings.Count > 0)
                {
                    _importExportJob.ColorProcess.CaliContainerBindingID = calibrationBindings[0].TargetId;
                }

                List<CPTypes.Interfaces.ConversionRules.IConversion> calibrationSets = ExportImportSystem.EntityConversionPool.GetConversionsForSourceId(_importExportJob.ColorProcess.CaliContainerID);
                if (calibrationSets.Count > 0)
                {
                    _importExportJob.ColorProcess.CaliContainerID = calibrationSets[0].TargetId;
                }

                // Standard-detail conversions are applied only to images that are direct children
                // of top-level frames.
                foreach (Caching.Interfaces.IJobElement jobElement in _job.ReadOnlyChildsList)
                {
                    if (jobElement is Caching.Interfaces.IFrame)
                    {
                        foreach (Caching.Interfaces.IJobElement child in ((Caching.Interfaces.IFrame)jobElement).ReadOnlyChildsList)
                        {
                            Caching.Interfaces.IImage image = child as Caching.Interfaces.IImage;
                            if (image != null)
                            {
                                List<CPTypes.Interfaces.ConversionRules.IConversion> imageConversions = ExportImportSystem.EntityConversionPool.GetConversionsForSourceId(image.ColorProcess.StandardDetailID);
                                if (imageConversions.Count > 0)
                                {
                                    image.ColorProcess.StandardDetailID = imageConversions[0].TargetId;
                                }
                            }

                        }
                    }
                }
            }

            // CheckLabelFormats throws on enabled owner-licence label elements, so that can still
            // abort the import at this point.
            CheckLabelFormats();
            CheckImportCapabilties();
            UpdateStripNames();
            RoundJobsLayoutValues();
        }

        /// <summary>
        /// Gives every image in the job a new empty RippedImage, replacing whatever was attached
        /// before.
        /// </summary>
        private void CheckRippedImages()
        {
            var images = GetAllImagesFromExportJob();
            foreach (var image in images)
            {
                // On import, FileIDCollection is changed - Ripped Images get lost - this is prevented by creating a not null object
                image.RippedImg = new CPTypes.RippedImage.RippedImage();
            }
        }

        /// <summary>
        /// Renames job strips and strips to the name that the strip pool holds for their strip
        /// type. Strips whose type is unknown here keep their imported name.
        /// </summary>
        private void UpdateStripNames()
        {
            foreach (Caching.Interfaces.IJobElement jobElement in _importExportJob.ReadOnlyChildsList)
            {
                if (jobElement is Caching.Interfaces.IFrame)
                {
                    var frame = jobElement as Caching.Interfaces.IFrame;
                    // Only direct children of top-level frames are examined. An element that is
                    // both an IJobStrip and an IStrip is checked under both casts.
                    foreach (Caching.Interfaces.IJobElement imposable in frame.ReadOnlyChildsList)
                    {
                        var jobStrip = imposable as Caching.Interfaces.IJobStrip;
                        if (jobStrip != null)
                        {
                            CPTypes.Types.StripCacheItem stripCacheItem = ExportImportSystem.WorkflowPools.StripPool.GetStripInfo(jobStrip.StripTypeID);
                            if (stripCacheItem != null && jobStrip.Name != stripCacheItem.Name)
                            {
                                jobStrip.Name = stripCacheItem.Name;
                            }
                        }

                        var strip = imposable as Caching.Interfaces.IStrip;
                        if (strip != null)
                        {
                            CPTypes.Types.StripCacheItem stripCacheItem = ExportImportSystem.WorkflowPools.StripPool.GetStripInfo(strip.StripTypeID);
                            if (stripCacheItem != null && strip.Name != stripCacheItem.Name)
                            {
                                strip.Name = stripCacheItem.Name;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks that the job's dongle serial number is one this system knows. When the system
        /// lists no dongle serial numbers at all, the check is skipped.
        /// </summary>
        private void CheckJobDongleSerialNumber(Caching.Interfaces.IJob job)
        {
            var list = ExportImportSystem.SystemDB.Entities.DongleSerialNumbers.GetAllDongleSerialNumbers();
            if (list == null || list.Count == 0)
            {
                return;
            }

            // A zero serial number is treated as missing and aborts the import.
            if (job.DongleSerialNumber == 0)
            {
                throw new CPTypes.ExportImport.QuarorioExportImportException(CPTypes.ExportImport.QuarorioExportImportConstantsEnums.QuarorioExportImportError.ImportNotFinishedSuccessfully, QuarorioExportImportResource.QuarorioExportImportJob_Import_EmptyDongleSerialNumber);
            }

            if (!list.Exists(x => x.SerialNumber == job.DongleSerialNumber))
            {
                // The rejection message shows this product's own serial number, not the one in the
                // job.
                var message = string.Format(
                        QuarorioExportImportResource.QuarorioExportImportJob_Import_DongleSerialNumberNotSupported,
                        ExportImportSystem.ProductInfo.UintSerNumber);
                throw new CPTypes.ExportImport.QuarorioExportImportException(
                    CPTypes.ExportImport.QuarorioExportImportConstantsEnums.QuarorioExportImportError.ImportNotFinishedSuccessfully, message);
            }
        }

        /// <summary>
        /// Handles label elements whose content is the keyboard licence owner. An enabled one
        /// aborts the import, and a disabled one is hidden.
        /// </summary>
        private void CheckLabelFormats()
        {
            foreach (var label in GetAllLabelsFromExportJob())
            {
                foreach (var labelElement in label.LabelElement)
                {
                    if (labelElement.ContentType == BasicTypes.Types.LabelContentType.KeyboardLicenceOwner)
                    {
                        if (labelElement.Enabled)
                        {
                            var message = string.Format(
                                QuarorioExportImportResource.ExportImportJobMessage_ImportProgressDialog_UnSupportedLabelFormat,
                                QuarorioExportImportResource.ExportImportEntityName_Job);
                            throw new CPTypes.ExportImport.QuarorioExportImportException(
                                CPTypes.ExportImport.QuarorioExportImportConstantsEnums.QuarorioExportImportError.ImportNotFinishedSuccessfully,
                                message);
                        }

                        // Disabled owner-licence elements are imported but made invisible.
                        labelElement.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Collects every label in the job by walking each top-level child with the recursive
        /// overload.
        /// </summary>
        private List<Caching.Interfaces.ILabel> GetAllLabelsFromExportJob()
        {
            var list = new List<Caching.Interfaces.ILabel>();

            foreach (Caching.Interfaces.IJobElement element in _importExportJob.ReadOnlyChildsList)
            {
                list.AddRange(GetAllLabelsFromExportJob(element));
            }

            return list;
        }

        /// <summary>
        /// Depth-first collection: the element itself comes first if it is a label, then the labels
        /// of its children. A label that has children yields itself plus any nested labels.
        /// </summary>
        private IEnumerable<Caching.Interfaces.ILabel> GetAllLabelsFromExportJob(Caching.Interfaces.IJobElement jobElement)
        {
            var list = new List<Caching.Interfaces.ILabel>();

            if (jobElement is Caching.Interfaces.ILabel)
            {
                list.Add((Caching.Interfaces.ILabel)jobElement);
            }

            var childs = jobElement as Caching.Interfaces.IChilds;
            if (childs != null)
            {
                foreach (Caching.Interfaces.IJobElement element in childs.ReadOnlyChildsList)
                {
                    list.AddRange(GetAllLabelsFromExportJob(element));
                }
            }

            return list;
        }

        /// <summary>
        /// Re-lays out the imported job when its strips differ from the originals or when layout
        /// validation returns a message. If the first layout pass fails, nothing further happens.
        /// </summary>
        private void CheckStripsRelatedJobAddOnsLayout()
        {
            // Job has to layout correctly
            if (!ExportImportSystem.JobManager.VisitImportedJobLayout(_importExportJob).Succeeded)
            {
                return;
            }

            // ValidateJobLayout returns text. A null or empty string means validation had nothing
            // to report, and that is what this flag holds.
            bool jobIsInvalid = string.IsNullOrEmpty(ExportImportSystem.JobAccessor.ValidateJobLayout(_importExportJob,
                ExportImportSystem.WorkflowPools.PrinterPool,
                ExportImportSystem.WorkflowPools.Units,
                ExportImportSystem.SystemDefaults.MaxImagesInJob));

            // Strips are unchanged and validation reported nothing - no layout needed
            if (!StripsAreDifferent() && jobIsInvalid)
            {
                // do not layout at all
                return;
            }

            // both Job Strips and Image Strips are saved/restored in the exp _imp dir
            // => Just autoplacement
            ExportImportSystem.JobManager.AutoPlacement(_importExportJob, BasicTypes.Types.CuttingOptimization.None,
                BasicTypes.Types.AutoPlacementMode.AllPagesAndScaling, null);
        }

        /// <summary>
        /// Compares the imported job's strips with _originalImageStripsIds and
        /// _originalJobStripsIds and reports any difference in count, IDs or strip types.
        /// </summary>
        private bool StripsAreDifferent()
        {
            // Maps strip ID to strip type for enabled, user-enabled strips. A repeated strip ID
            // would make Add throw.
            var stripIds = new Dictionary<Guid, Guid>();
            var jobStripIds = new List<Guid>();

            // imported job must have
            if (_importExportJob.HasJobStrip())
            {
                // Only direct children of top-level elements are searched for strips.
                foreach (Caching.Interfaces.IJobElement parent in _importExportJob.ReadOnlyChildsList)
                {
                    var children = parent as Caching.Interfaces.IChilds;
                    if (children != null)
                    {
                        foreach (Caching.Interfaces.IJobElement jobElement in children.ReadOnlyChildsList)
                        {
                            var jobStrip = jobElement as Caching.Interfaces.IJobStrip;
                            if (jobStrip != null)
                            {
                                jobStripIds.Add(jobStrip.StripTypeID);
                            }
                        }
                    }
                }
            }

            //imported job must have
            if (_importExportJob.HasStrip())
            {
                foreach (Caching.Interfaces.IJobElement parent in _importExportJob.ReadOnlyChildsList)
                {
                    var children = parent as Caching.Interfaces.IChilds;
                    if (children != null)
                    {
                        foreach (Caching.Interfaces.IJobElement jobElement in children.ReadOnlyChildsList)
                        {
                            var strip = jobElement as Caching.Interfaces.IStrip;
                            if (strip != null && strip.Enable && strip.UserEnabledStrip)
                            {
                                stripIds.Add(strip.ID, strip.StripTypeID);
                            }
                        }
                    }
                }
            }

            // different strip count?? -> repositon and layout
            bool baseStripsExist = stripIds.Count == _originalImageStripsIds.Count;
            if (!baseStripsExist)
            {
                // Example: two original image strips against one enabled imported strip returns
                // true before any ID is compared.
                return true;
            }

            // strips don't match -> strips are different
            foreach (var stripIdPair in stripIds)
            {
                if (!_originalImageStripsIds.ContainsKey(stripIdPair.Key))
                {
                    return true;
                }

                // The same strip ID with another strip type, for example A→T1 originally and A→T2
                // now, also counts as different.
                if (_originalImageStripsIds[stripIdPair.Key] != stripIdPair.Value)
                {
                    return true;
                }
            }

            // not all strips match, repositioning + layout needed
            foreach (var stripIdPair in _originalImageStripsIds)
            {
                if (!stripIds.ContainsKey(stripIdPair.Key))
                {
                    return true;
                }

                if (stripIds[stripIdPair.Key] != stripIdPair.Value)
                {
                    return true;
                }
            }

            // different jobstrips exist?? -> reposition and layout
            bool jobStripsExist = jobStripIds.Count == _originalJobStripsIds.Count;
            if (!jobStripsExist)
            {
                return true;
            }

            // Job strips are compared by count and membership only, so [X, X, Y] and [X, Y, Y]
            // count as the same.
            foreach (var jobStripId in jobStripIds)
            {
                if (!_originalJobStripsIds.Contains(jobStripId))
                {
                    return true;
                }
            }

            foreach (var jobStripId in _originalJobStripsIds)
            {
                if (!jobStripIds.Contains(jobStripId))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Passes two XPath expressions to CheckChannelNode: the spot colour database path and the
        /// gamut of channel colour definitions, leaving out two spot colour database types.
        /// </summary>
        private void CheckChannels()
        {
            // In XPath, != on a node-set is true only when a SpotColorDbType child exists with
            // another value. Colour definitions without a SpotColorDbType element are therefore
            // not selected either.
            CheckChannelNode("/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/Channels/Channel/ColorDefinition[SpotColorDbType!='EskoSmartColour' and SpotColorDbType!='SunColor']/SpotColorDbPath");
            CheckChannelNode("/Job/ImageIDs/ImageID/FrameTreeRoot/ImageDef/Channels/Channel/ColorDefinition[SpotColorDbType!='EskoSmartColour' and SpotColorDbType!='SunColor']/SpotColorGamut");
        }

        #endregion
    }
}
