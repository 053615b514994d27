using System;
using System.Collections.Generic;

using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Validator;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.Validation
{
    /// <summary>
    /// Error item for system or job preparation failures; maximum priority so it sorts ahead of
    /// other messages. An error of a workflow element belongs to the workflow group, any other to
    /// the technical group.
    /// </summary>
    [Serializable]
    class TechnicalError<T> : ErrorBase<T>
  where T : Caching.Interfaces.IElement
    {
        public TechnicalError(T item)
            : base(item)
        {
            _groupID = item is QUARORIO.Types.IWorkflowElement ? UpdateGroup.Workflow : UpdateGroup.TECHNICAL;
            _msgRank = MsgRank.Error;
            _description = Localized.Resources.Properties.Resources.ErrMsg_TechnicalErrorWithRelatedTechnicalLog;
            _priority = int.MaxValue;
            _item = item;
        }

    }
    /// <summary>
    /// Represents the validator error feature for building system and job preparation errors
    /// </summary>
    partial class InvalidateValidator : ValidatorBase<InvalidateValidator>, IValidator<IJobElement>
    {
        private IJobElement _relatedJobElement;

        #region Members

        public InvalidateValidator(IJobElement jobElement, Caching.Interfaces.IValidationSystem cpSystem)
            : base(cpSystem)
        {
            _relatedJobElement = jobElement;
        }
        #endregion

        /// <summary>
        /// Validate the job.
        /// </summary>
        /// <param name="jobElement">Represents the job element passed to the validation run.</param>
        /// <param name="valResults">Represents the structure where the method puts the results of the validation run.</param>
        /// <returns>QuarorioResult class that is a standardized return value for quarorio methods and signals success and failure</returns>
        public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            // Without a related element there is nothing to flag, so no result entry is added and
            // the run succeeds.
            if (_relatedJobElement == null) return result;

            var valResult = new ValidationResult<IJobElement>(_relatedJobElement, UpdateGroup.TECHNICAL);
            valResults.Add(valResult);
            // The catch turns any failure while building the error into a failed result instead of
            // throwing to the validation loop.
            try
            {        
                var err = new TechnicalError<IJobElement>(_relatedJobElement);
                valResult.errors.Add(err);
                valResult.relatedItem = _relatedJobElement;
                valResult.relatedGroup = UpdateGroup.TECHNICAL;

            }
            catch (Exception ex)
            {
                result = QuarorioResultFactory.GetErrorFromException(ex);            
            }

            return result;
        }

        /// <summary>
        /// Runs only when the job is executed, not during normal edit-time validation.
        /// </summary>
        public Validatorgroup Group
        {
            get { return Validatorgroup.OnlyOnExecute; }
        }
    }
}
