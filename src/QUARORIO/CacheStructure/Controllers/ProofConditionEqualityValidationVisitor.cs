/*
 * Checks whether the images of a job agree on which printer types support the sharper-dots proof
 * method. VisitJobIntern records the job's printer type and VisitImageIntern collects, for each
 * distinct dot-proof profile, the printer types that profile supports. HandlePostVisit then
 * compares every collected profile with that one printer type and adds a warning when only some of
 * them support it. HandlePreVisit reads _startNode, so Validate assigns it before calling Start,
 * and afterwards appends the single validation result to the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Controllers.Base;
using QUARORIO.CPTypes;
using QUARORIO.Caching.JobElements;
using QUARORIO.UIErrorUpdater;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CacheStructure.Controllers
{
    internal class ProofConditionEqualityValidationVisitor : GenerousVisitorBase<ProofConditionEqualityValidationVisitor>,
	  IVisitorLauncher<IJobElement>, IValidator<IJobElement>
    {
        IPrinterPool _printerPool;

        //members to hold resolved/found logic per image
        private IValidatorResult<IJobElement> _valRes;
        private IJobElement _startNode;

        //members hold data for the logic per cachestructure
        private Guid _printerTypeID; 
        /// <summary>
        /// Keyed by the dot-proof profile name taken from each Mx profile; the value is that
        /// profile's list of printer type IDs that support the sharper-dots method.
        /// </summary>
        private Dictionary<string, IList<Guid>> _printerTypeCollectionSupportingSharperDotsMethodPerImageCollection =
            new Dictionary<string, IList<Guid>>();

        internal ProofConditionEqualityValidationVisitor(IPrinterPool printerPool)
        {
            _printerPool = printerPool;
        }

        /// <summary>
        /// The caller's list must already exist, because the validation result is added to it. That
        /// result is added whether or not Start succeeded.
        /// </summary>
        public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            _startNode = jobElement;
            _result = this.Start(jobElement);
            valResults.Add(_valRes);
            return _result;
        }

        public Validatorgroup Group
        {
            get { return Validatorgroup.ImageFlags; }
        }

        #region implementation of template methods

        /// <summary>
        /// Replaces the result and the per-profile dictionary so that data from an earlier run on
        /// this instance is not carried into the next comparison.
        /// </summary>
        protected override IQuarorioResult HandlePreVisit()
        {
            _valRes = new ValidationResult<IJobElement>(_startNode, UpdateGroup.MxInfo);
            _printerTypeCollectionSupportingSharperDotsMethodPerImageCollection = new Dictionary<string,IList<Guid>>();
            return QuarorioResultFactory.GetSuccess();
        }

        protected override IQuarorioResult HandlePostVisit()
        {
            int countMatches = 0;
            List<String> fileNamesOfNonMatchedImageProfiles = new List<string>();
            foreach (KeyValuePair<string, IList<Guid>> imageDef
                in _printerTypeCollectionSupportingSharperDotsMethodPerImageCollection)
            {
                if (imageDef.Value.Contains(_printerTypeID))
                {
                    countMatches++;
                }  
                else if (!fileNamesOfNonMatchedImageProfiles.Contains(imageDef.Key))
                {
                    fileNamesOfNonMatchedImageProfiles.Add(imageDef.Key);
                }
            }

            // A warning is raised only for a mixed outcome. For example, with three profiles of
            // which two list the job's printer type, countMatches is 2 and 0 < 2 < 3, so the
            // remaining profile name is reported. When none or all three match, nothing is
            // reported.
            if (countMatches > 0 && countMatches < _printerTypeCollectionSupportingSharperDotsMethodPerImageCollection.Count)
            {
                ProofConditionsNotEqualError<IJobElement> priReal =
                    new ProofConditionsNotEqualError<IJobElement>(_startNode);
                // The localized text replaces the constructor's internal description and joins the
                // names of the non-matching profiles with the localized delimiter.
                priReal.Description = String.Format(Localized.Resources.Properties.Resources.InconsistentSharperDotsInProfiles, 
                    string.Join(Localized.Resources.Properties.Resources.CommaDelimiterFormat, fileNamesOfNonMatchedImageProfiles.ToArray()));
                priReal.Rank = MsgRank.Warning;
                _valRes.errors.Add(priReal);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        protected override IQuarorioResult VisitJobIntern(QUARORIO.Caching.JobElements.Job job)
        {

            // Without a printer pool, the printer type already stored in the job's color process
            // is used instead of resolving it from the job's printer.
            if (_printerPool == null)
            {
                _printerTypeID = job.ColorProcess.PrinterTypeID;
            }
            else
            {
                _printerTypeID = _printerPool.GetPrinterTypeID(job.Printer);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        protected override IQuarorioResult VisitImageIntern(QUARORIO.Caching.JobElements.ImageDef image)
        {
            IColorProcessStandard cP = image.ColorProcess;
            this.EvaluateStandard(cP);
            return QuarorioResultFactory.GetSuccess();
        }

        #endregion

        private void EvaluateStandard(IColorProcessStandard colorProcessStandard)
        {
            // Only proof type 0 with an Mx profile depends on the printer type; other profiles are
            // never added and so never take part in the comparison.
            if (colorProcessStandard.ProofType == 0
                && colorProcessStandard.TypeOfProfile == ProfileType.MxProfile)
            { // only case where the printer type is of impact
                IMX mxProfile = colorProcessStandard.UsedProfile as IMX;
                if (((IProfileBase)mxProfile).ProfileType == ProfileType.MxProfile)
                {
                    ExtractProofCondition(mxProfile);
                }
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000")]
        private void ExtractProofCondition(IMX mxProfile)
        {
            ProfileCOMInfo proColInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            // If the profile information cannot be read, the profile is skipped and counts neither
            // as a match nor as a mismatch.
            if (!proColInfo.GetProfileInfo(mxProfile.DotProofProfile))
            {
                return;
            }

            // Only the first image that uses a profile name stores its list, so a profile shared
            // by several images is counted once in HandlePostVisit.
            if (!this._printerTypeCollectionSupportingSharperDotsMethodPerImageCollection.ContainsKey(mxProfile.DotProofProfile))
            {
                this._printerTypeCollectionSupportingSharperDotsMethodPerImageCollection.Add(mxProfile.DotProofProfile,
                    proColInfo.OutParams.MxInfo.PrinterTypeCollectionSupportingSharperDotsMethod);
            }
        }

        #region errors

        /// <summary>
        /// <see cref="IError">
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1003")]
        [Serializable]
        internal class ProofConditionsNotEqualError<T> : ErrorBase<T> where T : IElement
        {
            /// <summary>
            /// Sets defaults of warning rank, the MxInfo group and priority 1000. HandlePostVisit
            /// later overwrites the description with the localized text.
            /// </summary>
            public ProofConditionsNotEqualError(T item) : base(item)
            {
                _groupID = UpdateGroup.MxInfo;
                _msgRank = MsgRank.Warning;
                _description = "internal message: inconsistent proof conditions";
                _priority = 1000;
                _item = item;
            }
        }

        #endregion
    }
}
