/*
 * Marks a workflow element as technically broken by adding one TechnicalError to a new
 * Workflow-group result for it. The element is fixed at construction. Validate uses that element
 * instead of its jobElement argument, so every call on an instance reports the same element.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Types;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.Validation
{
    partial class InvalidateValidator : Interfaces.IValidator<IWorkflowElement>
    {
        IWorkflowElement _relatedWFElement;
        private QUARORIO.CPTypes.System.ICPSystem _cpSystem;
        /// <summary>
        /// cpSystem reaches the base constructor cast with as to IValidationSystem, so a system not
        /// implementing that interface arrives there as null.
        /// </summary>
        public InvalidateValidator(IWorkflowElement jobElement, QUARORIO.CPTypes.System.ICPSystem cpSystem)
            : base(cpSystem as Caching.Interfaces.IValidationSystem)
        {
            _relatedWFElement = jobElement;
            _cpSystem = cpSystem;
        }

        #region IValidator<IWorkflowElement> Members

        public IQuarorioResult Validate(IWorkflowElement jobElement, ref IList<Interfaces.IValidatorResult<IWorkflowElement>> valResults)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            // With no related element there is nothing to mark, so no result is added and success
            // is returned.
            if (_relatedWFElement == null)
                return result;

            Interfaces.IValidatorResult<IWorkflowElement> valRes = new ValidationResult<IWorkflowElement>(_relatedWFElement, UpdateGroup.Workflow);
            valResults.Add(valRes);

            // valRes is already in valResults, so if adding the error throws, the caller keeps an
            // empty result and gets an error result built from the exception.
            try
            {
                var error = new TechnicalError<IWorkflowElement>(_relatedWFElement);
                valRes.errors.Add(error);
                valRes.relatedItem = _relatedWFElement;
                valRes.relatedGroup = UpdateGroup.Workflow;

            }
            catch (Exception ex)
            {
                result = QuarorioResultFactory.GetErrorFromException(ex);
            }
            return result;
        }

        QUARORIO.CP.Validation.Interfaces.Validatorgroup Interfaces.IValidator<IWorkflowElement>.Group
        {
            get { return QUARORIO.CP.Validation.Interfaces.Validatorgroup.Workflow; }
        }
        #endregion
    }
}
