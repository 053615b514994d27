/*
 * Completes the job strips in a job tree by filling in their strip definitions and colour process
 * settings from the images they accompany. Start checks the job and hands it to
 * VisitChildPattern.VisitChild with this visitor. VisitJob first collects the job strips, the root
 * images (images placed directly in a frame), the custom standards of those images keyed in sorted
 * order, and the background channels of the job's calibration container. It then walks each frame,
 * and VisitFrame sends each job strip to VisitJobStrip. VisitJobStrip handles three cases: a strip
 * tied to a standard detail copies its parent image's standard, a proof strip without one takes
 * the next entry of the custom standards map, and a standardless strip gets an empty standard that
 * carries the job's calibration. Each proof strip removes an entry from that map, so the order in
 * which strips are visited decides which settings each one receives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.CPTypes.Types;

using StripCacheItem = QUARORIO.CPTypes.Types.StripCacheItem;

using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CacheStructure.Controllers.Base;
using System.Diagnostics;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CacheStructure.Image.Channel;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
    [Log("Strip")]
    sealed class JobStripsCompletionVisitor : VisitorBase<JobStripsCompletionVisitor>, IVisitorLauncher<IJob>
    {
        /// <summary>
        /// Contain all job strips where TypeOfStripProcessing equal to Proof or CaliOnProof
        /// </summary>
        private List<IJobStrip> _proofStrips = new List<IJobStrip>();

        /// <summary>
        /// Each element from collection that represents Cali strips contain strips where TypeOfStripProcessing is set to CaliOnly
        /// </summary>
        private List<IJobStrip> _caliStrips = new List<IJobStrip>();

        /// <summary>
        /// Images found directly under frames, gathered again on each VisitJob; VisitJobStrip looks
        /// up a parent image here by standard detail ID and uses the first entry when nothing
        /// matches.
        /// </summary>
        private List<IImage> _rootImages = new List<IImage>();
        /// <summary>
        /// The job given to the constructor; VisitJob collects strips and root images starting from
        /// this element, not from the job passed to it.
        /// </summary>
        private IJob _rootElement;
        private IMainPools _mainPools;        
        
        /// <summary>
        /// Rebuilt on each VisitJob from the root images;
        /// SyncJobStripCustomProofStandardFromRootImages reads and removes the lowest-keyed entry
        /// for each proof strip, so it shrinks as strips are processed.
        /// </summary>
        private SortedDictionary<int, IImage> _differentRootImagesCustomProofStandardsCollection;

        /// <summary>
        /// Starts as an empty channel set and is replaced in VisitJob only when the job's
        /// calibration container yields channels; standardless strips get a new BackgroundChannels
        /// built from it.
        /// </summary>
        private IBackgroundChannels _backgroundChannelsFromJobsCali = new BackgroundChannels();

        /// <summary>
        /// Requires a non-null job whose concrete type is Job and non-null pools, and throws
        /// otherwise, so the later casts and lookups on these fields can rely on them.
        /// </summary>
        public JobStripsCompletionVisitor(IJob jobRoot, IMainPools mainPools)
        {
            
            if (jobRoot == null || mainPools == null)
                throw new ArgumentNullException();

            if (!(jobRoot is Job))
                throw new ArgumentException();

            if (jobRoot == null)
                throw new ArgumentException();

            _rootElement = jobRoot;
            _mainPools = mainPools;                        
        }

        /// <summary>
        /// Bad input is reported as an error result rather than thrown: a null job, a job that is
        /// not IVisited, or one that is not a concrete Job each return a failure before any
        /// visiting starts.
        /// </summary>
        public IQuarorioResult Start(IJob job)
        {
            Trace(TraceLevels.Verbose, ".Start()");

            if (job == null)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame Element"));

            if (!(job is IVisited))
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Visitor interface"));

            if (!(job is Job))
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame interface"));

            return VisitChildPattern.VisitChild(this, job);
        }
        public override IQuarorioResult VisitJob(Job job)
        {
            try
            {
                Trace(TraceLevels.Verbose, ".VisitFrame()");
                QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.JobStripsCreationFrameVisitor);
                QuarorioResultFactory.GetError(QuarorioResultType.UnknownError);

                // Clearing first means a repeated visit starts from empty lists instead of
                // appending the same strips and images a second time.
                _proofStrips.Clear();
                _caliStrips.Clear();
                FindJobStrips(_rootElement, ref _proofStrips, ref _caliStrips);

                _rootImages.Clear();
                FindRootImages(_rootElement, ref _rootImages);

                // The map must be built after the root images are collected, since it is derived
                // from them and later consumed one entry per proof strip.
                _differentRootImagesCustomProofStandardsCollection = JobStripsCreationVisitor.GetListOfDifferentCustomStandardsForRootImages(ref _rootImages);

                // Guid.Empty means the job has no calibration container; in that case, or when no
                // channels come back, the default empty set stays in place.
                if (job.ColorProcess.CaliContainerID != Guid.Empty)
                {
                    IBackgroundChannels channels = ChannelHelper.GetBackgroundChannelsFromCali(_mainPools.CaliContainers.Get(job.ColorProcess.CaliContainerID));
                    if (channels != null)
                        _backgroundChannelsFromJobsCali = channels;
                }

                // Only Frame children of the job are walked. Results from VisitFrame are not
                // inspected, and any exception raised while walking, including one from strip
                // processing, is turned into an error result by the catch below.
                foreach (IJobElement element in job.ReadOnlyChildsList)
                {
                   if(element is Frame)
                        VisitFrame((Frame)element);
                }
                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }
        /// <summary>
        /// IImage is tested before ILabel, IStrip and IJobStrip, so an element that implements more
        /// than one of these goes only to the first matching branch.
        /// </summary>
        public override IQuarorioResult VisitFrame(Frame frame)
        {
            
            foreach (IJobElement childElement in frame.ReadOnlyChildsList)
            {
                if (childElement is IImage)
                    VisitImage((ImageDef)childElement);
                else if (childElement is ILabel)
                    VisitLabel((Label)childElement);
                else if (childElement is IStrip)
                    VisitStrip((Strip)childElement);
                else if (childElement is IJobStrip)
                    VisitJobStrip((JobStrip)childElement);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Each child is cast to Job and visited in turn; every VisitJob call collects its strips
        /// and images again from the constructor's job.
        /// </summary>
        public override IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            foreach (IJobElement childElement in jobRoot.ReadOnlyChildsList)
            {
                VisitJob((Job)childElement);
            }
            return QuarorioResultFactory.GetSuccess();
        }

       
        
        /// <summary>
        /// Sets up strip data and colour settings for one job strip. The first branch that matches
        /// wins: standard-detail strips return after copying their parent's standard, custom proof
        /// strips return after syncing from the custom standards map, and only the remaining strips
        /// reach SyncReflector.
        /// </summary>
        public override IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            //From master detail

            IImage parent = null; 
            // Picks the parent image with the same standard detail ID, else the first root image.
            // Example: root images carry details A and B; a strip with B gets the second image, a
            // strip with C gets the first.
            if(jobStrip.ColorProcess.StandardDetailID != Guid.Empty)
            {
               parent = _rootImages.Find(i => i.ColorProcess.StandardDetailID == jobStrip.ColorProcess.StandardDetailID);
               if(parent == null)
                   parent = _rootImages[0];

               // Only strips without a default type are given the standard's default control
               // strip. It is looked up by name for the strip's measurement device, and its name,
               // ID and type are copied onto the strip.
               if (jobStrip.StripDefaultType == StripDefaultType.None)
               {
                   Guid standardID;
                   if ((_mainPools.StdPool.GetStandardIDForStdDetail(jobStrip.ColorProcess.StandardDetailID, out standardID).Succeeded))
                   {
                       var std = _mainPools.StdPool.GetStandard(standardID);
                       if ((std != null) && !string.IsNullOrEmpty(std.DefaultControlStrip))
                       {
                           var s = _mainPools.StripPool.GetStripByName(std.DefaultControlStrip, jobStrip.MeasurementDevice);
                           if (s != null)
                           {
                               jobStrip.Name = s.Name;
                               jobStrip.StripTypeID = s.ID;
                               jobStrip.TypeOfStrip = s.Type;
                           }
                       }
                   }
               }
            }

            // StripVisitor runs for every job strip; parent stays null when the strip has no
            // standard detail.
            StripVisitor stripVisitor = new StripVisitor(_mainPools.StripPool, _mainPools.Units, parent);
            stripVisitor.VisitJobStrip(jobStrip);


           

            // Because this branch needs a non-empty standard detail on the strip, parent was
            // assigned above. A new standard replaces the strip's colour process: it is loaded
            // from the parent's standard detail, or marked Custom when the parent has none, and a
            // load failure is returned at once.
            if (jobStrip.TypeOfStrip != StripType.Standardless && (jobStrip.ColorProcess.StandardDetailID != Guid.Empty))
            {
                IColorProcessStandard colorProcessStandard = new QUARORIO.CP.Standard.ColorProcessStandard();
                IBackgroundChannels channels;

                if (parent.ColorProcess.StandardDetailID != Guid.Empty)
                {
                    IQuarorioResult result = colorProcessStandard.SetFromStandardDetail(_mainPools.StdPool, parent.ColorProcess.StandardDetailID, null);
                    if (!result.Succeeded)
                        return result;

                }
                else
                    colorProcessStandard.TypeOfStandardDefinition = StandardType.Custom;

                jobStrip.ColorProcess = colorProcessStandard;
                // For MXN profiles the output profile always comes from the parent. Contone and
                // dot proof profiles are overwritten when the parent has a standard detail;
                // otherwise only empty ones are filled from the parent.
                if (jobStrip.ColorProcess.TypeOfProfile == ProfileType.MxnProfile)
                {
                    (jobStrip.ColorProcess.UsedProfile as IMXN).OutputProfile = (parent.ColorProcess.UsedProfile as IMXN).OutputProfile;
                    IColorProcessStandard parentColorProcess = parent.ColorProcess;
                    IMXN mxnProfile = parentColorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxnProfile) as IMXN;
                    IMXN mxnProfileStripProfileInUse =
                        jobStrip.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxnProfile) as IMXN;
                    if (parentColorProcess.StandardDetailID != Guid.Empty)
                    {
                        mxnProfileStripProfileInUse.ContoneProfile = mxnProfile.ContoneProfile;
                        mxnProfileStripProfileInUse.DotProofProfile = mxnProfile.DotProofProfile;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(mxnProfileStripProfileInUse.ContoneProfile))
                            mxnProfileStripProfileInUse.ContoneProfile = mxnProfile.ContoneProfile;

                        if (string.IsNullOrEmpty(mxnProfileStripProfileInUse.DotProofProfile))
                            mxnProfileStripProfileInUse.DotProofProfile = mxnProfile.DotProofProfile;
                    }
                }
                // Descreening is passed on from the parent only to one-bit strips; other strips
                // keep the proof type of the new standard.
                if (jobStrip.IsOneBit && parent.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.Descreening)
                {
                   jobStrip.ColorProcess.ProofType = (int)global::QUARORIO.CPTypes.Types.OneBitProofType.Descreening;
                }

                // The parent's background channels are copied onto the strip, and a failure is
                // only traced. The early return means this case never reaches SyncReflector.
                channels = parent.BackgroundChannels;
                System.Diagnostics.Trace.WriteLineIf(!jobStrip.BackgroundChannels.SetBackgroundChannelsFromSource(channels).Succeeded, "Unable to remove channels");
                return QuarorioResultFactory.GetSuccess();
            }

            // Proof strips without a standard detail take their settings from the next custom
            // standard of the root images.
            if (jobStrip.TypeOfStrip == StripType.Proof && jobStrip.ColorProcess.StandardDetailID == Guid.Empty)
            {
                SyncJobStripCustomProofStandardFromRootImages(jobStrip);
                // After syncing, Descreening is turned into DotProof for strips that are not
                // one-bit, the same rule the standard-detail case applies.
                if (jobStrip.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.Descreening && !jobStrip.IsOneBit)
                {
                    jobStrip.ColorProcess.ProofType = (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof;
                }
                return QuarorioResultFactory.GetSuccess();
            }

            // Standardless strips get a fresh standard loaded with an empty detail ID. Its MX
            // contone profile is set to the job's calibration, and its background channels are
            // copied from the job's calibration container.
            if (jobStrip.TypeOfStrip == StripType.Standardless)
            {
                IColorProcessStandard color = new ColorProcessStandard();
                IQuarorioResult result = color.SetFromStandardDetail(_mainPools.StdPool, Guid.Empty, null);
                if (!result.Succeeded)
                    return result;

                (color.Profiles.First(item => item.ProfileType == ProfileType.MxProfile) as IMX).ContoneProfile =
                    _rootElement.ColorProcess.Calibration;
                jobStrip.ColorProcess = color;

                jobStrip.BackgroundChannels = new BackgroundChannels(_backgroundChannelsFromJobsCali);
            }

            // Reached by standardless strips and by strips that match none of the cases above.
            QUARORIO.Caching.Controllers.SyncReflector.DoSync(jobStrip);
            return QuarorioResultFactory.GetSuccess();
        }

        //It is required that the first in the list to be passed as reference
        private void SyncJobStripCustomProofStandardFromRootImages(JobStrip jobStrip)
        {
            // With no entries left the strip keeps its own settings. Example: two proof strips and
            // a single entry mean only the first strip visited is synced.
            if (_differentRootImagesCustomProofStandardsCollection == null ||  _differentRootImagesCustomProofStandardsCollection.Count == 0)
                return;

            // A SortedDictionary enumerates keys in ascending order, so the lowest key is taken.
            // Example: with keys 1 and 3, the first proof strip gets entry 1 and the next gets
            // entry 3.
            SortedDictionary<int, IImage>.Enumerator enumerator = _differentRootImagesCustomProofStandardsCollection.GetEnumerator();
            enumerator.MoveNext(); //  move forward to get the first value from the collection
            int key = enumerator.Current.Key;
            IImage template = enumerator.Current.Value;
            // A null template returns before Remove, so the same entry is met again by every later
            // proof strip.
            if (template == null)
                return;
            _differentRootImagesCustomProofStandardsCollection.Remove(key);

            // All the listed ICC settings are copied over the strip's own values, with no check
            // for empty ones.
            IColorProcessStandard standardFromMasterDetail = template.ColorProcess;
            // static color process settings from "socked" values
            IICC iccProfile =
            standardFromMasterDetail.Profiles.First(item => item.ProfileType == ProfileType.ICCProfile) as IICC;
            IICC iccProfileStripProfileInUse =
                jobStrip.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.ICCProfile) as IICC;
            iccProfileStripProfileInUse.Engine = iccProfile.Engine;
            iccProfileStripProfileInUse.InputProfile = iccProfile.InputProfile;
            iccProfileStripProfileInUse.InUse = iccProfile.InUse;
            iccProfileStripProfileInUse.OutputProfile = iccProfile.OutputProfile;
            iccProfileStripProfileInUse.RenderingIntent = iccProfile.RenderingIntent;
            iccProfileStripProfileInUse.UseEmbeddedICC = iccProfile.UseEmbeddedICC;

            IMX mxProfile = standardFromMasterDetail.Profiles.First(item => item.ProfileType == ProfileType.MxProfile) as IMX;
            IMX mxProfileStripProfileInUse =
            jobStrip.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxProfile) as IMX;
            // Same rule as the MXN block: a template tied to a standard detail overwrites both
            // profiles, while a custom template only fills the strip's empty ones.
            if (standardFromMasterDetail.StandardDetailID != Guid.Empty)
            {
                mxProfileStripProfileInUse.ContoneProfile = mxProfile.ContoneProfile;
                mxProfileStripProfileInUse.DotProofProfile = mxProfile.DotProofProfile;
            }
            else
            {
                if (String.IsNullOrEmpty(mxProfileStripProfileInUse.ContoneProfile))
                    mxProfileStripProfileInUse.ContoneProfile = mxProfile.ContoneProfile;

                if (String.IsNullOrEmpty(mxProfileStripProfileInUse.DotProofProfile))
                    mxProfileStripProfileInUse.DotProofProfile = mxProfile.DotProofProfile;
            }

            // The characterization profile and InUse flag are always taken from the template,
            // whatever the branch above did.
            mxProfileStripProfileInUse.ICCCharacterizationProfile = mxProfile.ICCCharacterizationProfile;
            mxProfileStripProfileInUse.InUse = mxProfile.InUse;

            IMXN mxnProfile =
            standardFromMasterDetail.Profiles.First(item => item.ProfileType == ProfileType.MxnProfile) as IMXN;
            IMXN mxnProfileStripProfileInUse =
                jobStrip.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxnProfile) as IMXN;
            if (standardFromMasterDetail.StandardDetailID != Guid.Empty)
            {
                mxnProfileStripProfileInUse.ContoneProfile = mxnProfile.ContoneProfile;
                mxnProfileStripProfileInUse.DotProofProfile = mxnProfile.DotProofProfile;
            }
            else
            {
                if (String.IsNullOrEmpty(mxnProfileStripProfileInUse.ContoneProfile))
                    mxnProfileStripProfileInUse.ContoneProfile = mxnProfile.ContoneProfile;

                if (String.IsNullOrEmpty(mxnProfileStripProfileInUse.DotProofProfile))
                    mxnProfileStripProfileInUse.DotProofProfile = mxnProfile.DotProofProfile;
            }
            mxnProfileStripProfileInUse.ICCCharacterizationProfile = mxnProfile.ICCCharacterizationProfile;
            mxnProfileStripProfileInUse.OutputProfile = mxnProfile.OutputProfile;
            mxnProfileStripProfileInUse.InUse = mxnProfile.InUse;

            // Proof type, standard name and profile type are copied last, so they always reflect
            // the template.
            jobStrip.ColorProcess.ProofType = standardFromMasterDetail.ProofType;
            jobStrip.ColorProcess.StandardName = standardFromMasterDetail.StandardName;
            jobStrip.ColorProcess.TypeOfProfile = standardFromMasterDetail.TypeOfProfile;

            // A failure to copy the template's background channels is only traced; the strip keeps
            // whatever channels it had.
            System.Diagnostics.Trace.WriteLineIf(!jobStrip.BackgroundChannels.SetBackgroundChannelsFromSource(template.BackgroundChannels).Succeeded, "Unable to remove channels");

         
       }
        
        /// <summary>
        /// Depth-first walk over the whole tree that appends to the lists it is given. A strip goes
        /// to the proof list for Proof or CaliOnProof and to the cali list for CaliOnly. An element
        /// that has children is searched further even when it is itself a strip.
        /// </summary>
        void FindJobStrips(IChilds parentJobElement, ref List<IJobStrip> proofStrips, ref List<IJobStrip> caliStrips)
        {
            foreach (IJobElement curElement in parentJobElement.ReadOnlyChildsList)
            {
                if (curElement is IJobStrip)
                {
                    IJobStrip jobStrip = (IJobStrip)curElement;

                    //who need load proof profile
                    if (jobStrip.TypeOfStripProcessing == StripProcessingType.Proof ||
                        jobStrip.TypeOfStripProcessing == StripProcessingType.CaliOnProof)
                    {
                        proofStrips.Add(jobStrip);
                    }
                    //who need load only Cali profile
                    if (jobStrip.TypeOfStripProcessing == StripProcessingType.CaliOnly)
                    {
                        caliStrips.Add(jobStrip);
                    }
                }

                if (curElement is IChilds)
                    FindJobStrips((IChilds)curElement, ref proofStrips, ref caliStrips);
            }
        }


        /// <summary>
        /// Collects only the images that sit directly in a frame; the frame's children are not
        /// searched deeper. Containers that are not frames are searched recursively, so a frame
        /// inside a group is found, but an image inside a sub-container of a frame is not.
        /// </summary>
        void FindRootImages(IChilds parentJobElement, ref List<IImage> rootImages)
        {
            foreach (IJobElement curElement in parentJobElement.ReadOnlyChildsList)
            {
                if (curElement is IFrame)
                {
                    foreach (IJobElement curElement2 in ((IChilds)curElement).ReadOnlyChildsList)
                    {
                        if (curElement2 is IImage)
                            rootImages.Add((IImage)curElement2);
                    }
                }
                else
                    if (curElement is IChilds)
                        FindRootImages((IChilds)curElement, ref rootImages);
            }
        }
        /// <summary>
        /// Function will return Guid.Emptly, if unit doesn't exist
        /// </summary>
        Guid GetUnitIDFromString(string strUnit)
        {
            // Enum.Parse here is case-sensitive and also accepts numeric strings such as "2".
            // Unknown names, empty text and null all end in the catch and leave the value at
            // Unknown.
            var enumUnit = LengthUnit.Unknown;
            try
            {
                enumUnit =
                    (LengthUnit) Enum.Parse(typeof (LengthUnit), strUnit);
            }
            catch (Exception)
            {
                
            }
            return _mainPools.Units.GetLengthUnitID(enumUnit);
        }
    }
}
