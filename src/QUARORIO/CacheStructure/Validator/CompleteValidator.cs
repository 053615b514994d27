/*
 * Runs a full validation of a job. It first checks that the job's paper size and paper type exist
 * in the system pools, then its calibration container, then the standard detail of each image.
 * After that it runs every job-level validator, and then every frame-level validator for each
 * frame child. The constructor builds two lists mapping a validator type to the update group that
 * produced it, once, from the element it is given; Validate asks the factory again per group for
 * the element at hand. Every check appends to the caller's result list, and a failing result from
 * any step ends the run. The error classes at the end fix the update group, message and priority
 * of each kind of problem found.
 */
using System;
using System.Collections.Generic;
using BasicTools.Logging;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.UIErrorUpdater;
using QUARORIO.Localized.Resources;
using QUARORIO.CPTypes;

using QUARORIO.CPTypes.Helpers;

namespace QUARORIO.CacheStructure.Validator
{
    using Properties = QUARORIO.Localized.Resources.Properties;
    internal class CompleteValidator : ValidatorBase<CompleteValidator>, IValidator<IJobElement>
    {
        /// <summary>
        /// Created in the constructor before MakeValidationList, which probes every update group
        /// through it.
        /// </summary>
        JobValidatorFactory _validatorFactory;
        /// <summary>
        /// Validators whose Group is Job, keyed by their type; the value is the first update group
        /// that produced that type, and Validate uses it to get the validator again.
        /// </summary>
        private Dictionary<System.Type, UpdateGroup> _jobValList;
        /// <summary>
        /// The same mapping for FrameAndSheet validators; these run once for each frame child of
        /// the job.
        /// </summary>
        private Dictionary<System.Type, UpdateGroup> _frameValList;

        #region DEBUGIF
        /// <summary>
        /// Passed to every TraceIf call in this class; it starts false and nothing here changes it.
        /// </summary>
        private bool DEBUG_COMPLETE_VALIDATOR = false;
        #endregion

        public CompleteValidator(IJobElement jobElement, IValidationSystem iSystem)
            : base(iSystem)
        {
            // Must come before MakeValidationList, which dereferences the factory.
            _validatorFactory = new JobValidatorFactory(iSystem);
            MakeValidationList(jobElement);
        }

        /// <summary>
        /// Problems that are found do not make the result fail: they are added as errors to entries
        /// in valResults, so the caller must inspect those. The returned result fails only for null
        /// or non-job input, or when a delegated validator returns failure. In that case the later
        /// steps are skipped, but the entries already added stay in the list.
        /// </summary>
        public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            TraceIf(DEBUG_COMPLETE_VALIDATOR, TraceLevels.Verbose, "Complete Validation");

            // Make sure we where actually given an IJob
            if (jobElement == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());

            // Any element that is not an IJob, such as a frame, is rejected here, so from this
            // path the private checks below never reach their non-job branch.
            if (!(jobElement is IJob))
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());

            IJob job = (IJob)jobElement;
            IValidator<IJobElement> localValidator = null;
            IQuarorioResult res = QuarorioResultFactory.GetSuccess();

            // Collected up front because CheckStandardIDs checks the standard detail of every
            // image found anywhere in the job tree.
            IList<IImage> images = JobTreeFilter<IImage>.FilterJobTree(jobElement);

            // Each of these three checks adds exactly one result entry, in the order paper,
            // calibration set, standard details, whether or not it finds a problem.
            res = CheckPaperID(jobElement, ref valResults);
            if (!res.Succeeded)
                return res;
            
            res = CheckCaliSetID(jobElement, ref valResults);
            if (!res.Succeeded)
                return res;

            res = CheckStandardIDs(jobElement, ref valResults, images, job.IsImported, job.IsEmbedded);
            if (!res.Succeeded)
                return res;

            // Runs each job-level validator against the whole job; the first failing result is
            // returned at once, and the remaining validators and all frames are skipped.
            foreach (UpdateGroup updateGroup in _jobValList.Values)
            {
                localValidator = _validatorFactory.GetValidator(jobElement, updateGroup);
                TraceIf(DEBUG_COMPLETE_VALIDATOR, TraceLevels.Verbose, localValidator.ToString());
                res = localValidator.Validate(jobElement, ref valResults);
                if (!res.Succeeded)
                    return res;
            }

            // Only direct children of the job that are IFrame are validated; other children are
            // passed over.
            foreach (IJobElement frameElement in job.ReadOnlyChildsList)
            {
                if (frameElement is IFrame)
                {
                    TraceIf(DEBUG_COMPLETE_VALIDATOR, TraceLevels.Verbose, "***************************");
                    // The first child is traced only when the frame has one.
                    if (((IChilds)frameElement).ReadOnlyChildsList.Count > 0)
                        TraceIf(DEBUG_COMPLETE_VALIDATOR, TraceLevels.Verbose, ((IChilds)frameElement).ReadOnlyChildsList[0].ToString());
                    TraceIf(DEBUG_COMPLETE_VALIDATOR, TraceLevels.Verbose, "***************************");

                    foreach (UpdateGroup updateGroup in _frameValList.Values)
                    {
                        // The frame list was built by probing with the job, so the factory may
                        // give no validator for a particular frame; such groups are traced and
                        // skipped.
                        localValidator = _validatorFactory.GetValidator(frameElement, updateGroup);
                        if (localValidator != null)
                        {
                            TraceIf(DEBUG_COMPLETE_VALIDATOR, TraceLevels.Verbose, localValidator.ToString());
                            res = localValidator.Validate(frameElement, ref valResults);
                            if (!res.Succeeded)
                                return res;
                        }
                        else
                        {
                            TraceIf(DEBUG_COMPLETE_VALIDATOR, TraceLevels.Verbose, "Could not create validator");
                        }
                    }
                }
            }

            // Reached only when no step returned a failing result; errors may still be present in
            // valResults.
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Undefined keeps this validator out of both lists built in MakeValidationList, which only
        /// take Job and FrameAndSheet validators.
        /// </summary>
        public Validatorgroup Group
        {
            get { return Validatorgroup.Undefined; }
        }

        #region Private Methodes ///////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Adds one ColorStandardDetail entry before looking at any image, so the entry is present
        /// even when there are no images. Images whose StandardDetailID is Guid.Empty are skipped.
        /// Each failing pool lookup adds one StandardDetailIDError against the job rather than the
        /// image, so two images with the same unknown ID give two errors. Always returns success.
        /// </summary>
        private IQuarorioResult CheckStandardIDs(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults, IList<IImage> images, bool isImported, bool isEmbedded)
        {
            IValidatorResult<IJobElement> valRes = new ValidationResult<IJobElement>(jobElement, UpdateGroup.ColorStandardDetail);
            valResults.Add(valRes);

            foreach (var image in images)
            {
                Guid stdDetailID = image.ColorProcess.StandardDetailID;
                Guid standardID;
                string name;
                int ver;
                IQuarorioResult locRes;
                string stdFile = String.Empty;
                if (stdDetailID != Guid.Empty)
                {
                    // Imported jobs with embedded data are looked up in the context pool; all
                    // others go to the regular pool, which also yields the standard file.
                    if(isImported && isEmbedded)
                        locRes = _cpSystem.SystemPools.StdPool.GetContextStandardDetailInfo(stdDetailID, out standardID, out name, out ver);
                    else
                        locRes = _cpSystem.SystemPools.StdPool.GetStandardDetailInfo(stdDetailID, out standardID, out name, out ver, out stdFile);

                    if (!locRes.Succeeded)
                    {
                        var err = new StandardDetailIDError<IJobElement>(jobElement);
                        valRes.errors.Add(err);
                    }
                }

            }

            return QuarorioResultFactory.GetSuccess();

        }

        /// <summary>
        /// Adds a CaliSetID entry first, so it is in the list even when the non-job branch returns
        /// an error. A custom color process skips the container check. Otherwise a missing
        /// container adds one CaliContainerIDError, and the method still returns success.
        /// </summary>
        private IQuarorioResult CheckCaliSetID(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            // Create a new ImageValidationResult 
            IValidatorResult<IJobElement> valRes = new ValidationResult<IJobElement>(jobElement, UpdateGroup.CaliSetID);

            valResults.Add(valRes);

            IJob job = jobElement as IJob;
            if (job == null)
                return QuarorioResultFactory.GetError(QuarorioResultType.WASNTPROCESSEDLICAL);

            if(!job.ColorProcess.IsCustom && !_cpSystem.SystemPools.CaliContainers.CaliContainerExist(job.ColorProcess.CaliContainerID))
            {
                var err = new CaliContainerIDError<IJobElement>(jobElement);
                valRes.errors.Add(err);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Adds a PaperID entry, then checks paper size settings and paper type independently, so
        /// one entry can hold zero, one or two errors. A non-job element gives an error result;
        /// every other case returns success, even when errors were added.
        /// </summary>
        private IQuarorioResult CheckPaperID(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            // Create a new ImageValidationResult 
            IValidatorResult<IJobElement> valRes = new ValidationResult<IJobElement>(jobElement, UpdateGroup.PaperID);

            valResults.Add(valRes);
            IJob job = jobElement as IJob;
            if (job == null)
                return QuarorioResultFactory.GetError(QuarorioResultType.WASNTPROCESSEDLICAL);

            // Check PaperID
            if (_cpSystem.SystemPools.PaperPool.GetPaperSizeSettings(job.PaperSizeID) == null)
            {
                var err = new PaperSizeIDError<IJobElement>(jobElement);
                valRes.errors.Add(err);
            }

            if (_cpSystem.SystemPools.PaperPool.GetPaperType(job.ColorProcess.PaperTypeID) == null)
            {
                var err = new PaperTypeIDError<IJobElement>(jobElement);
                valRes.errors.Add(err);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Keyed by validator type, so a validator that serves several update groups is listed only
        /// once, under the first group. The complete group is not asked for: its validator is this
        /// class, and making one here would recurse.
        /// </summary>
        private void MakeValidationList(IJobElement jobElement)
        {
            _jobValList = new Dictionary<Type, UpdateGroup>();
            _frameValList = new Dictionary<Type, UpdateGroup>();

            // Enum.GetValues returns the values in ascending numeric order, so the first group
            // kept for a type is the one with the lowest value.
            foreach (UpdateGroup updateGroup in Enum.GetValues(typeof(UpdateGroup)))
            {
                if (updateGroup != UpdateGroup.Undefined && updateGroup != UpdateGroup.UPDATE_COMPLETE)
                {
                    IValidator<IJobElement> validator = _validatorFactory.GetValidator(jobElement, updateGroup);
                    if (validator != null)
                    {
                        Type valType = validator.GetType();
                        // Skips a validator of this class's own type obtained for any other group,
                        // which would otherwise run the complete validation inside itself.
                        if (valType == GetType())
                            continue;

                        // Validators reporting any other group, including Undefined, are left out
                        // of both lists.
                        switch (validator.Group)
                        {
                            case Validatorgroup.Job:

                                if (!_jobValList.ContainsKey(valType))
                                { 
                                    _jobValList.Add(valType, updateGroup);
                                }
                                break;

                            case Validatorgroup.FrameAndSheet:

                                if (!_frameValList.ContainsKey(valType))
                                {
                                    _frameValList.Add(valType, updateGroup);
                                }

                                break;

                            default:

                                break;
                        }
                    }
                }
            }
        }
        #endregion
    }

    #region Errors ///////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Each error class below fixes the update group it belongs to, a rank, a localized message and
    /// a priority, and keeps the element the error is reported against.
    /// </summary>
    [Serializable]
    internal class StandardDetailIDError<T> : ErrorBase<T> where T : IElement
    {
        public StandardDetailIDError(T item)
            : base(item)
        {
            // Uses the ColorStandardDetail group, the same group as the result entry that
            // CheckStandardIDs adds this error to.
            _groupID = UpdateGroup.ColorStandardDetail;
            _msgRank = MsgRank.Rank1;
            _description = Properties.Resources.ErrMsg_StandardDetailIDNotFoundInDB;
            _priority = 0;
            _item = item;
        }
    }

    [Serializable]
    internal class CaliContainerIDError<T> : ErrorBase<T> where T : IElement
    {
        public CaliContainerIDError(T item)
            : base(item)
        {
            // Matches the CaliSetID entry that CheckCaliSetID adds this error to.
            _groupID = UpdateGroup.CaliSetID;
            _msgRank = MsgRank.Rank1;
            _description = Properties.Resources.ErrMsg_CaliContainerIDNotFound;
            _priority = 0;
            _item = item;
        }
    }

    [Serializable]
    internal class PaperSizeIDError<T> : ErrorBase<T> where T : IElement
    {
        public PaperSizeIDError(T item)
            : base(item)
        {
            // Both paper errors share the PaperID group, matching the single entry that
            // CheckPaperID adds them to.
            _groupID = UpdateGroup.PaperID;
            _msgRank = MsgRank.Rank1;
            _description = Properties.Resources.ErrorMsg_PaperSizeIDNotFound;
            _priority = 0;
            _item = item;
        }
    }

    [Serializable]
    internal class PaperTypeIDError<T> : ErrorBase<T> where T : IElement
    {
        public PaperTypeIDError(T item)
            : base(item)
        {
            _groupID = UpdateGroup.PaperID;
            _msgRank = MsgRank.Rank1;
            _description = Properties.Resources.ErrorMsg_PaperTypeIDNotFound;
            _priority = 0;
            _item = item;
        }
    }
    
    [Serializable]
    internal class ImageFileError<T> : ErrorBase<T> where T : IElement
    {
        /// <summary>
        /// Puts filePathName into the message and gives priority 10000.
        /// </summary>
        public ImageFileError(T item, string filePathName) : base(item)
        {
            _groupID = UpdateGroup.ImageFilePathName;
            _msgRank = MsgRank.Rank1;
            _description = string.Format(Properties.Resources.ErrorMsg_ImageFileNotFound, filePathName);
            _priority = 10000;
            _item = item;
        }

        /// <summary>
        /// Without a path, a separate message is used and the priority is 0.
        /// </summary>
        public ImageFileError(T item) : base(item)
        {
            _groupID = UpdateGroup.ImageFilePathName;
            _msgRank = MsgRank.Rank1;
            _description = Properties.Resources.ErrorMsg_ImageFileNotFoundNull;
            _priority = 0;
            _item = item;
        }
    }

    #endregion
}
