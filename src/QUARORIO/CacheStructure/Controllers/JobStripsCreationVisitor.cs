/*
 * Reconciles the job strips in a job tree with the colour setups of the images placed in its
 * frames. Start checks the job and dispatches it through VisitChildPattern; VisitJob then scans
 * the root job for proof strips, calibration strips and frame images. Depending on whether the
 * root colour process names a calibration container, it runs one of the routines that remove stale
 * strips and add new ones through JobManager. All scans and edits act on the root passed to the
 * constructor, with standards and strip definitions looked up in the main pools. After an attempt
 * to add a strip, a sync pair for the visited job is kept, which AddSyncItemPairs hands to the
 * caller afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.JobTemplate;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Globals;
using System.Diagnostics;
using System.IO;
using QUARORIO.CP.Standard;
using QUARORIO.CP.Proxy;
using QUARORIO.Caching.Managers;
using QUARORIO.Caching.Controllers;
namespace QUARORIO.CacheStructure.Controllers
{
    /// <summary>
    /// The strip and image lists are cleared and refilled on each VisitJob call, while _syncPair,
    /// once set, is never cleared for the life of the instance.
    /// </summary>
    class JobStripsCreationVisitor : IVisitorLauncher<IJob>, IVisitor, ISyncVisitor
    {
        /// <summary>
        /// Root that every scan and every JobManager add or remove works on; the constructor only
        /// accepts a caching Job instance here.
        /// </summary>
        private IJob m_rootElement;
        /// <summary>
        /// Holds both JobStandardStrip and LiveProof strips found under the root, in depth-first
        /// order; positions in this list are the indexes that CompareImageWithJobProofStrip
        /// records.
        /// </summary>
        private List<IJobStrip> m_proofStrips = new List<IJobStrip>();
        /// <summary>
        /// CaliControl strips found under the root; VisitJob only checks whether it is empty.
        /// </summary>
        private List<IJobStrip> m_caliStrips = new List<IJobStrip>();
        /// <summary>
        /// Only images that sit directly inside a frame, as collected by FindRootImages.
        /// </summary>
        private List<IImage> m_rootImages = new List<IImage>();
        private IMainPools _mainPools;
        private string _sDefJobElementsXml = string.Empty;
        /// <summary>
        /// Created lazily with the visited job and null on an attempted strip add; while it is
        /// null, AddSyncItemPairs adds nothing.
        /// </summary>
        private SyncItemPair _syncPair;
        private ScaleOption _defaultScaleType;
        /// <summary>
        /// Both null checks raise ArgumentNullException without a parameter name, and a root of any
        /// IJob type other than the caching Job raises ArgumentException. The XML string is passed
        /// to every AddJobStripToJob call, and the scale option to every JobManager call.
        /// </summary>
        public JobStripsCreationVisitor(IJob jobRoot, IMainPools mainPools, string sDefJobElementsXml, ScaleOption defaultScaleType)
        {
            if (jobRoot == null || mainPools == null)
            {
                throw new ArgumentNullException();
            }
            if (!(jobRoot is QUARORIO.Caching.JobElements.Job))
            {
                throw new ArgumentException();
            }
            m_rootElement = jobRoot;
            _mainPools = mainPools;
            _sDefJobElementsXml = sDefJobElementsXml;
            _defaultScaleType = defaultScaleType;
        }
        /// <summary>
        /// Unlike the constructor, this method reports bad input as an error result rather than
        /// throwing; each check wraps a NullReferenceException naming what failed, even when the
        /// job is only of the wrong type.
        /// </summary>
        public IQuarorioResult Start(IJob job)
        {
            // The trace line is written only when the switch level equals Info exactly, so a
            // Verbose level does not write it.
            if (CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info)
                Trace.WriteLineIf(true, this.ToString() + ".Start()");
            if (job == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame Element"));
            }
            if (!(job is IVisited))
            {

                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Visitor interface"));
            }
            if (!(job is QUARORIO.Caching.JobElements.Job))
            {

                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame interface"));
            }
            // The outcome of the dispatch through VisitChildPattern is returned to the caller.
            return VisitChildPattern.VisitChild(this, job);
        }
        /// <summary>
        /// Exceptions thrown by any routine below, including profile lookups in
        /// CompareImageWithJobProofStrip, are caught at the end and returned as an error result.
        /// </summary>
        public IQuarorioResult VisitJob(QUARORIO.Caching.JobElements.Job job)
        {
            try
            {
                if (CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info)
                   Trace.WriteLineIf(true, this.ToString() + ".VisitFrame()");
                // The lists are cleared first because FindJobStrips and FindRootImages only
                // append. Scanning starts at m_rootElement, not at the job argument.
                m_proofStrips.Clear();
                m_caliStrips.Clear();

                FindJobStrips(m_rootElement, ref m_proofStrips, ref m_caliStrips);
                m_rootImages.Clear();
                FindRootImages(m_rootElement, ref m_rootImages);
                List<QUARORIO.Interfaces.QuarorioResult.IQuarorioResult> results = new List<QUARORIO.Interfaces.QuarorioResult.IQuarorioResult>();
                // With a calibration container only the proof strip reconciliation runs. Without
                // one, the proof strips are replaced by a single live proof strip and,
                // independently, calibration strips are removed, so both of those branches can run
                // in one visit. A failure in any branch stops the visit with a custom error that
                // nests the inner result.
                if (m_proofStrips.Count > 0 && m_rootElement.ColorProcess.CaliContainerID != Guid.Empty)
                {
                    IQuarorioResult innerResult = VisitJobForProofStrip(job);
                    if (!innerResult.Succeeded)
                    {
                        IQuarorioResult res = QuarorioResultFactory.GetCustomError(Resources.JobStripsCreationFrameVisitor);
                        res.NestedResults.Add(innerResult);
                        return res;
                    }

                    results.AddRange(innerResult.NestedResults);
                }
                if (m_proofStrips.Count > 0 && m_rootElement.ColorProcess.CaliContainerID == Guid.Empty)
                {
                    IQuarorioResult innerResult = VisitJobForProofStripWithCustomCali(job);
                    if (!innerResult.Succeeded)
                    {
                        var res = QuarorioResultFactory.GetCustomError(Resources.JobStripsCreationFrameVisitor);
                        res.NestedResults.Add(innerResult);
                        return res;
                    }
                    results.AddRange(innerResult.NestedResults);
                }
                // m_caliStrips is still the list from the scan above here, since
                // VisitJobForProofStripWithCustomCali does not rescan.
                if (m_caliStrips.Count > 0 && m_rootElement.ColorProcess.CaliContainerID == Guid.Empty)
                {
                    IQuarorioResult innerResult = VisitJobForCaliStrip();
                    if (!innerResult.Succeeded)
                    {
                        var res = QuarorioResultFactory.GetCustomError(Resources.JobStripsCreationFrameVisitor);
                        res.NestedResults.Add(innerResult);
                        return res;
                    }
                    results.AddRange(innerResult.NestedResults);
                }
                // The results of the child visits are not checked.
                foreach (var jobChild in job.ReadOnlyChildsList)
                {
                    QUARORIO.Caching.Interfaces.IVisitor visitor = this;
                    IJobElement jobElement = (IJobElement)jobChild;
                    VisitChildPattern.VisitChild(visitor, jobElement);
                }

                // Runs only after all strip edits of the branches above have been made.
                SyncReflector.DoSync(job);

                // Each collected nested result, such as the warnings from the branches, is copied
                // into a fresh success result, so the top-level result is a success even when it
                // carries warnings.
                IQuarorioResult result = QuarorioResultFactory.GetSuccess();
                results.ForEach(s =>
                {
                    result.NestedResults.Add(QuarorioResultFactory.GetResult(s));
                });
                return result;
            }
            catch (Exception ex)
            {
                // No rollback happens here: strips removed or added before the exception stay as
                // they are.
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }
        /// <summary>
        /// Removes all live proof strips, keeps the job proof strips whose colour setup still
        /// matches an image, and then adds one job proof strip for each image standard that is
        /// still uncovered. The caller guarantees that m_proofStrips is not empty; m_rootImages
        /// may be empty.
        /// </summary>
        private IQuarorioResult VisitJobForProofStrip(QUARORIO.Caching.JobElements.Job job)
        {


            // tmpRoot is a local passed by ref to the JobManager calls and reset to m_rootElement
            // before later calls, so the field itself is never reassigned.
            IJobElement tmpRoot = this.m_rootElement;
            // m_proofStrips is not refreshed after this removal, so it still lists the live proof
            // strips until the rescan further down.
            IQuarorioResult innerRes = JobManager.RemoveJobStripFromJob(StripProcessingType.LiveProof,
                                                                   Guid.Empty,
                                                                   this._mainPools.StdPool,
                                                                   ref tmpRoot, this._defaultScaleType);
            if (!innerRes.Succeeded)
            {
                return innerRes;
            }
            // Keys may include Guid.Empty, for images whose colour setup has no standard detail.
            Dictionary<Guid, QUARORIO.CPTypes.ColorProcessing.IColorProcessStandard> colorProcessStdsDictionary = new Dictionary<Guid, QUARORIO.CPTypes.ColorProcessing.IColorProcessStandard>();
            // The dictionary keeps the first image's colour process for each StandardDetailID.
            foreach (IImage img in this.m_rootImages)
            {
                if (!colorProcessStdsDictionary.ContainsKey(img.ColorProcess.StandardDetailID))
                {
                    colorProcessStdsDictionary.Add(img.ColorProcess.StandardDetailID, img.ColorProcess);
                }
            }
            // Collects indexes into m_proofStrips of strips whose colour setup matches an image;
            // every strip not listed here is removed below.
            List<int> indexOfAppropriateJobProofStripCollection = new List<int>();
            for (int i = 0; i < this.m_proofStrips.Count; i++)
            {
                // A strip tied to a standard detail is left unmatched when the standard or its
                // detail cannot be found, or when the detail has an MXN name or MXN profile.
                if (this.m_proofStrips[i].ColorProcess.StandardDetailID != Guid.Empty)
                {
                    Guid standardID;
                    this._mainPools.StdPool.GetStandardIDForStdDetail(this.m_proofStrips[i].ColorProcess.StandardDetailID,
                                                                    out standardID);
                    Standard standard = this._mainPools.StdPool.GetStandard(standardID);
                    if (standard == null)
                    {
                        continue;
                    }
                    QUARORIO.CP.Standard.StandardDetail stdDetail = standard.GetDetail(this.m_proofStrips[i].ColorProcess.StandardDetailID);
                    if (stdDetail == null || !string.IsNullOrEmpty(stdDetail.MXN) || !string.IsNullOrEmpty(stdDetail.MXNProfile))
                    {
                        continue;
                    }
                }

                // A custom strip is only considered when some image uses the same standard detail
                // and that standard names a default control strip the strip pool has for the
                // strip's measurement device.
                if (m_proofStrips[i].StripDefaultType == StripDefaultType.Custom && !colorProcessStdsDictionary.ContainsKey(m_proofStrips[i].ColorProcess.StandardDetailID))
                    continue;
                if (m_proofStrips[i].StripDefaultType == StripDefaultType.Custom)
                {
                    StripCacheItem defaultStrip = null;
                    Guid stdID;
                    if (this._mainPools.StdPool.GetStandardIDForStdDetail(this.m_proofStrips[i].ColorProcess.StandardDetailID, out stdID).Succeeded)
                    {
                        Standard standard = this._mainPools.StdPool.GetStandard(stdID);
                        if (standard != null && !String.IsNullOrEmpty(standard.DefaultControlStrip))
                        {
                            defaultStrip = this._mainPools.StripPool.GetStripByName(standard.DefaultControlStrip, this.m_proofStrips[i].MeasurementDevice);

                        }
                    }
                    if (defaultStrip == null)
                        continue;
                }
                // Image reference wedges and vignette wedges are never matched, so they are always
                // removed below.
                if (m_proofStrips[i].TypeOfStrip != StripType.CMYKContoneWedgeImageRef && m_proofStrips[i].TypeOfStrip != StripType.SpotColorWedgeImageRef && m_proofStrips[i].TypeOfStrip != StripType.VignetteWedge && colorProcessStdsDictionary.ContainsKey(m_proofStrips[i].ColorProcess.StandardDetailID))
                {
                    CompareImageWithJobProofStrip(colorProcessStdsDictionary, indexOfAppropriateJobProofStripCollection, i);
                }
            }
            // Removal uses the indexes computed against the list as it was before any removal.
            innerRes = RemoveUnneccesaryJobProofStrips(ref tmpRoot, indexOfAppropriateJobProofStripCollection);
            if (!innerRes.Succeeded)
            {
                return innerRes;
            }
            // The first strip of the original list is the template for every strip added below and
            // is taken before the list is cleared and rescanned; the list is non-empty because
            // VisitJob only calls this method when it has proof strips.
            IJobStrip jobStripTemplate = this.m_proofStrips[0];
            this.m_proofStrips.Clear();
            this.m_caliStrips.Clear();
            // The rescan makes the detail IDs collected next reflect only the strips still in the
            // job.
            FindJobStrips(this.m_rootElement, ref this.m_proofStrips, ref this.m_caliStrips);
            List<Guid> colorProcessStdsInProofStripsCollection = new List<Guid>();
            foreach (IJobStrip js in this.m_proofStrips)
            {
                colorProcessStdsInProofStripsCollection.Add(js.ColorProcess.StandardDetailID);
            }
            // Shared across all images, so each standard detail gets at most one new strip in this
            // pass.
            IList<Guid> handledStds = new List<Guid>();
            // Stops at the first failed add; strips already added for earlier images stay in the
            // job.
            foreach (IImage currentImage in this.m_rootImages)
            {
                innerRes = this.AddUniqueNonCustomJobProofStrips(job, ref tmpRoot, jobStripTemplate, colorProcessStdsInProofStripsCollection,
                                                   handledStds, currentImage);
                if (!innerRes.Succeeded)
                {
                    return innerRes;
                }
            }
            // Images without a standard detail get one strip per distinct colour setup, in the
            // order the images were found.
            SortedDictionary<int, IImage> listOfDifferentCustomStandardsForRootImages = GetListOfDifferentCustomStandardsForRootImages(ref this.m_rootImages);
            if (listOfDifferentCustomStandardsForRootImages == null)
            {
                return QuarorioResultFactory.GetSuccess();
            }
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            foreach (int i in listOfDifferentCustomStandardsForRootImages.Keys)
            {

                QUARORIO.CPTypes.ColorProcessing.IColorProcessStandard cp = listOfDifferentCustomStandardsForRootImages[i].ColorProcess;
                // Every image returned above has an empty StandardDetailID, so this test holds for
                // all of them; a custom template or an MXN profile yields a warning instead of a
                // strip.
                if (cp.StandardDetailID == Guid.Empty)
                {
                    if (jobStripTemplate.StripDefaultType == StripDefaultType.Custom)
                    {
                        IQuarorioResult warningResult = QuarorioResultFactory.GetCustomWarning(
                            "JobStrip not added: No default strip for custom standard");
                        result.NestedResults.Add(warningResult);
                        continue;
                    }
                    else if (cp.TypeOfProfile == QUARORIO.CPTypes.ColorProcessing.ProfileType.MxnProfile)
                    {
                        IQuarorioResult warningResult = QuarorioResultFactory.GetCustomWarning(
                            "JobStrip not added: No default strip for MXN");
                        result.NestedResults.Add(warningResult);
                        continue;
                    }
                }
                // Each add starts again from m_rootElement because AddJobStripToJob receives the
                // root by ref.
                QUARORIO.Caching.Interfaces.IJobElement root = m_rootElement;
                innerRes = JobManager.AddJobStripToJob(StripProcessingType.JobStandardStrip,
                                             jobStripTemplate,
                                             _mainPools,
                                             cp,
                                             root.Layout.UnitID,
                                             JobTemplateIDs.DefaultJobTID,
                                             string.Empty,
                                             _sDefJobElementsXml,
                                             ref root, _defaultScaleType);
                // The sync pair is recorded before the result check, so a failed add still leaves
                // one in place.
                if (this._syncPair == null)
                {
                    this._syncPair = new SyncItemPair(job, null);
                }
                if (!innerRes.Succeeded)
                {
                    return innerRes;
                }
            }
            return result;
        }

        /// <summary>
        /// Used when the root has no calibration container: removes every live proof and job
        /// standard strip, whether or not it matches an image, then adds a single live proof strip
        /// modelled on the first proof strip with a new, empty ColorProcessStandard.
        /// </summary>
        private IQuarorioResult VisitJobForProofStripWithCustomCali(QUARORIO.Caching.JobElements.Job job)
        {
            IQuarorioResult innerRes;

            IJobElement tmpRoot = this.m_rootElement;
            innerRes = JobManager.RemoveJobStripFromJob(StripProcessingType.LiveProof,
                                                        Guid.Empty, this._mainPools.StdPool,
                                                        ref tmpRoot, this._defaultScaleType);
            if (!innerRes.Succeeded)
            {
                return innerRes;
            }

            innerRes = JobManager.RemoveJobStripFromJob(StripProcessingType.JobStandardStrip,
                                                        Guid.Empty, this._mainPools.StdPool,
                                                        ref tmpRoot, this._defaultScaleType);
            if (!innerRes.Succeeded)
            {
                return innerRes;
            }

            // Reset because the two removals received tmpRoot by ref.
            tmpRoot = this.m_rootElement;
            innerRes = JobManager.AddJobStripToJob(StripProcessingType.LiveProof,
                                                   this.m_proofStrips[0],
                                                   this._mainPools,
                                                   new ColorProcessStandard(),
                                                   tmpRoot.Layout.UnitID,
                                                   JobTemplateIDs.DefaultJobTID,
                                                   string.Empty,
                                                   this._sDefJobElementsXml,
                                                   ref tmpRoot, this._defaultScaleType);
            if (!innerRes.Succeeded)
            {
                return innerRes;
            }

            // Unlike the other add paths, the sync pair is recorded here only after a successful
            // add.
            if (this._syncPair == null)
            {
                this._syncPair = new SyncItemPair(job, null);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Only removes CaliControl strips; nothing is added, and the success result carries a
        /// warning that VisitJob passes on in its nested results.
        /// </summary>
        private IQuarorioResult VisitJobForCaliStrip()
        {
            IJobElement tmpRoot = this.m_rootElement;
            IQuarorioResult innerRes = JobManager.RemoveJobStripFromJob(StripProcessingType.CaliControl,
                                                                   Guid.Empty, this._mainPools.StdPool,
                                                                   ref tmpRoot, this._defaultScaleType);
            if (!innerRes.Succeeded)
            {
                return innerRes;
            }
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            result.NestedResults.Add(
                QuarorioResultFactory.GetCustomWarning("JobStrip not added: Cali strip added."));
            return result;
        }
        /// <summary>
        /// Adds at most one JobStandardStrip for the image's standard detail. The image is skipped
        /// when its detail ID is empty, already used by a remaining proof strip, or already handled
        /// in this pass. For example, two images sharing detail X when no strip has X produce one
        /// new strip, for the first image only. A skipped image still yields success.
        /// </summary>
        IQuarorioResult AddUniqueNonCustomJobProofStrips(QUARORIO.Caching.JobElements.Job job, ref IJobElement root, IJobStrip jobStripTemplate, List<Guid> colorProcessStdsInProofStripsCollection, IList<Guid> handledStds, IImage currentImage)
        {
            if (currentImage.ColorProcess.StandardDetailID != Guid.Empty && !colorProcessStdsInProofStripsCollection.Contains(currentImage.ColorProcess.StandardDetailID) &&
                !handledStds.Contains(currentImage.ColorProcess.StandardDetailID))
            {
                // Each check below can only clear addStrip, so every one of them must pass for a
                // strip to be added.
                bool addStrip = true;
                if (currentImage.ColorProcess.StandardDetailID != Guid.Empty)
                {
                    Guid standardID;
                    this._mainPools.StdPool.GetStandardIDForStdDetail(currentImage.ColorProcess.StandardDetailID,
                                                                    out standardID);
                    Standard standard = this._mainPools.StdPool.GetStandard(standardID);
                    if (standard == null)
                        addStrip = false;
                    else
                    {
                        QUARORIO.CP.Standard.StandardDetail stdDetail = standard.GetDetail(
                            currentImage.ColorProcess.StandardDetailID);
                        if (stdDetail == null)
                            addStrip = false;
                    }
                }

                // With a custom template, the image's standard must name a default control strip
                // that the strip pool has for the template's measurement device.
                if (jobStripTemplate.StripDefaultType == StripDefaultType.Custom)
                {
                    StripCacheItem defaultStrip = null;
                    Guid stdID;
                    if (this._mainPools.StdPool.GetStandardIDForStdDetail(currentImage.ColorProcess.StandardDetailID, out stdID).Succeeded)
                    {
                        Standard standard = this._mainPools.StdPool.GetStandard(stdID);
                        if (standard != null && !String.IsNullOrEmpty(standard.DefaultControlStrip))
                        {
                            defaultStrip = this._mainPools.StripPool.GetStripByName(standard.DefaultControlStrip, jobStripTemplate.MeasurementDevice);

                        }
                    }
                    if (defaultStrip == null)
                        addStrip = false;
                }
                // Image reference wedge templates never add a strip through this path.
                if (jobStripTemplate.TypeOfStrip == StripType.CMYKContoneWedgeImageRef ||
                    jobStripTemplate.TypeOfStrip == StripType.SpotColorWedgeImageRef)
                {
                    addStrip = false;
                }

                if (addStrip)
                {
                    // root is reset before the add because AddJobStripToJob receives it by ref;
                    // the caller's variable keeps whatever value it ends with.
                    root = this.m_rootElement;

                    IQuarorioResult innerRes = JobManager.AddJobStripToJob(StripProcessingType.JobStandardStrip,
                                                 jobStripTemplate,
                                                 _mainPools,
                                                 currentImage.ColorProcess,
                                                 root.Layout.UnitID,
                                                 JobTemplateIDs.DefaultJobTID,
                                                 string.Empty,
                                                 _sDefJobElementsXml,
                                                 ref root, _defaultScaleType);
                    if (this._syncPair == null)
                    {
                        this._syncPair = new SyncItemPair(job, null);
                    }
                    if (!innerRes.Succeeded)
                    {
                        return innerRes;
                    }
                    // Recorded only after a successful add, so a later image with the same detail
                    // ID is skipped.
                    handledStds.Add(currentImage.ColorProcess.StandardDetailID);
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }
        /// <summary>
        /// Removes each proof strip whose index is not in the matched list, and also matched strips
        /// with no standard detail; the custom-standard loop in VisitJobForProofStrip may add
        /// strips for such setups afterwards. Stops at the first failed removal and returns success
        /// when nothing needs removing.
        /// </summary>
        IQuarorioResult RemoveUnneccesaryJobProofStrips(ref IJobElement root, List<int> indexOfAppropriateJobProofStripCollection)
        {
            IQuarorioResult innerRes = QuarorioResultFactory.GetSuccess();
            // Walks the indexes from last to first; m_proofStrips itself is not changed here, so
            // every index stays valid.
            for (int i = this.m_proofStrips.Count - 1; i >= 0; i--)
            {
                if (!indexOfAppropriateJobProofStripCollection.Contains(i))
                {
                    root = this.m_rootElement;
                    innerRes = JobManager.RemoveJobStripFromJob(StripProcessingType.JobStandardStrip,
                                                                this.m_proofStrips[i].ID,
                                                                this._mainPools.StdPool,
                                                                 ref root, this._defaultScaleType);
                    if (!innerRes.Succeeded)
                    {
                        return innerRes;
                    }
                }
                else if (this.m_proofStrips[i].ColorProcess.StandardDetailID == Guid.Empty)
                {
                    root = this.m_rootElement;
                    innerRes = JobManager.RemoveJobStripFromJob(StripProcessingType.JobStandardStrip,
                                                                this.m_proofStrips[i].ID,
                                                                this._mainPools.StdPool,
                                                                 ref root, this._defaultScaleType);
                    if (!innerRes.Succeeded)
                    {
                        return innerRes;
                    }
                }
            }
            return innerRes;
        }
        /// <summary>
        /// Adds i to the matched list when the strip's colour setup equals that of the first image
        /// with the same standard detail. The caller must first check that the dictionary holds the
        /// strip's detail ID, or the lookup throws.
        /// </summary>
        void CompareImageWithJobProofStrip(Dictionary<Guid, QUARORIO.CPTypes.ColorProcessing.IColorProcessStandard> colorProcessStdsDictionary, List<int> indexOfAppropriateJobProofStripCollection, int i)
        {
            QUARORIO.CPTypes.ColorProcessing.IColorProcessStandard imageColorProcessCollection =
                colorProcessStdsDictionary[
                    this.m_proofStrips[i].ColorProcess.StandardDetailID];
            QUARORIO.CPTypes.ColorProcessing.IColorProcessStandard jobStripColorProcess =
                this.m_proofStrips[i].ColorProcess;
            // First throws when no profile of the requested type exists, and the as cast yields
            // null when that profile is of another type, which makes the property reads below
            // throw; VisitJob turns either into an error result.
            QUARORIO.CPTypes.ColorProcessing.IMX imxImageCP =
                imageColorProcessCollection.Profiles.First(item => (item.ProfileType ==
                                                  QUARORIO.CPTypes.ColorProcessing.ProfileType.MxProfile))
                                                   as
                                                  QUARORIO.CPTypes.ColorProcessing.IMX;
            QUARORIO.CPTypes.ColorProcessing.IMX imxJobstripCP =
                jobStripColorProcess.Profiles.First(item => (item.ProfileType ==
                                                  QUARORIO.CPTypes.ColorProcessing.ProfileType.MxProfile))
                                                   as
                                                  QUARORIO.CPTypes.ColorProcessing.IMX;

            QUARORIO.CPTypes.ColorProcessing.IICC iccImageCP =
                imageColorProcessCollection.Profiles.First(item => (item.ProfileType ==
                                                  QUARORIO.CPTypes.ColorProcessing.ProfileType.ICCProfile))
                                                   as
                                                  QUARORIO.CPTypes.ColorProcessing.IICC;
            QUARORIO.CPTypes.ColorProcessing.IICC iccJobstripCP =
                jobStripColorProcess.Profiles.First(item => (item.ProfileType ==
                                                  QUARORIO.CPTypes.ColorProcessing.ProfileType.ICCProfile))
                                                   as
                                                  QUARORIO.CPTypes.ColorProcessing.IICC;
            // Profile paths are compared by lower-cased file name only through GetProfile, so a
            // different folder or letter case still matches; every other field must be exactly
            // equal.
            if (GetProfile(iccImageCP.InputProfile) == GetProfile(iccJobstripCP.InputProfile)
                && iccImageCP.InUse == iccJobstripCP.InUse
                && GetProfile(iccImageCP.OutputProfile) == GetProfile(iccJobstripCP.OutputProfile)
                && iccImageCP.RenderingIntent == iccJobstripCP.RenderingIntent
                && iccImageCP.UseEmbeddedICC == iccJobstripCP.UseEmbeddedICC &&
                GetProfile(imxImageCP.ContoneProfile) == GetProfile(imxJobstripCP.ContoneProfile)
                && GetProfile(imxImageCP.DotProofProfile) == GetProfile(imxJobstripCP.DotProofProfile)
                && GetProfile(imxImageCP.ICCCharacterizationProfile) == GetProfile(imxJobstripCP.ICCCharacterizationProfile) && imxImageCP.InUse == imxJobstripCP.InUse
                && imageColorProcessCollection.ProofType == jobStripColorProcess.ProofType
                && imageColorProcessCollection.StandardDetailID == jobStripColorProcess.StandardDetailID
                && imageColorProcessCollection.StandardName == jobStripColorProcess.StandardName
                && imageColorProcessCollection.TypeOfProfile == jobStripColorProcess.TypeOfProfile)
            {
                indexOfAppropriateJobProofStripCollection.Add(i);
            }
        }
        /// <summary>
        /// Reduces a profile path to its lower-cased file name, for example "Profiles/Coated.ICC"
        /// becomes "coated.icc"; null or empty gives an empty string. The lowering uses the current
        /// culture.
        /// </summary>
        string GetProfile(string inputProfile)
        {
            if (string.IsNullOrEmpty(inputProfile))
            {
                return string.Empty;
            }
            else
            {
                return Path.GetFileName(inputProfile).ToLower();
            }
        }
        /// <summary>
        /// Frames, images, strips, labels and job strips are not changed by this visitor; these
        /// visits only report success.
        /// </summary>
        public IQuarorioResult VisitFrame(QUARORIO.Caching.JobElements.Frame frame)
        {
            return QuarorioResultFactory.GetSuccess();
        }
        public IQuarorioResult VisitImage(QUARORIO.Caching.JobElements.ImageDef image)
        {
            return QuarorioResultFactory.GetSuccess();
        }
        public IQuarorioResult VisitStrip(QUARORIO.Caching.JobElements.Strip strip)
        {
            return QuarorioResultFactory.GetSuccess();
        }
        public IQuarorioResult VisitLabel(QUARORIO.Caching.JobElements.Label label)
        {
            return QuarorioResultFactory.GetSuccess();
        }
        /// <summary>
        /// Visits each child of the job root, ignores the child results and always reports success.
        /// </summary>
        public IQuarorioResult VisitJobRoot(QUARORIO.Caching.JobElements.JobRoot jobRoot)
        {
            foreach (var jobChild in jobRoot.ReadOnlyChildsList)
            {
                QUARORIO.Caching.Interfaces.IVisitor visitor = this;
                IJobElement jobElement = (IJobElement)jobChild;
                VisitChildPattern.VisitChild(visitor, jobElement);
            }

            return QuarorioResultFactory.GetSuccess();
        }
        public IQuarorioResult VisitJobStrip(QUARORIO.Caching.JobElements.JobStrip jobStrip)
        {
            return QuarorioResultFactory.GetSuccess();
        }
        /// <summary>
        /// Depth-first walk that appends matching strips to the given lists; any child with
        /// children of its own is descended into, including a strip. Strips of other processing
        /// types are skipped.
        /// </summary>
        private void FindJobStrips(IChilds parentJobElement, ref List<IJobStrip> proofStrips, ref List<IJobStrip> caliStrips)
        {
            foreach (var childItem in parentJobElement.ReadOnlyChildsList)
            {
                if (childItem is IJobStrip)
                {
                    IJobStrip jobStrip = (IJobStrip)childItem;
                    if (jobStrip.TypeOfStripProcessing == StripProcessingType.JobStandardStrip ||
                        jobStrip.TypeOfStripProcessing == StripProcessingType.LiveProof)
                    {
                        proofStrips.Add(jobStrip);
                    }
                    if (jobStrip.TypeOfStripProcessing == StripProcessingType.CaliControl)
                    {
                        caliStrips.Add(jobStrip);
                    }

                }
                if (childItem is IChilds)
                {
                    FindJobStrips((IChilds)childItem, ref proofStrips, ref caliStrips);
                }
            }
        }
        /// <summary>
        /// Collects only images one level below each frame, without searching containers inside a
        /// frame, while any container that is not a frame is descended into.
        /// </summary>
        private void FindRootImages(IChilds parentJobElement, ref List<IImage> rootImages)
        {
            foreach (var childItem in parentJobElement.ReadOnlyChildsList)
            {
                if (childItem is IFrame)
                {
                    foreach (var frameChild in (childItem as IChilds).ReadOnlyChildsList)
                    {
                        if (frameChild is IImage)
                        {
                            rootImages.Add((IImage)frameChild);

                        }
                    }
                }
                else if (childItem is IChilds)
                {
                    FindRootImages((IChilds)childItem, ref rootImages);
                }
            }
        }
        /// <summary>
        /// Returns the images with no standard detail, keeping only the first of each group whose
        /// colour processes compare equal. Keys run 0, 1, 2 in the order found, so iteration keeps
        /// that order. The result is never null and is empty when no such image exists. Example:
        /// details [X, empty A, empty A2, empty B], where A2 compares equal to A, give {0: A, 1:
        /// B}.
        /// </summary>
        public static SortedDictionary<int, IImage> GetListOfDifferentCustomStandardsForRootImages(ref List<IImage> rootImages)
        {
            SortedDictionary<int, IImage> temp = new SortedDictionary<int, IImage>();
            int i = 0;
            int j = 0;
            // This loop only finds the first qualifying image and leaves j at its index, so the
            // second loop starts just after it.
            for (j = 0; j < rootImages.Count; j++)
            {
                if (rootImages[j].ColorProcess.StandardDetailID == Guid.Empty)
                {
                    temp.Add(i, rootImages[j]);
                    i++;
                    break;
                }
            }
            if (temp.Count == 0) return temp;
            for (int k = j + 1; k < rootImages.Count; k++)
            {
                if (rootImages[k].ColorProcess.StandardDetailID == Guid.Empty)
                {
                    // found stays true only when the image differs from every collected one;
                    // CompareTo returning 0 counts as equal.
                    bool found = true;
                    foreach (IImage v in temp.Values)
                    {
                        QUARORIO.CPTypes.ColorProcessing.IColorProcessStandard cp = v.ColorProcess;
                        if (cp.CompareTo(rootImages[k].ColorProcess) == 0)
                        {
                            found = false;
                            break;
                        }
                    }
                    if (found)
                    {
                        temp.Add(i, rootImages[k]);
                        i++;
                    }
                }
            }
            return temp;
        }


        /// <summary>
        /// Adds the recorded pair, if any, to the caller's list. Returns true when there is no pair
        /// and false only when the add throws.
        /// </summary>
        public bool AddSyncItemPairs(IList<SyncItemPair> syncList)
        {
            try
            {
                if (this._syncPair != null)
                {
                    syncList.Add(this._syncPair);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
