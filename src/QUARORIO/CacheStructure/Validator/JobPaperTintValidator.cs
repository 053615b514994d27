/*
 * Checks a job's paper tint settings and reports low-rank warnings into one PaperTint result
 * entry. Validate finds the job, either from the element itself or, for a frame, from its parent,
 * and adds a single result entry for it. It then runs two independent checks: whether the images
 * use differing standards while gapless paper tint is on, and, when paper tint simulation is off,
 * which images get a warning of their own, with a general warning as the fallback. The two error
 * classes fix group, rank, priority and description in their constructors. Validate returns the
 * success result unchanged; findings go only into valResults.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.Localized.Resources;
using ResourcesLocalized = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CacheStructure.Validator
{
    /// <summary>
    /// Low-rank warning that paper tint simulation is off for the job.
    /// </summary>
    [Serializable]
    class PaperTintError<T> : ErrorBase<T>
            where T : QUARORIO.Caching.Interfaces.IElement
    {
        /// <summary>
        /// The priority of 1 here, against 3 for the gapless warning, is the only ranking
        /// difference between the two warnings, since both are low rank in the PaperTint group.
        /// </summary>
        public PaperTintError(T item)
            : base(item)
        {
            _groupID = UpdateGroup.PaperTint;
            _msgRank = QUARORIO.UIErrorUpdater.MsgRank.low;
            _priority = 1;
            _item = item;
            _description = ResourcesLocalized.WarnMsg_JobPaperTintSimulation;
        }
    }

    /// <summary>
    /// Low-rank warning that gapless paper tint cannot be applied because images use different
    /// standards.
    /// </summary>
    [Serializable]
    class GaplessPaperTintWarning<T> : ErrorBase<T>
            where T : QUARORIO.Caching.Interfaces.IElement
    {
        public GaplessPaperTintWarning(T item)
            : base(item)
        {
            _groupID = UpdateGroup.PaperTint;
            _msgRank = QUARORIO.UIErrorUpdater.MsgRank.low;
            _priority = 3;
            _item = item;
            _description = ResourcesLocalized.WarnMsg_GaplessPaperTintNotUsed;
        }
    }

    class JobPaperTintValidator : IValidator<IJobElement>
    {
        /// <summary>
        /// One profile reader is shared by every lookup in Validate; each match is read from its
        /// OutParams straight after a successful GetProfileInfo call.
        /// </summary>
        private ProfileCOMInfo _profileInfo = CPTypes.WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
        
        public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            IQuarorioResult quarorioResult = QuarorioResultFactory.GetSuccess();
            // Only a job element itself yields a job here; every other element type leaves job
            // null at this point.
            IJob job = jobElement as IJob;
            
            // For a frame, the owning job's settings decide the checks, while the image scan below
            // still covers only the frame.
            if (job == null && jobElement is IFrame)
            {
                job = ProxyUtil.ExtractParent(jobElement) as IJob;

            }

            // An element that is neither a job nor a frame whose parent is a job adds no result
            // entry and gets plain success.
            if (job != null)
            {
                Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + "Validate()");
                // Both checks below add their warnings to this one entry, so at most one gapless
                // warning and any number of simulation warnings end up together.
                IValidatorResult<IJobElement> valRes = new ValidationResult<IJobElement>(job, UpdateGroup.PaperTint);
                valResults.Add(valRes);

                
                if (job.GaplessPaperTint)
                {
                    bool foundDiffs = false;

                    // The gapless check always scans the whole job tree, even when Validate was
                    // called for a single frame.
                    IList<IImage> jobImages = JobTreeFilter<IImage>.FilterJobTree(job);
                    // With zero or one image there is nothing to compare, so no warning.
                    if (jobImages.Count > 1)
                    {

                        // The first image seeds the reference values, so on the first pass it is
                        // compared with itself and never counts as a difference.
                        Guid? detailId = null;
                        string standardName = null;
                        foreach (var jobImage in jobImages)
                        {
                            if (detailId == null)
                            {
                                detailId = jobImage.ColorProcess.StandardDetailID;
                                standardName = jobImage.ColorProcess.StandardName;
                            }
                            
                            // Example: if image A has detail X and standard "S1" and image B has
                            // detail X and standard "S2", the IDs match but the names differ, so a
                            // warning follows. If X is Guid.Empty, names are ignored and only the
                            // detail IDs are compared.
                            if (detailId != jobImage.ColorProcess.StandardDetailID)
                            {
                                foundDiffs = true;
                                break;
                            }
                            else if (detailId != Guid.Empty && standardName != jobImage.ColorProcess.StandardName)
                            {
                                foundDiffs = true;
                                break;
                            }
                        }

                        // The loop stops at the first difference, so one warning stands for the
                        // whole job however many images differ.
                        if (foundDiffs)
                        {
                            GaplessPaperTintWarning<IJobElement> gpe = new GaplessPaperTintWarning<IJobElement>(job);
                            valRes.errors.Add(gpe);
                        }
                    }
                }

                
                // With simulation off, each proof-profile image, or Pantone channel found in an
                // internal profile's colors, gets its own warning; the general warning appears
                // only if none of those did.
                if (!job.PaperTintSimulation)
                {
                    // This flag is set by any image-specific warning of either kind and stops the
                    // general warning further down.
                    bool framesWithChannelsWarned = false;
                    foreach (var image in JobTreeFilter<IImage>.FilterJobTree(jobElement))
                    {
                        // An image with a proof profile gets a PaperTintError whose description
                        // names that image, and its channels are not examined.
                        if (ProfileType.ProofProfile == image.ColorProcess.UsedProfile.ProfileType)
                        {
                            PaperTintError<IJobElement> pte = new PaperTintError<IJobElement>(jobElement);
                            
                            pte.Rank = QUARORIO.UIErrorUpdater.MsgRank.low;
                            pte.Description = string.Format(ResourcesLocalized.WarningMsg_Channel_RemovePapertintForOpenColorIgnored, image.Name);
                            valRes.errors.Add(pte);
                            framesWithChannelsWarned = true;
                        }
                        else
                        {
                            foreach (var channel in image.Channels)
                            {
                                // All three conditions must hold for a channel to be checked
                                // against the internal profile's color list.
                                if (channel.Enabled && SpotDbType.Pantone == channel.ColorDefinition.SpotColorDbType && image.ColorProcess.UsedProfile.ProfileType == ProfileType.InternalProfile)
                                {
                                    IMX internalProfile = image.ColorProcess.UsedProfile as IMX;
                                    // Dot proofs use the dot proof profile, all others the contone
                                    // profile.
                                    string profile = ((int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof == image.ColorProcess.ProofType) ? 
                                                        internalProfile.DotProofProfile : internalProfile.ContoneProfile;
                                    // If the profile information cannot be read, that channel
                                    // yields no warning and does not set the flag.
                                    if (_profileInfo.GetProfileInfo(profile))
                                    {
                                        //if channel color is part of the profile colors, report warning
                                        if (_profileInfo.OutParams.ProfileColorsCollection.Values.Contains("devu::" + channel.ColorDefinition.ColorName))
                                        {
                                            // The warning is added once per matching channel, so
                                            // an image with two such Pantone channels gets two
                                            // entries.
                                            ChannelError<IJobElement> ce = new ChannelError<IJobElement>(jobElement);
                                            ce.Rank = QUARORIO.UIErrorUpdater.MsgRank.low;
                                            ce.Description = string.Format(ResourcesLocalized.WarnMsg_Channel_RemovePapertintWillBeIgnoredForImage, image.Name);
                                            valRes.errors.Add(ce);
                                            framesWithChannelsWarned = true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // If no image-specific warning was added, which includes the case of no images
                    // at all, one general simulation warning is added for the element.
                    if(!framesWithChannelsWarned)
                    {
                        PaperTintError<IJobElement> pte = new PaperTintError<IJobElement>(jobElement);
                        valRes.errors.Add(pte);
                    }
                }
            }

            // The result is never changed from success; callers must inspect valResults for
            // warnings.
            return quarorioResult;
        }

        public Validatorgroup Group
        {
            get { return Validatorgroup.JobPreCheck; }
        }

    }
}
