/*
 * Checks a job's output-profile images against its measurement device filter and reports an
 * OpenColorFilter error for each image that conflicts. Validate works on the root element given at
 * creation or through RootElement, not on its jobElement argument. When that root is a job, it
 * appends one ValidationResult to valResults and fills that result's error list while iterating
 * the job's image frames. It always returns success, so failures show only in the results list.
 */
using System.Collections.Generic;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.UIErrorUpdater;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.Helpers;

namespace QUARORIO.CP.Validation
{
    [System.Serializable]
    internal class OpenColorFilterError<T> :
        ErrorBase<T>
        where T : IElement
    {
        /// <summary>
        /// Sets rank, group, localized description and priority; Validate then overrides the
        /// description with a message that names the measuring mode.
        /// </summary>
        public OpenColorFilterError(T iItem) : base(iItem)
        {
            _groupID     = UpdateGroup.OpenColorFilter;
            _msgRank     = MsgRank.HIGH;
            _description = Resources.ErrorMsg_JobInvalidOpenColorFilter;
            _priority    = 1;
            _item        = iItem;
        }
    }

    internal sealed class OpenColorFilterValidator :
        IValidator<IJobElement>
    {
        private IJobElement   _rootElement;
        /// <summary>
        /// Holds the profile info of the last image examined, since it is overwritten for each
        /// image.
        /// </summary>
        private ProfileCOMInfo _profileInfo;

        public OpenColorFilterValidator()
        {
        }

        public OpenColorFilterValidator(IJobElement rootElement)
        {
            _rootElement = rootElement;
        }

        public static OpenColorFilterValidator Create(IJobElement rootElement)
        {
           return new OpenColorFilterValidator(rootElement);
        }

        internal IJobElement RootElement
        {
            set { _rootElement = value; }
        }

        /// <summary>
        /// When the root is not an IJob, nothing is added to valResults. Otherwise exactly one
        /// result is added, even if it ends up with no errors.
        /// </summary>
        public IQuarorioResult Validate(IJobElement jobElement,
                                   ref IList<IValidatorResult<IJobElement>> valResults)
        {
            var job = _rootElement as IJob;

            if (job != null)
            {
                IValidatorResult<IJobElement> valRes = new ValidationResult<IJobElement>(_rootElement,
                                                                                         UpdateGroup.OpenColorFilter);
                valResults.Add(valRes);
                foreach (var vImageElement in FrameUtil.GetImageFrames(job))
                {
                  var image = FrameUtil.GetImageFromFrame(vImageElement);

                  if (image != null && image.ColorProcess.TypeOfProfile == ProfileType.Output)
                  {
                    _profileInfo = ImageTool.ExtractProfileInfo(image.ColorProcess);

                    if (_profileInfo.OutParams != null &&
                        _profileInfo.OutParams.IsValid &&
                        _profileInfo.OutParams.IccInfo.MeasuringMode != StandardProofControlFilter.NotDefined)
                    {
                      var jobMdf = JobUtil.GetMeasurementDeviceFilterForJob(job);
                      var stripActivatoed = JobUtil.IsStripActivated(job);
                      var printerIsILS20 = JobUtil.IsILS20InPrinter(job);
                      var measureModeNotNone = _profileInfo.OutParams.IccInfo.MeasuringMode != StandardProofControlFilter.NotDefined;
                      var measureModeIsM1 = _profileInfo.OutParams.IccInfo.MeasuringMode == StandardProofControlFilter.M1;
                      var mdfIsM0 = jobMdf == StandardProofControlFilter.M0;

                      // An error needs an activated strip, an ILS20 printer and a defined
                      // measuring mode; in that case the only accepted combination is an M1
                      // profile with an M0 job filter. Example: profile M2 with filter M0 gives an
                      // error, profile M1 with filter M0 gives none, and with the strip off no
                      // error is raised.
                      if (stripActivatoed && printerIsILS20 && measureModeNotNone && !(measureModeIsM1 && mdfIsM0))
                      {
                        OpenColorFilterError<IJobElement> valError = new OpenColorFilterError<IJobElement>(_rootElement);

                        valError.Rank = MsgRank.HIGH;
                        valError.GroupID = UpdateGroup.OpenColorFilter;
                        valError.Description = string.Format(Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportMeasurementDeviceFilter, _profileInfo.OutParams.IccInfo.MeasuringMode.ToString());
                        valRes.errors.Add(valError);
                      }
                    }
                  }
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Places this validator in the Workflow validator group.
        /// </summary>
        public Validatorgroup Group
        {
          get { return Validatorgroup.Workflow; }
        }
    }
}
