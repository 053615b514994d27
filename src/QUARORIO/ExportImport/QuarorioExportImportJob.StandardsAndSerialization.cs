/*
 * Imports standards and spot colors carried by an export package into the workflow pools under
 * fresh IDs, and re-points the job's images and job strips to the new standard details. It also
 * activates or deactivates the entities collected for activation, and runs the export-side
 * serialization steps: preparing the entity, marking archived resources, building the job XML with
 * embedded frame XML, and serializing references. ImportProofStandardIfNotExist fills
 * _changedStandardDetailsID, and UpdateJobStandardIDs reads it once every standard has been
 * processed. ActivateEntity and CleanTempResources both work from the four *ForActivation lists.
 * SerializationGetXml builds _resourceXml.
 */
using QUARORIO.Shared.Tools.ExportImportTool;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using BasicTools.FileHash;
using QUARORIO.BasicTypes;
using QUARORIO.CP.Job;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CP.Standard;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Types;
using QUARORIO.ExportImport.ComparerClasses.Factory;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.SpotColors;
using System.Linq;

namespace QUARORIO.ExportImport
{
    public partial class QuarorioExportImportJob : QuarorioBaseExportImportTask, IExportImportJob
    {
        #region Standard

        /// <summary>
        /// Finds the new Standard Detail ID from a pair of matching StdDetailID found earlier
        /// Do not modify from this method any collected standard otherwise it will
        /// introduce ondesired behaviors and severe failures
        /// </summary>
        /// <param name="inStdDetailID">The standard detail ID to search in the pool</param>
        /// <param name="printerTypeID"></param>
        /// <param name="paperTypeID"></param>
        /// <param name="caliContainerID"></param>
        /// <param name="outStdDetailID">Found standard detail in the pool</param>
        /// <param name="outStdVersion">Std detail version</param>
        /// <returns>QuarorioResult OK or NOK only</returns>
        IQuarorioResult GetNewStandardDetailID(Guid inStdDetailID, Guid printerTypeID, Guid paperTypeID, Guid caliContainerID, out Guid outStdDetailID,
                                          out string outStdVersion, bool isDotProofSuportedByPrinter)
        {
            // The out values are set to empty first because the search loop below treats
            // Guid.Empty in outStdDetailID as meaning that no candidate has been found yet.
            outStdDetailID = Guid.Empty;
            outStdVersion = String.Empty;

            Guid standardID = Guid.Empty;
            string outName = String.Empty;
            int tableType;
            string linkType = String.Empty;

            // With no calibration container there is nothing to match, so the call reports success
            // and returns empty outputs instead of an error.
            if (caliContainerID == Guid.Empty)
            {
                outStdDetailID = Guid.Empty;
                outStdVersion = String.Empty;
                return QuarorioResultFactory.GetSuccess();
            }

            // Resolves the parent standard ID of the incoming detail; if the lookup fails, its
            // result is passed back unchanged.
            IQuarorioResult tmpResult = ExportImportSystem.WorkflowPools.StdPool.GetStandardDetailInfo(inStdDetailID, out standardID, out outName, out tableType, out linkType);

            if (!tmpResult.Succeeded)
            {
                return tmpResult;
            }

            // Standard outName contains the standard name
            QUARORIO.CP.Standard.Standard cpStandard = ExportImportSystem.WorkflowPools.StdPool.GetStandard(standardID);

            if (cpStandard == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("No standard"));
            }

            // Only details for this printer and paper type pair are searched; a null array is
            // reported as an out-of-range error.
            StandardDetail[] stdDetailList = cpStandard.GetDetails(printerTypeID, paperTypeID);

            if (stdDetailList == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentOutOfRangeException("No standard detail found"));
            }

            //Get details version
            String currentVersion = String.Empty;
            // Records the version of the incoming detail. If that detail is not among these
            // details, currentVersion stays empty and only a detail with an empty version can win
            // the version match below.
            foreach (StandardDetail detail in stdDetailList)
            {
                if (detail.ID.Equals(inStdDetailID))
                {
                    currentVersion = detail.Version;
                    break;
                }
            }

            // The first qualifying detail is kept only as a fallback. The search stops at a later
            // qualifying detail whose version equals currentVersion. For example, with qualifying
            // details A (v1) then B (v2) and an incoming version of v2, A is stored first and B is
            // returned.
            foreach (StandardDetail detail in stdDetailList)
            {
                foreach (Guid caliId in detail.CaliContainerIDs)
                {
                    // A detail qualifies when it links the requested calibration container and
                    // either has a nonzero ProofStyle, the printer supports dot proofs, or its MX
                    // contains a contone node.
                    if (caliContainerID == caliId && (detail.ProofStyle != 0
                        || isDotProofSuportedByPrinter || ContainsContoneNode(detail.MX)))
                    {
                        if (outStdDetailID.Equals(Guid.Empty))
                        {
                            outStdDetailID = detail.ID;
                            outStdVersion = detail.Version;
                        }
                        else if (detail.Version.Equals(currentVersion))
                        {
                            outStdDetailID = detail.ID;
                            outStdVersion = detail.Version;
                            return QuarorioResultFactory.GetSuccess();
                        }
                    }
                }
            }

            // No same-version match was found, so the first qualifying detail is returned as a
            // success.
            if (!outStdDetailID.Equals(Guid.Empty))
            {
                return QuarorioResultFactory.GetSuccess();
            }

            // if the caliContainerID was not found set the error parameter to new Guid.Empty in
            // both cases
            return QuarorioResultFactory.GetErrorFromException(new ArgumentOutOfRangeException("No standard detail found"));
        }

        /// <summary>
        /// This method will import the standards based on the import resolver and the compare results
        /// </summary>
        protected void ImportProofStandardIfNotExist()
        {
            // With no collected standards the method does nothing, and UpdateJobStandardIDs is not
            // called either.
            if (_exportImportStandards != null && _exportImportStandards.Count > 0)
            {
                // for each standard/standard detail that has any import possibility we need to save it
                foreach (var exportImportStandard in _exportImportStandards)
                {
                    // skip the standard that doesn't contain resource xml
                    if (exportImportStandard == null || exportImportStandard.Standards == null || exportImportStandard.Standards.Count == 0)
                    {
                        continue;
                    }

                    // This flag is per package entry: the referenced files are moved back only if
                    // at least one of its compare results was saved to the pool.
                    bool changePaths = false;

                    // Each compare result is handled on its own. Results where neither the
                    // standard nor any of its details can be imported, overwritten or activated
                    // are skipped.
                    foreach (var importedStandardResult in exportImportStandard.QuarorioImportCompareResults)
                    {
                        // if there are no compare results that we need to import we can go with the next std
                        if (!importedStandardResult.ImportPossible && !importedStandardResult.OverwritePossible && !importedStandardResult.ActivatePossible)
                        {
                            // check if on the details are any actions and if not continue
                            if (!importedStandardResult.DetailsDifferences.Exists(x => x.ImportPossible || x.OverwritePossible || x.ActivatePossible))
                            {
                                continue;
                            }
                        }

                        // get the imported standard that we need to compare
                        var std = exportImportStandard.Standards.Find(x => x.ID == importedStandardResult.DataTypeID);

                        // create a new standard - will use the same details
                        std.ID = Guid.NewGuid();
                        // The standard matching DataTypeID is given a new ID and the job's context
                        // ID, so it is stored as a new entry that cannot share an ID with the pool
                        // copy.
                        std.ContextID = _importExportJob.ContextID;

                        // update proof file paths
                        foreach (var proofControl in std.StdProofControl)
                        {
                            // A proof control file that is missing at its stored path is looked up
                            // by file name under OutputFolder\files, e.g. C:\a\x.icc becomes
                            // OutputFolder\files\x.icc. The path is replaced only when that file
                            // exists.
                            if (!File.Exists(proofControl.Value.FilePathName))
                            {
                                var newCompletePath = Path.Combine(OutputFolder, "files", Path.GetFileName(proofControl.Value.FilePathName));

                                if (File.Exists(newCompletePath))
                                {
                                    proofControl.Value.FilePathName = newCompletePath;
                                }
                            }
                        }

                        // Details are re-identified, pruned and collected first, then the standard
                        // is cleared and the details are re-added, so its detail collection holds
                        // them under their new IDs.
                        var detailsBackup = new List<StandardDetail>();
                        foreach (var d in std.GetDetails())
                        {
                            // The old detail ID is the key that job images and strips still
                            // reference; UpdateJobStandardIDs uses this map to translate it. If
                            // the same old ID occurs again, the newer mapping overwrites it.
                            var oldStandardGuid = d.ID; // we need the old detail guid

                            d.ID = Guid.NewGuid();
                            d.ParentID = std.ID;

                            // Save the new standardDetails Id to be used when resource xml element data is imported
                            _changedStandardDetailsID[oldStandardGuid] = d.ID;

                            // Ensure all linked calibrations are present on system and ready to link
                            d.CaliContainerIDs.RemoveAll(
                                caliContainerId => !ExportImportSystem.WorkflowPools.CaliContainers.CaliContainerExist(caliContainerId)
                                    || ExportImportSystem.WorkflowPools.CaliContainers.Get(caliContainerId).ActivationStatus != ActivationStatus.Activated
                                    && !_calibrationsForActivation.Contains(ExportImportSystem.WorkflowPools.CaliContainers.Get(caliContainerId)));

                            // Because && binds tighter than ||, a container is dropped when it
                            // does not exist, or when it is not activated and not queued for
                            // activation. If the default container was dropped, the first
                            // remaining one becomes the default; if none remain, the default is
                            // left as it was.
                            if (!d.CaliContainerIDs.Contains(d.DefaultCaliContainerID) && d.CaliContainerIDs.Count > 0)
                            {
                                d.DefaultCaliContainerID = d.CaliContainerIDs[0];
                            }

                            detailsBackup.Add(d);
                        }

                        // Both clearing and re-adding pass the calibration container pool along
                        // with the details.
                        std.ClearDetails(ExportImportSystem.WorkflowPools.CaliContainers);

                        foreach (StandardDetail d in detailsBackup)
                        {
                            std.AddDetail(ExportImportSystem.WorkflowPools.CaliContainers, d);
                        }

                        // update the std id for the std proof control
                        std.ChangeProofControlStandardsID();

                        // if the import is forbidden dont activate the standard
                        if (importedStandardResult.ImportForbidden || importedStandardResult.DetailsDifferences.Exists(x => x.ImportForbidden))
                        {
                            // add the collected errors for activation forbidden
                            foreach (var d in importedStandardResult.DetailsDifferences)
                            {
                                // Only differences that carry a message produce an
                                // activation-forbidden error.
                                if (!string.IsNullOrEmpty(d.ImportMessage))
                                {
                                    CollectedErrors.Add(new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ActivateStandardDetailsForbidden, d.ImportMessage));
                                }
                            }
                            // One linked-calibration-not-found error is added per calibration
                            // container name held by the package entry, using the name's value in
                            // the message.
                            foreach (var cc in exportImportStandard.CaliContainerNames)
                            {
                                // add the not found error
                                CollectedErrors.Add(new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ActivateStandardDetailsLinkedCalibrationNotFound,
                                    string.Format(QuarorioExportImportResource.QuarorioExportImportJob_Import_LinkedCalibrationNotFound, cc.Value)));
                            }

                            // A forbidden standard is not saved to the pool and does not set
                            // changePaths. The detail IDs already written to
                            // _changedStandardDetailsID for it stay in the map.
                            continue;
                        }
                        else
                        {
                            // Reaching this point means the standard will be saved, so the
                            // referenced files of this package entry must be moved back
                            // afterwards.
                            changePaths = true;
                        }

                        // update the standard
                        ExportImportSystem.WorkflowPools.StdPool.UpdateStandardPool(std);
                    }

                    // after saving move the xslt, mictc and mx files to old path - if there is at least one saved standard details
                    if (changePaths)
                    {
                        // move all xslt files/mx/mictc to old location
                        exportImportStandard.MoveReferencedFilesToOriginalPath();
                    }
                }

                // Runs once, after all standards have been saved, so that the ID map is complete
                // before job images and strips are re-pointed.
                UpdateJobStandardIDs();
            }
        }
        #endregion

        #region SpotColor

        /// <summary>
        /// A spot color is imported when it is absent from the pool, or when its own comparison is
        /// equal but one of its details compares as 1 or has no counterpart in the pool. Files are
        /// moved back once if at least one spot color was imported.
        /// </summary>
        private void ImportSpotColorIfNotExist(QuarorioExportImportSpot importedSpotColorTask)
        {
            bool changePaths = false;

            foreach (SpotColor spotColorToCompare in importedSpotColorTask.SpotColors)
            {
                // Starting at 1 means a spot color with no pool entry under the same ID is
                // imported without any comparison.
                int comparerResult = 1;

                // New comparer instances are requested for every spot color.
                var spotColorComparer = ComparerFactory.Instance.CreateSpotColorComparer();
                var spotColorDetailComparer = ComparerFactory.Instance.CreateSpotColorDetailComparer();

                SpotColor poolSpotcolor = ExportImportSystem.WorkflowPools.SpotColorPool.GetSpotColor(spotColorToCompare.ID);

                if (poolSpotcolor != null)
                {
                    // Details are compared only when the spot colors themselves compare equal (0).
                    // Any other result other than 1 leaves comparerResult at that value, and the
                    // spot color is not imported.
                    if ((comparerResult = spotColorComparer.CompareTo(spotColorToCompare, poolSpotcolor)) == 0)
                    {
                        // compare
                        foreach (var sd in spotColorToCompare.GetDetails())
                        {
                            var poolSpotcolorDetail = poolSpotcolor.GetDetail(sd.ID);
                            if (poolSpotcolorDetail != null)
                            {
                                // The loop continues while details compare as anything but 1 and
                                // stops at the first 1. For details d1=0, d2=1, d3=0, the loop
                                // stops at d2 and the spot color is imported. If the last detail
                                // compared returns 0, nothing is imported.
                                comparerResult = spotColorDetailComparer.CompareTo(sd, poolSpotcolorDetail);
                                if (comparerResult != 1)
                                {
                                    continue;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            else
                            {
                                // no pool spot color detail found, so activation is supported since
                                // the detail is not available en the pool
                                comparerResult = 1;
                                break;
                            }
                        }
                    }
                }

                // The imported spot color gets a new ID and the job's context ID, and each detail
                // gets a new ID through ChangeDetailID before the pool is updated.
                if (comparerResult == 1)
                {
                    // this should be the default behaviour assumed, since we do not know or import spot colors that do not differ from those already on the pool

                    // change the id
                    spotColorToCompare.ID = Guid.NewGuid();
                    spotColorToCompare.ContextID = _importExportJob.ContextID;

                    var details = spotColorToCompare.GetDetails();
                    foreach (var spotColorDetail in details)
                    {
                        spotColorToCompare.ChangeDetailID(spotColorDetail.ID, ExportImportSystem.WorkflowPools.CaliContainers);
                    }

                    ExportImportSystem.WorkflowPools.SpotColorPool.UpdateSpotColorPool(spotColorToCompare);
                    // Set so that profile files are moved back once, after all spot colors have
                    // been handled.
                    changePaths = true;
                }
            }

            // for each spot color that has to be imported move the profiles back to the old path/location
            if (changePaths)
            {
                // Runs once per spot color task, not once per imported spot color.
                importedSpotColorTask.MoveReferencedFilesToOriginalPath();
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Re-points job images and job strips whose standard detail ID was replaced during
        /// standard import, looking each old ID up in _changedStandardDetailsID.
        /// </summary>
        private void UpdateJobStandardIDs()
        {
            List<IImage> images = GetAllImagesFromExportJob();
            List<IJobStrip> jobStrips = GetAllJobStripsFromExportJob();

            foreach (var image in images)
            {
                // Images whose standard detail was not re-identified are left untouched.
                if (_changedStandardDetailsID.ContainsKey(image.ColorProcess.StandardDetailID))
                {
                    // For an open color standard only the ID is swapped; the color process is not
                    // refreshed from the standard detail.
                    if (IsOpenColorStandard(_changedStandardDetailsID[image.ColorProcess.StandardDetailID]))
                    {
                        image.ColorProcess.StandardDetailID = _changedStandardDetailsID[image.ColorProcess.StandardDetailID];
                        continue;
                    }
                    else if (_importExportJob.ReadOnlyImport)
                    {
                        // A read-only import refreshes the color process from the new detail and
                        // forces its profile paths to be updated.
                        image.ColorProcess.SetFromStandardDetailWithForceProfilePathsUpdate(ExportImportSystem.WorkflowPools.StdPool, _changedStandardDetailsID[image.ColorProcess.StandardDetailID]);
                    }
                    else
                    {
                        // Otherwise the color process is set from the new detail, passing null as
                        // the third argument.
                        image.ColorProcess.SetFromStandardDetail(ExportImportSystem.WorkflowPools.StdPool, _changedStandardDetailsID[image.ColorProcess.StandardDetailID], null);
                    }
                }
            }

            // Job strips follow the image rules except that there is no read-only branch;
            // non-open-color strips always use SetFromStandardDetail.
            foreach (var jobStrip in jobStrips)
            {
                if (_changedStandardDetailsID.ContainsKey(jobStrip.ColorProcess.StandardDetailID))
                {
                    if (IsOpenColorStandard(_changedStandardDetailsID[jobStrip.ColorProcess.StandardDetailID]))
                    {
                        jobStrip.ColorProcess.StandardDetailID = _changedStandardDetailsID[jobStrip.ColorProcess.StandardDetailID];
                        continue;
                    }
                    jobStrip.ColorProcess.SetFromStandardDetail(ExportImportSystem.WorkflowPools.StdPool, _changedStandardDetailsID[jobStrip.ColorProcess.StandardDetailID], null);
                }
            }
        }
        #endregion

        /// <summary>
        /// Cancelling removes every resource created for this job.
        /// </summary>
        protected override void OnCancelDeleteResources()
        {
            DeleteAllJobResources();
        }

        /// <summary>
        /// Entities are activated in this order: papers, calibrations, standards, spot colors.
        /// Progress is reported at 10, 80, 90 and 100 after each group. Every list element is cast
        /// to IEntity, so an element that does not implement it throws InvalidCastException.
        /// </summary>
        protected override void ActivateEntity()
        {
            OnJobChanged(QuarorioExportImportResource.QuarorioExportImportHotfolder_SavingInDatabase, QuarorioExportImportMessageType.Regular);

            _papersForActivation.ForEach(x => ExportImportSystem.EntityUpdate.Activation.Activate((IEntity)x));
            OnProgressChanged(10);

            _calibrationsForActivation.ForEach(x => ExportImportSystem.EntityUpdate.Activation.Activate((IEntity)x));
            OnProgressChanged(80);

            _standardsForActivation.ForEach(x => ExportImportSystem.EntityUpdate.Activation.Activate((IEntity)x));
            OnProgressChanged(90);

            _spotColorsForActivation.ForEach(x => ExportImportSystem.EntityUpdate.Activation.Activate((IEntity)x));
            OnProgressChanged(100);
        }

        /// <summary>
        /// Reverses activation group by group. The IDs are collected, deactivated in the database,
        /// and then the matching pool is reloaded; each step is skipped when the group is empty.
        /// The casts require the lists to hold PaperTypeClass, CaliContainer, StandardDetail and
        /// SpotColorDetail instances respectively.
        /// </summary>
        public override bool CleanTempResources()
        {
            List<Guid> papers = new List<Guid>();
            _papersForActivation.ForEach(paper => papers.Add(((PaperTypeClass)paper).ID));
            if (papers.Count > 0)
            {
                ExportImportSystem.SystemDB.DBGUI.DeactivatePapers(papers);
                ExportImportSystem.WorkflowPools.PaperPool.UpdatePaperPool(null);
            }

            // calibrations
            List<Guid> calibrations = new List<Guid>();
            _calibrationsForActivation.ForEach(cali => calibrations.Add(((CaliContainer)cali).ID));
            if (calibrations.Count > 0)
            {
                ExportImportSystem.SystemDB.DBGUI.DeactivateCalibrations(calibrations);
                ExportImportSystem.WorkflowPools.CaliContainers.UpdateCaliContainerPool();
            }

            // standards
            var standardDetails = new List<Guid>();
            _standardsForActivation.ForEach(std => standardDetails.Add(((StandardDetail)std).ID));
            if (standardDetails.Count > 0)
            {
                ExportImportSystem.SystemDB.DBGUI.DeactivateStandardDetails(standardDetails);
                ExportImportSystem.WorkflowPools.StdPool.Refresh();
            }

            // spotcolors
            var spotColorDetails = new List<Guid>();
            _spotColorsForActivation.ForEach(sc => spotColorDetails.Add(((SpotColorDetail)sc).ID));
            if (spotColorDetails.Count > 0)
            {
                ExportImportSystem.SystemDB.DBGUI.DeactivateSpotColorDetails(spotColorDetails);
                ExportImportSystem.WorkflowPools.SpotColorPool.LoadSpotColor();
            }

            // The base cleanup runs only after all four groups have been deactivated.
            return base.CleanTempResources();
        }

        /// <summary>
        /// Checks every image of the job for open color standards, and records any problems in
        /// CollectedErrors against the standard pool.
        /// </summary>
        protected void CheckOpenColorStandardForImport()
        {
            _exportImportOpenColorCheck.CheckOpenColorStandardForImport(GetAllImagesFromExportJob(), CollectedErrors, _importExportJob.IsEmbedded, ExportImportSystem.WorkflowPools.StdPool);
        }

        /// <summary>
        /// The job's own ID identifies the serialized entity.
        /// </summary>
        protected override Guid SerializationDeserializationGetID()
        {
            return _importExportJob.ID;
        }

        /// <summary>
        /// Prepares calibration, spot color, proof standard, remote proofing e-mail and dongle
        /// serial number settings, in that order, before any resource is marked or serialized.
        /// </summary>
        protected override void SerializationPrepareEntity()
        {
            PrepareCalibrationSettings();
            
            PrepareSpotColorSettings();

            UpdateColorProofStandardsForExport();

            UpdateRemoteProofingEmailSettings();

            SetDongleSerialNumber();
        }

        /// <summary>
        /// Each marking step is wrapped so that any exception is replaced by a step-specific
        /// QuarorioExportImportException and the original exception is discarded. The profile step
        /// and the calibration step report the same error code. AddExportedFlag is not wrapped, so
        /// its exceptions propagate unchanged.
        /// </summary>
        protected override void SerializationMarkResources()
        {
            try
            {
                AddArchivedAttributeForProofJobticketReferences();
            }
            catch
            {
                throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ExportProofJobticketReferencesArchiveFailed, QuarorioExportImportResource.QuarorioExportImportJob_Export_ExportProofJobticketReferencesArchiveFailed);
            }

            try
            {
                // image mark the archived resource attribute
                AddArchivedAttributeForImage();
            }
            catch
            {
                throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ExportImageArchiveFailed, QuarorioExportImportResource.QuarorioExportImportJob_Export_ExportImageArchiveFailed);
            }
            
            try
            {
                // mark the strips and logos to be archived
                AddArchivedAttributeForStripsAndLogos();
            }
            catch
            {
                throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ExportStripsAndLogosFailed, QuarorioExportImportResource.QuarorioExportImportJob_Export_ExportStripsAndLogosFailed);
            }

            try
            {
                // mark the standards that should be archived
                AddArchivedAttributeForProfiles();
            }
            catch
            {
                throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ExportForProfilesAndSpotColors, QuarorioExportImportResource.QuarorioExportImportJob_Export_ExportForProfilesAndSpotColors);
            }
            
            try
            {
                // mark the calibration profiles and spot color profiles on those calibrations to be archived
                AddArchivedAttributeForCalibrationProfilesAndSpotColors();
            }
            catch
            {
                throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ExportForProfilesAndSpotColors, QuarorioExportImportResource.QuarorioExportImportJob_Export_ExportForProfilesAndSpotColors);
            }
            
            try
            {
                // mark the resolution filters and revers edge contourners for archive
                AddArchivedAttributeForImageRipAdvancedProperties();
            }
            catch
            {
                throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ExportForImageAdvancedRipSettings, QuarorioExportImportResource.QuarorioExportImportJob_Export_ExportForImageAdvancedSettings);
            }
            
            // specify on the exported xml that this node is exported
            AddExportedFlag();
        }

        /// <summary>
        /// Builds _resourceXml from the job XML and appends an ImageIDs element. That element holds
        /// one ImageID child per frame XML, and each child wraps a deep copy of the frame's root,
        /// e.g. &lt;Job&gt;…&lt;ImageIDs&gt;&lt;ImageID&gt;&lt;frame
        /// root/&gt;&lt;/ImageID&gt;&lt;/ImageIDs&gt;. Nothing happens when the job is aborted or
        /// missing.
        /// </summary>
        protected override void SerializationGetXml()
        {
            if (!_aborted && _importExportJob != null)
            {
                string jobXml = string.Empty;

                // get the xml for the export
                OnJobChanged(QuarorioExportImportResource.QuarorioExportImportProgressBar_ExportStarted, QuarorioExportImportMessageType.Regular);

                // A failed job XML read and an empty job XML both raise the GetFrameXmlsForJob
                // error.
                if (ExportImportSystem.JobAccessor.GetJobXml(_importExportJob, out jobXml).Succeeded)
                {
                    OnJobChanged(QuarorioExportImportResource.QuarorioExportImportProgressBar_JobXmlLoaded, QuarorioExportImportMessageType.Regular);

                    if (!string.IsNullOrEmpty(jobXml))
                    {
                        try
                        {
                            // we need to add the frame image ids separately to create visibility for the referenced resources
                            // to the outside world
                            _resourceXml = XmlUtil.GetXmlDocumentFromString(jobXml);

                            // The path is absolute, so it only matches when the root element is
                            // named Job. An ImageIDs node that already exists makes the job
                            // invalid, because a second one would be appended.
                            XmlNode imagesIdsNode = _resourceXml.SelectSingleNode("/Job/ImageIDs");

                            if (imagesIdsNode != null)
                            {
                                throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ImportXmlJobNotValid, QuarorioExportImportResource.QuarorioExportImportJob_Export_ImportXmlJobNotValid);
                            }

                            // The element is appended under whatever the root element is.
                            XmlElement imageIds = _resourceXml.CreateElement("ImageIDs");
                            _resourceXml.DocumentElement.AppendChild(imageIds);

                            List<string> imageXmls;
                            // If reading the frame XMLs fails, ImageIDs stays empty and no error
                            // is raised.
                            if (ExportImportSystem.JobAccessor.GetFrameXmlsForJob(_importExportJob, out imageXmls).Succeeded)
                            {
                                foreach (var imageXml in imageXmls)
                                {
                                    XmlElement imageId = _resourceXml.CreateElement("ImageID");
                                    imageIds.AppendChild(imageId);

                                    XmlDocument imageDoc = XmlUtil.GetXmlDocumentFromString(imageXml);
                                    // ImportNode is required because a node owned by another
                                    // XmlDocument cannot be appended directly; true copies the
                                    // whole subtree.
                                    XmlNode importedNode = _resourceXml.ImportNode(imageDoc.DocumentElement, true);
                                    imageId.AppendChild(importedNode);
                                }
                            }
                        }
                        catch (XmlException)
                        {
                            // An XmlException from parsing either the job XML or a frame XML is
                            // reported as an invalid job XML. The QuarorioExportImportException
                            // thrown above is not an XmlException, so it passes through this
                            // catch.
                            throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ImportXmlJobNotValid, QuarorioExportImportResource.QuarorioExportImportJob_Export_ImportXmlJobNotValid);
                        }
                    }
                    else
                    {
                        throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.GetFrameXmlsForJob, QuarorioExportImportResource.QuarorioExportImportJob_Export_GetFrameXmlsForJob);
                    }
                }
                else
                {
                    throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.GetFrameXmlsForJob, QuarorioExportImportResource.QuarorioExportImportJob_Export_GetFrameXmlsForJob);
                }
            }
        }

        /// <summary>
        /// Name and parameter nodes are always added. User-defined standards, spot colors,
        /// calibrations, strips, job strips and label templates are serialized only in the embedded
        /// use case.
        /// </summary>
        protected override void SerializeReference()
        {
            // lower level printer profile name
            AddPrinterName();

            // lower level target printer profile name
            AddTargetPrinterName();

            // paper profile name
            AddPaperName();

            // paper size profile name
            AddPaperSizeName();

            // add ColorProcessCalibrationPrinterType
            AddColorProcessCalibrationPrinterType();

            // add LineArt param diable modification node
            AddDisableModificationsNode();

            // add usedCalibration name node
            AddUsedCalibrationName();

            // check for open color standard
            CheckOpenColorStandardForExport();

            // if we encode embedded files we wnat to export the user defined standards and calibration contaners too
            if (_embeddedUseCase)
            {
                // export standards
                ExportUserDefinedStandardsReferences();
                // Runs after the standard references have been exported, so the standard XML nodes
                // are added for the same set of standards.
                AddUsedStandardsXmlNodes();

                // export spotcolors
                ExportUserDefinedSpotColorsReferences();
                AddUserDefinedSpotColorsXmlNodes();

                // export calibrations
                ExportUserDefinedCalibrationReferences();

                // export strips
                ExportUserDefinedStrip();

                // export user defined jobstrips
                ExportUserDefinedJobStrips();

                // export label templates
                ExportUserDefinedLabelTemplates();
            }
        }

        /// <summary>
        /// Serializes the user-defined label templates used by the job's labels. The job's active
        /// label is matched against the ExportVariableLabel category; every other active label with
        /// a template is matched against InfoLabel. The handler is attached only for the duration
        /// of each SerializeObject call, so that its progress is forwarded.
        /// </summary>
        private void ExportUserDefinedLabelTemplates()
        {
            IList<ILabel> labels = CacheStructure.JobTreeFilter<ILabel>.FilterJobTree(_importExportJob);

            if (labels != null && labels.Count > 0)
            {
                ILabel activeLabel;

                // The result of GetJobLabel is not checked. If activeLabel stays null, every
                // active label with a template is handled by the info label loop below.
                ExportImportSystem.JobManager.GetJobLabel(_importExportJob, out activeLabel);

                if (activeLabel != null && activeLabel.Active && !(activeLabel.LabelTemplateId == Guid.Empty))
                {
                    LabelTemplateEntity activeLabelTemplate = GetRelatedLabelTemplateEntity(activeLabel, BasicTypes.Types.LabelCategoryType.ExportVariableLabel);

                    if (activeLabelTemplate != null && activeLabelTemplate.UserDefined)
                    {
                        QuarorioExportImportLabelTemplate elt = new QuarorioExportImportLabelTemplate(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                        elt.JobChanged += ExportImport_ReferenceChanged;
                        elt.LabelTemplateEntity = activeLabelTemplate;
                        elt.SerializeObject(false);
                        elt.JobChanged -= ExportImport_ReferenceChanged;
                    }
                }

                foreach (ILabel label in labels)
                {
                    // For interface-typed references, == compares references, so only the exact
                    // active label instance is skipped here.
                    if (!(label.LabelTemplateId == Guid.Empty) && !(label == activeLabel) && label.Active)
                    {
                        LabelTemplateEntity labelTemplateEntity = GetRelatedLabelTemplateEntity(label,
                                                                                                BasicTypes.Types.
                                                                                                    LabelCategoryType.
                                                                                                    InfoLabel);
                        
                        if (labelTemplateEntity != null && labelTemplateEntity.UserDefined)
                        {
                            QuarorioExportImportLabelTemplate elt =
                                new QuarorioExportImportLabelTemplate(ExportImportSystem, ExportImportContainer,
                                                                 ExportImportTool, _removedEntitiesHandler);
                            elt.JobChanged += ExportImport_ReferenceChanged;
                            elt.LabelTemplateEntity = labelTemplateEntity;
                            elt.SerializeObject(false);
                            elt.JobChanged -= ExportImport_ReferenceChanged;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the stored template for the label's template ID, or null when the template no
        /// longer matches the label's content for this category.
        /// </summary>
        private LabelTemplateEntity GetRelatedLabelTemplateEntity(ILabel label, BasicTypes.Types.LabelCategoryType labelCategoryType)
        {
            LabelTemplateEntity labelTemplateEntity = ExportImportSystem.SystemDB.Entities.LabelTemplates.GetSingleLabelTemplate(label.LabelTemplateId);
            if(!DoesLabelTemplateMatchesLabelsContent(label, labelCategoryType))
            {
                labelTemplateEntity = null;
            }
            return labelTemplateEntity;
        }

        /// <summary>
        /// True when one of the templates matching the category and label has the label's template
        /// ID, and its designer file is equal to the label's designer file according to
        /// QuarorioFileHashTool.AreEqual.
        /// </summary>
        private bool DoesLabelTemplateMatchesLabelsContent(ILabel label, BasicTypes.Types.LabelCategoryType labelCategoryType)
        {
            return
                (from t in CPTypes.Label.LabelMatcher.GetAllMatchingTemplates(ExportImportSystem.SystemDB.Entities.LabelTemplates, labelCategoryType, label, true) where t.Id == label.LabelTemplateId select t).
                    Any(
                        t =>
                        QuarorioFileHashTool.AreEqual(t.LabelDesignerFilepath, label.LabelDesignerFilePath));
        }

        /// <summary>
        /// Walks two levels of the job tree: top-level children that have children, and their
        /// IStrip children that are enabled and user-enabled. Each matching strip is serialized
        /// only when its cache entry is user-defined.
        /// </summary>
        private void ExportUserDefinedStrip()
        {
            if (_importExportJob.HasStrip())
            {
                foreach (var loopyswitch in _importExportJob.ReadOnlyChildsList)
                {
                    var topLevelChildHolder = loopyswitch as IChilds;

                    if (topLevelChildHolder != null)
                    {
                        foreach (var child in topLevelChildHolder.ReadOnlyChildsList)
                        {
                            var strip = child as IStrip;

                            if (strip != null && strip.Enable && strip.UserEnabledStrip)
                            {
                                var stripTypeID = strip.StripTypeID;

                                // A strip with an empty type ID uses the default control strip for
                                // the first image sibling's standard detail and the strip's
                                // measurement device. With no image sibling, the ID stays empty.
                                if (stripTypeID == Guid.Empty)
                                {
                                    foreach (var imageChild in topLevelChildHolder.ReadOnlyChildsList)
                                    {
                                        var image = imageChild as IImage;

                                        if (image != null)
                                        {
                                            stripTypeID = GetStripIdForDefaultControStrip(image.ColorProcess.StandardDetailID, strip.MeasurementDevice);
                                            break;
                                        }
                                    }
                                }

                                StripCacheItem stripCache = null;
                                    
                                // Imported jobs that are embedded or carry a context ID look the
                                // strip up in the context strip info first. Any other case, or a
                                // context miss, falls back to the general strip lookup.
                                if (_importExportJob.IsImported)
                                {
                                    if (_importExportJob.IsEmbedded || _importExportJob.ContextID != Guid.Empty)
                                    {
                                        stripCache = ExportImportSystem.WorkflowPools.StripPool.GetContextStripInfo(stripTypeID);
                                    }
                                }

                                if (stripCache == null)
                                {
                                    stripCache = ExportImportSystem.WorkflowPools.StripPool.GetStripInfo(stripTypeID);
                                }
                                    
                                if (stripCache != null && stripCache.UserDefined)
                                {
                                    // As with label templates, the handler is attached only while
                                    // this strip is serialized.
                                    QuarorioExportImportStrip elt = new QuarorioExportImportStrip(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                                    elt.JobChanged += ExportImport_ReferenceChanged;
                                    elt.StripCache = stripCache;
                                    elt.SerializeObject(false);
                                    elt.JobChanged -= ExportImport_ReferenceChanged;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
