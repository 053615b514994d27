/*
 * Warns when a job's CxF-defined spot colors are used with a measurement device filter they are
 * not compatible with. For an IJob, Validate adds one result bound to the stored root element, not
 * to the element passed in. It then walks every image in the job tree and compares each CxF
 * channel's preferred filter with the job's filter. The first mismatch adds a single Warning and
 * stops the scan. An optional additional validator runs afterwards, and its result replaces the
 * default success.
 */
using System;
using System.Collections.Generic;

using BasicTools.Logging;

using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CacheStructure.Validator;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Types;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.Validation
{
    /// <summary>
    /// Sets no description; the caller supplies one, together with rank and priority.
    /// </summary>
    [Serializable]
    class CxfColorError<T>: ErrorBase<T>
       where T : Caching.Interfaces.IElement
    {
        public CxfColorError(T item)
            : base(item)
        {
            _groupID = UpdateGroup.JOB_PARAMETERS_CANVAS_OPTIONS_PORTION;
            _msgRank = MsgRank.Error;
            _priority = 1;
            _item = item;
        }
    }

    internal sealed class CxfColorValidator : ValidatorBase<CxfColorValidator>, IValidator<IJobElement>
    {
        private IJobElement _rootElement;
        /// <summary>
        /// Optional chained validator; when set, Validate returns its result instead of success.
        /// </summary>
        private IValidator<IJobElement> _additionalValidator;
        private readonly Validatorgroup _group;

        /// <summary>
        /// Initializes a new instance of the <see cref="CxfColorValidator"/> class.
        /// </summary>
        /// <param name="rootElement">The root element.</param>
        /// <param name="cpSystem">The validation system</param>
        /// <param name="vg">The validator group</param>
        public CxfColorValidator(IJobElement rootElement, IValidationSystem cpSystem, Validatorgroup vg   ) : base(cpSystem)
        {
            _rootElement = rootElement;
            _group = vg;
        }

        internal IValidator<IJobElement> AdditionalValidator
        {
            set { _additionalValidator = value; }
        }

        #region IValidator Members

        internal IJobElement RootElement
        {
            set { _rootElement = value; }
        }
        /// <summary>
        /// Elements that are not an IJob skip the CxF check but still reach the additional
        /// validator.
        /// </summary>
        public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            var ijob = jobElement as IJob;

            if (ijob != null)
            {
                // Initialize Job related validation information for current validation
                IValidatorResult<IJobElement> vcoResult = new ValidationResult<IJobElement>(_rootElement,
                                                                UpdateGroup.JOB_PARAMETERS_CANVAS_OPTIONS_PORTION);

                valResults.Add(vcoResult);

                // The job's measurement filter is derived once and compared against every CxF
                // channel below.
                var filter =  JobUtil.GetMeasurementDeviceFilterForJob(ijob);

                var imageList = JobTreeFilter<IImage>.FilterJobTree(ijob);
                foreach (IImage img in imageList)
                {
                    bool cxfFilterCorrect = true;
                    foreach (IChannel chan in img.Channels)
                    {
                        // Only channels whose color comes from the CxF spot color database are
                        // checked; other channels are ignored.
                        if (chan.ColorDefinition.SpotColorDbType == CPTypes.SpotColors.SpotDbType.CxF)
                        {
                            //validate that the job uses the right filter for this channel
                             if ((chan.CxFColorDefinition != null && chan.CxFColorDefinition.IsPreferredFilterUnsupported) 
                                 || !IsFilterCompatible(chan.ColorDefinition.PreferredFilter, filter))
                            {
                                // Attached to the job with priority 100 instead of the default 1.
                                // Together with the break and the cxfFilterCorrect flag, at most
                                // one warning is added per call.
                                var errorItem = new CxfColorError<IJobElement>(ijob);
                                errorItem.Rank = MsgRank.Warning;
                                errorItem.Description = string.Format(Localized.Resources.Properties.Resources.ColorValidator_CxFDataUsageValidation);
                                errorItem.Priority = 100;
                                vcoResult.errors.Add(errorItem);

                                cxfFilterCorrect = false;
                                break;
                                    
                            }

                        }
                    }

                    if(!cxfFilterCorrect)
                        break;

                }


            }



            // Call additional validator after base validation
            if (_additionalValidator != null)
            {
                // The final outcome comes from the chained validator, so a failure there is what
                // the caller sees.
                return _additionalValidator.Validate(jobElement, ref valResults);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        public Validatorgroup Group
        {
            get { return _group; }
        }

        /// <summary>
        /// A job filter of NotDefined accepts any color filter, and so does a color filter of
        /// NotDefined. Otherwise PrototypeM0 and PrototypeM2 accept each other, PrototypeM1 and UV
        /// accept each other, and Custom matches only Custom. Example: color M2 with job M0 gives
        /// true; color UV with job M2 gives false.
        /// </summary>
        private bool IsFilterCompatible(CPTypes.Types.StandardProofControlFilter cxfColorDefinitionFilter, CPTypes.Types.StandardProofControlFilter jobFilterSettings)
        {
            if (jobFilterSettings == CPTypes.Types.StandardProofControlFilter.NotDefined)
                return true;

            switch(cxfColorDefinitionFilter)
            {
                case CPTypes.Types.StandardProofControlFilter.NotDefined:

                    return true;

                case CPTypes.Types.StandardProofControlFilter.PrototypeM0:

                    if(jobFilterSettings == CPTypes.Types.StandardProofControlFilter.PrototypeM0 || jobFilterSettings == CPTypes.Types.StandardProofControlFilter.PrototypeM2)
                        return true;

                    return false;


                case CPTypes.Types.StandardProofControlFilter.PrototypeM2:

                    if (jobFilterSettings == CPTypes.Types.StandardProofControlFilter.PrototypeM0 || jobFilterSettings == CPTypes.Types.StandardProofControlFilter.PrototypeM2)
                        return true;

                    return false;

                case CPTypes.Types.StandardProofControlFilter.PrototypeM1:

                    if (jobFilterSettings == CPTypes.Types.StandardProofControlFilter.PrototypeM1 || jobFilterSettings == CPTypes.Types.StandardProofControlFilter.UV)
                        return true;

                    return false;

                case CPTypes.Types.StandardProofControlFilter.UV:

                    if (jobFilterSettings == CPTypes.Types.StandardProofControlFilter.PrototypeM1 || jobFilterSettings == CPTypes.Types.StandardProofControlFilter.UV)
                        return true;

                    return false;

                case CPTypes.Types.StandardProofControlFilter.Custom:

                    if (jobFilterSettings == CPTypes.Types.StandardProofControlFilter.Custom)
                        return true;

                    return false;


            }

            // Reached only by color filter values that no case handles; they count as
            // incompatible.
            return false;
        }



        #endregion // IValidator Members
    }
}
