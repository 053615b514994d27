/*
 * Checks label elements before a job runs. Each call adds one Label-group validation result to the
 * caller's list, even for elements that are not labels. An active label whose position is neither
 * Top nor cspBottom gets one medium-rank error with a localized description. The method always
 * returns success, so findings are carried only in the result list.
 */
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.Localized.Resources;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Label;
using ResourcesLocalized = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CacheStructure.Validator
{
    public class JobLabelValidator : IValidator<IJobElement>
    {

        public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            // The result is added to the caller's list before any checks, so the list always gains
            // an entry even when no error is found.
            IValidatorResult<IJobElement> valRes = new ValidationResult<IJobElement>(jobElement, UpdateGroup.Label);
            valResults.Add(valRes);

            // The list holds zero or one label, depending on whether the element implements
            // ILabel.
            IList<ILabel> lst = new List<ILabel>();
            if (jobElement is ILabel) lst.Add(jobElement as ILabel);

            foreach (var label in lst)
            {
                ValidateJobLabel(label, ref valRes);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        private void ValidateJobLabel(ILabel label, ref IValidatorResult<IJobElement> valRes)
        {
            // Inactive labels are never checked for position.
            if (!label.Active)
            {
                return;
            }

            //Validate Positioning
            if (label.Position != LabelStripPosition.Top && label.Position != LabelStripPosition.cspBottom)
            {
                JobCommonError<IJobElement> existing_label_error = new JobCommonError<IJobElement>();
                valRes.errors.Add(existing_label_error);
                existing_label_error.GroupID = UpdateGroup.Label;
                existing_label_error.Rank = QUARORIO.UIErrorUpdater.MsgRank.medium;
                existing_label_error.Description = ResourcesLocalized.JobLabelPositioningValidatorError;
            }
        }


        /// <summary>
        /// The JobPreCheck group is returned.
        /// </summary>
        public Validatorgroup Group
        {
            get { return Validatorgroup.JobPreCheck; }
        }
    }
}
