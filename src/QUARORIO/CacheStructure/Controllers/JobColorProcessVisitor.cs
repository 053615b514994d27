/*
 * Walks a job with the visitor base and brings its calibration and color settings back in line
 * with what the system pools currently offer. For each visited job it first checks that the stored
 * calibration container binding still exists. When it does not, it picks a replacement or falls
 * back to custom. It then applies default calibration settings and resolves each image's standard
 * detail and output profile again against the chosen container. The job's ID, settings and
 * advanced printer settings are kept in a per-visitor context so that a layer job with the same ID
 * can take them over.
 */
#region NameSpaces

using QUARORIO.Caching.Factories;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Controllers.Base;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Caching.JobElements;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using BasicTools.Logging;


#endregion

namespace QUARORIO.CacheStructure.Controllers
{
    using Job = QUARORIO.Caching.JobElements.Job;
    /// <summary>
    /// One visitor keeps a single main proof context, which each visited job overwrites, so a layer
    /// job receives the values of the most recently visited job.
    /// </summary>
    [Log("Calibration")]
    class JobColorProcessVisitor : VisitorBase<JobColorProcessVisitor>, IVisitorLauncher<IJob>, IRelatedJobsVisitor
    {
        #region Private fields

        ICPSystem _iSystem = null;

        /// <summary>
        /// Snapshot of the main job, taken in VisitJob after calibration has been set, so the
        /// copied settings already reflect the updated color process.
        /// </summary>
        struct MainProofContext
        {
            public Guid ID;
            public string Settings;
            public string PrinterAdvanced;
        }

        MainProofContext _currentMainProofContext = new MainProofContext();

        #endregion

        #region Constructor

        public JobColorProcessVisitor(ICPSystem iSystem)
        {
            this._iSystem = iSystem;
        }

        #endregion

        #region IVisitorLauncher Members

        /// <summary>
        /// Rejects a null job, and any job that is not both IVisited and the concrete Job type, by
        /// returning an error result instead of throwing; a valid job is handed to
        /// VisitChildPattern together with this visitor.
        /// </summary>
        public IQuarorioResult Start(IJob job)
        {
            Trace(TraceLevels.Info, ".Start()");

            if (job == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("Job element"));

            if (!(job is IVisited))
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("Job interface"));

            if (!(job is Job))
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("Job interface"));

            return VisitChildPattern.VisitChild(this, job);
        }

        #endregion

        #region VisitorBase<JobColorProcessVisitor> overrides

        public override IQuarorioResult VisitJob(Job job)
        {
            if (job == null || job == null || job == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException("No job element"));

            Trace(TraceLevels.Info, "VisitJob " + job.Name);

            if (_iSystem == null)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("CPSystem"));

            // The binding check runs first because SetCalibration and SetStandardDetail read
            // CaliContainerID, which CheckCaliSet may replace or clear; each step ends the visit
            // on failure and returns that step's result.
            IQuarorioResult res = CheckCaliSet(job); 
            if (!res.Succeeded)
            {
                return res;
            }

            res = SetCalibration(job); 
            if (!res.Succeeded)
            {
                return res;
            }

            // Captured only after both calibration steps succeeded and before the children are
            // iterated, so the values copied by VisitLayerJob are the updated ones.
            _currentMainProofContext.ID = job.ID;
            _currentMainProofContext.Settings = job.ColorProcess.Settings;
            _currentMainProofContext.PrinterAdvanced = job.ColorProcess.PrinterAdvanced;

            res = IterateChilds(job);
            if (!res.Succeeded)
            {
                return res;
            }

            return QuarorioResultFactory.GetSuccess();
        }

        #endregion

        #region IRelatedJobsVisitor Members

        public IQuarorioResult VisitLayerJob(LayerJob layerJob)
        {
            // Only a layer job carrying the same ID as the last visited main job takes over its
            // settings and advanced printer settings; any other layer job is left unchanged, and
            // success is returned either way.
            if (layerJob.ID == this._currentMainProofContext.ID)
            {
                layerJob.Settings = this._currentMainProofContext.Settings;
                layerJob.PrinterAdvanced = this._currentMainProofContext.PrinterAdvanced;
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitSideJob(SideJob sideJob)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitCutImage(CutImage cutImage)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        #endregion

        #region Private helpers

        /// <summary>
        /// Checks if the set caliContainer/Cali binding is still available else set it to custom
        /// </summary>
        private IQuarorioResult CheckCaliSet(Job job)
        {
            // The printer's type selects the candidate bindings, filtered by the paper type stored
            // in the job's color process; the paper type of the printer's loaded media is only
            // passed on to GetDefaultCaliID.
            Guid printerTypeID = _iSystem.SystemPools.PrinterPool.GetPrinterTypeID(job.Printer);
            Guid paperTypeID = _iSystem.SystemPools.PrinterPool.GetPrinter(job.Printer).Media.PaperType;
            CaliContainer.Binding[] availableFullCaliDefs = _iSystem.SystemPools.CaliContainers.GetCaliContainerBindings(
    printerTypeID, job.ColorProcess.PaperTypeID, string.Empty, string.Empty);
            // With no binding for this printer type and paper, the job becomes custom by clearing
            // both IDs. Without the TonerRestriction license the printer ICC and calibration names
            // are cleared as well. This still counts as success.
            if ((availableFullCaliDefs == null) || (availableFullCaliDefs.Length == 0))
            {
                this.Trace(TraceLevels.Info, "CheckCaliSet: Bindings not found -> set to custom caliset");
                job.ColorProcess.CaliContainerID = Guid.Empty;
                job.ColorProcess.CaliContainerBindingID = Guid.Empty;
                if (!_iSystem.ProductInfo.IsLicenseAvailable(CPTypes.ProductInfo.Licenses.TonerRestriction))
                {
                    job.ColorProcess.PrinterICC = string.Empty;
                    job.ColorProcess.Calibration = string.Empty;
                }

                return QuarorioResultFactory.GetSuccess();
            }

            // When bindings exist, a custom job keeps its settings unchanged; only a non-custom
            // job is checked against the list.
            if (job.ColorProcess.IsCustom)
                return QuarorioResultFactory.GetSuccess();

            foreach (CaliContainer.Binding binding in availableFullCaliDefs)
            {
                if (binding.ID == job.ColorProcess.CaliContainerBindingID)
                {
                    //CAlibration is available!
                    return QuarorioResultFactory.GetSuccess();
                }
            }

            // Reached only when the job's binding is not in the list. The result is stored as the
            // binding ID, with its container as the container ID, so the trace below logs the new
            // binding ID.
            job.ColorProcess.CaliContainerBindingID = GetDefaultCaliID(printerTypeID, paperTypeID, availableFullCaliDefs, job.ColorProcess.CaliContainerBindingID);
            // Looks the chosen ID up again in the same list to set the container ID; if the
            // returned ID is not in the list, the container ID keeps its old value.
            CaliContainer.Binding newBinding = Array.Find(availableFullCaliDefs, b => b.ID == job.ColorProcess.CaliContainerBindingID);
            if (newBinding != null)
                job.ColorProcess.CaliContainerID = newBinding.ParentCaliContainer.ID;
            this.Trace(TraceLevels.Info, "CheckCaliSet: current binding not found -> set new binding: " + job.ColorProcess.CaliContainerBindingID.ToString());
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Determines the preferred replacement calibration from the available bindings
        /// </summary>
        private Guid GetDefaultCaliID(Guid printerID, Guid paperTypeID, CaliContainer.Binding[] caliList, Guid oldCaliContainerID)
        {
            #region tricky stuff to determine the perfect new binding id

            if (caliList == null || caliList.Length == 0)
                return Guid.Empty;

            //get list of available printer cali
            PrinterCaliColection printerCaliColection = null;
            // Without printer calibration data for this printer type there is nothing to rank, so
            // the first binding in the list is returned.
            IQuarorioResult res = _iSystem.SystemPools.PrinterCalibrationPool.GetPrinterCaliForPrinter(printerID, out printerCaliColection);
            if (!res.Succeeded || printerCaliColection == null || printerCaliColection.Count == 0)
            {
                //Nothing available so far so return the first found available cali option
                return caliList[0].ID;
            }

            //an information list to find and maintain the most prefered option found
            Guid result = caliList[0].ID;
            // Four candidate slots, each filled by the first binding that qualifies for it. The
            // output section reads them in a fixed priority: current named, current, outdated
            // named, then name match only. caliList[0] is the result when all four stay empty.
            Guid? namedBindingSameCaliContainer = null;
            Guid? namedBindingPermanentCali = null;
            Guid? namedBindingNotOutDatedCali = null;
            Guid? notNamedBindingPermanentCali = null;

            //try to get name of the binding before
            string oldBindingName = string.Empty;
            // The argument holds the job's current binding ID. Its name, when that binding can
            // still be found, lets a binding with the same name in the new list be recognized; an
            // empty name never matches.
            CaliContainer.Binding oldBinding = _iSystem.SystemPools.CaliContainers.GetCaliContainerBinding(oldCaliContainerID);
            if (oldBinding != null)
            {
                oldBindingName = oldBinding.Name;
            }

            //build information list...

            foreach (CaliContainer.Binding binding in caliList)
            {
                bool isNamedBinding = false;

                // Only the first binding whose name equals the old name is marked as named;
                // isNamedBinding stays false for every other binding.
                if ((!namedBindingSameCaliContainer.HasValue) && (oldBindingName == binding.Name) && (!string.IsNullOrEmpty(oldBindingName)))
                {
                    namedBindingSameCaliContainer = binding.ID;
                    isNamedBinding = true;
                }

                //analyzed printer cali information
                foreach (PrinterCali printerCali in printerCaliColection)
                {
                    List<CaliContainer> caliList2Analyse = new List<CaliContainer>();

                    // A printer calibration tied to a specific container is compared with that
                    // container only; one without a container is compared with every known
                    // container.
                    if (printerCali.CaliContainerDetail != Guid.Empty)
                    {
                        CaliContainer caliContainer = _iSystem.SystemPools.CaliContainers.GetCaliContainerDetail(printerCali.CaliContainerDetail);
                        //If Stdandard is not available anymore don´t use this printer paper cali
                        if (caliContainer == null)
                        {
                            // A container that cannot be found ends the scan of all remaining
                            // printer calibrations for this binding, not just this one.
                            break;
                        }

                        caliList2Analyse.Add(caliContainer);
                    }
                    else
                    {
                        caliList2Analyse = _iSystem.SystemPools.CaliContainers.Get();
                    }
                    
                    foreach (CaliContainer caliContainer in caliList2Analyse)
                    {
                        // Only the container that owns the current binding counts. The candidates
                        // and the fallbacks store binding IDs.
                        if (caliContainer.ID != binding.ParentCaliContainer.ID)
                            continue;
                        // Precedence within one match: a named binding with a current calibration
                        // goes to the first slot, any binding with a current calibration to the
                        // second, a named binding with an outdated calibration to the third.
                        // Example: old name Std; binding X named Std has an outdated printer
                        // calibration, and binding Y has a current one. X lands in the third slot,
                        // Y in the second, so Y is returned.
                        if (!namedBindingNotOutDatedCali.HasValue && !printerCali.CalibrationOutdated && isNamedBinding)
                        {
                            namedBindingNotOutDatedCali = binding.ID;
                        }
                        else if (!namedBindingPermanentCali.HasValue && !printerCali.CalibrationOutdated)
                        {
                            namedBindingPermanentCali = binding.ID;
                        }
                        else if (!notNamedBindingPermanentCali.HasValue && isNamedBinding)
                        {
                            notNamedBindingPermanentCali = binding.ID;
                        }
                    }
                }
            }

            //output...

            //Check if old named binding is still active, else check if old caliContainer is available but uses another binding
            //else select new binding
            if (namedBindingNotOutDatedCali.HasValue)
            {
                result = namedBindingNotOutDatedCali.Value;
            }
            else if (namedBindingPermanentCali.HasValue)
            {
                result = namedBindingPermanentCali.Value;
            }
            else if (notNamedBindingPermanentCali.HasValue)
            {
                result = notNamedBindingPermanentCali.Value;
            }
            else if (namedBindingSameCaliContainer.HasValue)
            {
                result = namedBindingSameCaliContainer.Value;
            }
            #endregion
            return result;
        }

        /// <summary>
        /// A custom job whose change came from a container or binding edit only has its change
        /// source reset to NoChange and returns at once, skipping both the defaults and the
        /// standard detail update. In every other case default calibration settings are applied,
        /// and a failure there is only traced; the result returned is that of SetStandardDetail.
        /// </summary>
        IQuarorioResult SetCalibration(IJob job)
        {
            IQuarorioResult res = QuarorioResultFactory.GetSuccess();
            if (job.ColorProcess.IsCustom)
            {
                if (job.OriginalChangeSource == ChangeResource.caliContainer || job.OriginalChangeSource == ChangeResource.caliContainerBinding)
                {
                    job.OriginalChangeSource = ChangeResource.NoChange;
                    return QuarorioResultFactory.GetSuccess();
                }

                res = job.ColorProcess.SetDefaultCustomCalibrationSystem(this._iSystem.SystemPools, job.Printer, job.ColorProcess.PaperTypeID);
            }
            else
            {
                res = job.ColorProcess.SetDefaultCalibrationSystemNotDeactivated(_iSystem.SystemPools.PrinterPool, _iSystem.SystemPools.CaliContainers,
                    job.ColorProcess.PaperTypeID, job.Printer);
            }
            TraceIf(!res.Succeeded, res);

            res = SetStandardDetail(job, job.ColorProcess.CaliContainerID, job.ColorProcess.PrinterICC);
            TraceIf(!res.Succeeded, res);

            return res;
        }

        /// <summary>
        /// Appends each item whose Name is not yet in target, comparing names exactly. Target grows
        /// during the loop, so duplicates within spotSetItems are added once. Example: target {A}
        /// with items {A, B, B} gives {A, B}. A null list on either side does nothing.
        /// </summary>
        private void AddSpotColorSets(List<CP.SpotColors.ISpotSetItem> spotSetItems, List<CP.SpotColors.ISpotSetItem> target)
        {
            if ((spotSetItems == null) || (target == null))
            {
                return; 
            }

            foreach (var spotSetItem in spotSetItems)
            {
                bool exist = false;
                foreach (var spotItem in target)
                {
                    if (spotItem.Name == spotSetItem.Name)
                    {
                        exist = true;
                        break; 
                    }
                }
                if (!exist)
                {
                    target.Add(spotSetItem); 
                }
            }
        }

        /// <summary>
        /// For every image frame of the job, resolves a standard detail bound to the container,
        /// switches away from dot proof when the printer cannot do it, then aligns the output
        /// profile with the used profile. Failures per image are not reported, and success is
        /// returned in every case.
        /// </summary>
        private IQuarorioResult SetStandardDetail(IJob job, Guid caliContainerID, string printerICC)
        {
            Guid printerTypeID = _iSystem.SystemPools.PrinterPool.GetPrinter(job.Printer).PrinterTypeID;

            // Computed once from the printer's own type and reused for every frame.
            bool isDotProofSupportedByPrinter = PrinterUtil.DotProofIsSupportedByCaliset(_iSystem.SystemPools.PrinterTypePool, printerTypeID, job.ColorProcess); 

            IList<IJobElement> frames = FrameUtil.GetImageFrames(job);
            foreach (IJobElement frame in frames)
            {
                IImage image = FrameUtil.GetImageFromFrame(frame);

                Guid newStdDetailID = Guid.Empty;
                // Uses the printer type stored in the job's color process. On failure
                // newStdDetailID stays empty and the image's standard detail is left unchanged;
                // the profile cases below then treat the image as having no standard detail.
                IQuarorioResult res = GetNewStandardDetailID(image.ColorProcess.StandardDetailID, 
                                            job.ColorProcess.PrinterTypeID, job.ColorProcess.PaperTypeID, caliContainerID,
                                            out newStdDetailID, isDotProofSupportedByPrinter);

                if (res.Succeeded)
                {
                    image.ColorProcess.SetFromStandardDetail(_iSystem.SystemPools.StdPool, newStdDetailID, null);
                }

                //Printer did not support dotproof, switch to contone
                if (image.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof && !isDotProofSupportedByPrinter)
                {
                    image.ColorProcess.ProofType = (int)global::QUARORIO.CPTypes.Types.OneBitProofType.Descreening;
                }

                // In each handled case the output profile is copied only when it differs ignoring
                // case; any other profile type leaves the output profile unchanged.
                switch (image.ColorProcess.TypeOfProfile)
                {
                    case ProfileType.MxProfile:
                        {
                            //CAL-MX-*.ICM should not be set as customer profiles except when a custom standard detail is used, then
                            //OutputProfileICC returns the InputProfile as ICCCharacterizationProfile cause no standard detail is available to 
                            //get a dotproof profile- so it is the only one for contone and dotproof proof
                            IMX mxCurrentColorSetting = (image.ColorProcess.UsedProfile as IMX);
                            string newOutputProfile = mxCurrentColorSetting.ICCCharacterizationProfile;

                            //do only reset it if they are different cause in Secure there is no "real" attach/apply calibration so it would be always reset that is not the intention

                            //59080: lower case compare 
                            if (newOutputProfile.ToLower() != image.ColorPreprocess.OutputProfileICC.ToLower())
                            {
                                image.ColorPreprocess.OutputProfileICC = newOutputProfile;
                            }

                            // Without a new standard detail there is no separate dot proof
                            // profile, so one profile must serve both proof types: for dot proof
                            // the contone profile takes the dot proof profile, otherwise the dot
                            // proof profile is cleared.
                            if (newStdDetailID == Guid.Empty)
                            {
                                if (image.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof)
                                {
                                    mxCurrentColorSetting.ContoneProfile = mxCurrentColorSetting.DotProofProfile;
                                }
                                else
                                {
                                    mxCurrentColorSetting.DotProofProfile = string.Empty;
                                }
                            }
                            break;
                        }
                    // For an ICC profile the output profile follows the profile's input profile,
                    // with no dot proof handling.
                    case ProfileType.ICCProfile:
                        {
                            //59080: lower case compare 
                            string newOutputProfile = (image.ColorProcess.UsedProfile as IICC).InputProfile;
                            if (newOutputProfile.ToLower() != image.ColorPreprocess.OutputProfileICC.ToLower())
                            {
                                image.ColorPreprocess.OutputProfileICC = newOutputProfile;
                            }
                            break;
                        }
                    case ProfileType.MxnProfile:
                        {
                            //CAL-MX-*.ICM should not be set as customer profiles except when a custom standard detail is used, then
                            //OutputProfileICC returns the InputProfile as ICCCharacterizationProfile cause no standard detail is available to 
                            //get a dotproof profile- so it is the only one for contone and dotproof proof
                            IMXN mxCurrentColorSetting = (image.ColorProcess.UsedProfile as IMXN);
                            string newOutputProfile = mxCurrentColorSetting.ICCCharacterizationProfile;

                            //do only reset it if they are different cause in Secure there is no "real" attach/apply calibration so it would be always reset that is not the intention

                            //59080: lower case compare 
                            if (newOutputProfile.ToLower() != image.ColorPreprocess.OutputProfileICC.ToLower())
                            {
                                image.ColorPreprocess.OutputProfileICC = newOutputProfile;
                            }

                            // Same rule as in the MX case, applied to the MXN profile.
                            if (newStdDetailID == Guid.Empty)
                            {
                                if (image.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof)
                                {
                                    mxCurrentColorSetting.ContoneProfile = mxCurrentColorSetting.DotProofProfile;
                                }
                                else
                                {
                                    mxCurrentColorSetting.DotProofProfile = string.Empty;
                                }
                            }
                            break;
                        }
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Finds, among the standard's details activated for this printer type and paper, one that
        /// is bound to the given container, preferring one whose version equals that of the input
        /// detail. Without a container or an input detail it reports success with an empty ID.
        /// </summary>
        IQuarorioResult GetNewStandardDetailID(Guid inStdDetailID, Guid printerTypeID, Guid paperTypeID,
            Guid caliContainerID, out Guid outStdDetailID, bool isDotProofSuportedByPrinter)
        {
            outStdDetailID = Guid.Empty;
            Guid stdID = Guid.Empty;
            string inStdDetailVersion = string.Empty;
            string inStdDetailName = null;

            if (caliContainerID == Guid.Empty || inStdDetailID == Guid.Empty)
            {
                outStdDetailID = Guid.Empty;
                return QuarorioResultFactory.GetSuccess();
            }

            int inStdDetailSize;
            IQuarorioResult res = _iSystem.SystemPools.StdPool.GetStandardDetailInfo(inStdDetailID, out stdID, out inStdDetailName, out inStdDetailSize, out inStdDetailVersion);
            if (!res.Succeeded)
            {
                return res;
            }

            Standard std = _iSystem.SystemPools.StdPool.GetStandard(stdID);
            if (std == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("No standard"));

            StandardDetail[] details = std.GetActivatedDetails(printerTypeID, paperTypeID);
            if (details == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentOutOfRangeException("No standard detail found"));

            string version = string.Empty;
            // The input detail's version is read only from the activated list; if the input detail
            // is not activated, version stays empty.
            foreach (StandardDetail detail in details)
            {
                if (detail.ID.Equals(inStdDetailID))
                {
                    version = detail.Version;
                    break;
                }
            }
            foreach (StandardDetail stdDetail in details)
            {
                foreach (Guid id in stdDetail.CaliContainerIDs)
                {
                    if (caliContainerID == id)
                    {
                        // A detail is eligible when it is not dot proof, or the printer supports
                        // dot proof, or the detail also supports contone. The first eligible
                        // detail is kept as a fallback without a version check. From the second
                        // on, the first whose version equals the input's is returned at once.
                        // Example: eligible A v1, B v2, C v2 with input v2 gives B; with input v1
                        // it gives A.
                        if (stdDetail.ProofStyle != (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof || isDotProofSuportedByPrinter || stdDetail.IsContoneSupported)
                        {
                            if (outStdDetailID.Equals(Guid.Empty))
                            {
                                outStdDetailID = stdDetail.ID;
                                continue;
                            }
                            else
                            {
                                if (stdDetail.Version.Equals(version))
                                {
                                    outStdDetailID = stdDetail.ID;
                                    return QuarorioResultFactory.GetSuccess();
                                }
                            }
                        }
                    }
                }
            }

            // When no detail was eligible the ID is still empty and an error is returned.
            if (!outStdDetailID.Equals(Guid.Empty))
                return QuarorioResultFactory.GetSuccess();

            return QuarorioResultFactory.GetErrorFromException(new ArgumentOutOfRangeException("No standard detail found"));
        }

        #endregion        
    }
}
