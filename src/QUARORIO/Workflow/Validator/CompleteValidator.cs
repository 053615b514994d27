/*
 * Runs validators over a workflow element, picking them by the element's kind: workflow, hotfolder
 * or nesting template. The constructor probes the factory once for each UpdateGroup value and
 * files each validator it gets under one of three dictionaries, according to the validator's
 * Group. Validate then tests the element against each of the three interfaces in turn. For each
 * match, it asks the factory for a validator per stored UpdateGroup and runs it. The caller's
 * result list is shared by reference with every validator, and a run stops at its first failed
 * result.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Nesting;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CP.Validation;
using QUARORIO.Types;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Workflow.Validator
{
    /// <summary>
    /// CompleteValidator class containing all Validators
    /// </summary>
    class CompleteValidator : IValidator<IWorkflowElement>
    {
        #region Fields

        /// <summary>
        /// The system interface
        /// </summary>
        private ICPSystem _iSystem;

        /// <summary>
        /// The factory creating the validators
        /// </summary>
        private WorkflowStructureValidatorFactory _validatorFactory;

        /// <summary>
        /// Hotfolder Validator List
        /// </summary>
        private Dictionary<Type, UpdateGroup> _hotfolderValidatorCollection;

        /// <summary>
        /// Workflow Validator List
        /// </summary>
        private Dictionary<Type, UpdateGroup> _workflowValidatorCollection;

        /// <summary>
        /// Nesting Template Validator List
        /// </summary>
        private Dictionary<Type, UpdateGroup> _nestingTemplateValidatorCollection;

        #endregion


        /// <summary>
        /// Constructor to create CompleteValidator
        /// </summary>
        /// <param name="workflowElement">WorkflowElement to validate</param>
        /// <param name="iSystem">The ISystem</param>
        public CompleteValidator(IWorkflowElement workflowElement, ICPSystem iSystem)
        {
            // A null system is only traced, not rejected, so construction goes on and the factory
            // receives null.
            if (iSystem == null) System.Diagnostics.Trace.TraceError("{0}: {1}: {2}", this.GetType().ToString(), "CompleteValidator", "Variable iSystem is null.");

            _iSystem = iSystem;
            // The factory must exist before MakeValidationList runs, because building the lists
            // asks the factory for validators.
            _validatorFactory = new WorkflowStructureValidatorFactory(iSystem);

            //make validatorlist
            MakeValidationList();            
        }

        /// <summary>
        /// The Validate Method
        /// </summary>
        /// <param name="workflowElement">The Workflow element which must be checked</param>
        /// <param name="valResults">The Validation Result List</param>
        /// <returns>IQuarorioResult</returns>
        public IQuarorioResult Validate(IWorkflowElement workflowElement, ref IList<IValidatorResult<IWorkflowElement>> valResults)
        {
            try
            {
                // A null element yields an error result instead of an exception, so callers only
                // need to check Succeeded.
                if (workflowElement == null) return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());

                IQuarorioResult result = QuarorioResultFactory.GetCustomError(Resources.ValidationIncomplete);

                // These are separate ifs, not else-ifs, so an element that implements several
                // interfaces is checked by each matching set, in the order workflow, hotfolder,
                // nesting template. An element that matches none falls through to success.
                if (workflowElement is IWorkflow)
                {
                    IWorkflow workflow = workflowElement as IWorkflow;

                    // valResults is passed by reference, so the validators can add entries to the
                    // caller's list or replace it.
                    result = this.ValidateWorkflow(workflow, ref valResults);

                    if (!result.Succeeded)
                    {
                        return result;
                    }
                }
                if (workflowElement is IHotfolder)
                {
                    IHotfolder hotfolder = workflowElement as IHotfolder;

                    result = this.ValidateHotfolder(hotfolder, ref valResults);

                    if (!result.Succeeded)
                    {
                        return result;
                    }
                }
                if (workflowElement is INestingTemplate)
                {
                    INestingTemplate nestingTemplate = workflowElement as INestingTemplate;

                    result = this.ValidateNestingTemplate(nestingTemplate, ref valResults);

                    if (!result.Succeeded)
                    {
                        return result;
                    }
                }

                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception gme)
            {
                // Any exception thrown by the factory or a validator is turned into an error
                // result, so Validate does not throw.
                return QuarorioResultFactory.GetErrorFromException(gme);
            }
        }

        /// <summary>
        /// Gets the correct Group for The Validator
        /// </summary>
        /// <value>The Validator Group</value>
        public Validatorgroup Group
        {
            get { return Validatorgroup.All; }
        }

        #region Private Methods

        /// <summary>
        /// Validates the Workflow
        /// </summary>
        /// <param name="workflow">The instance of a Workflow contains input Parameter</param>
        /// <param name="valResults">List for the result of each Validation</param>
        /// <returns>IQuarorioResult</returns>
        private IQuarorioResult ValidateWorkflow(IWorkflow workflow, ref IList<IValidatorResult<IWorkflowElement>> valResults)
        {
            // These null checks only write a trace; the null value is still handed to the
            // validators below.
            if (workflow == null) System.Diagnostics.Trace.TraceError("{0}: {1}: {2}", this.GetType().ToString(), "ValidateWorkflow", "Variable workflow is null.");
            if (valResults == null) System.Diagnostics.Trace.TraceError("{0}: {1}: {2}", this.GetType().ToString(), "ValidateWorkflow", "Variable valResults is null.");

            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            // Each stored UpdateGroup yields one validator. The first failed result is returned at
            // once, so later groups do not run, but entries already added to valResults by earlier
            // groups stay there.
            foreach (var validationGroup in _workflowValidatorCollection.Values)
            {
                // The factory is called again here with the real element; the null-element probe
                // in MakeValidationList was only used to learn each validator's type and Group.
                result = _validatorFactory.GetValidator(workflow, validationGroup).Validate(workflow, ref valResults);
                if (!result.Succeeded)
                {
                    return result;
                }
            }

            // A new success result is returned rather than the last validator's result, so every
            // group passed.
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Validates the Hotfolder
        /// </summary>
        /// <param name="hotfolder">The instance of a Hotfolder contains input Parameter</param>
        /// <param name="valResults">List for the result of each Validation</param>
        /// <returns>IQuarorioResult</returns>
        private IQuarorioResult ValidateHotfolder(IHotfolder hotfolder, ref IList<IValidatorResult<IWorkflowElement>> valResults)
        {
            if (hotfolder == null) System.Diagnostics.Trace.TraceError("{0}: {1}: {2}", this.GetType().ToString(), "ValidateHotfolder", "Variable hotfolder is null.");
            if (valResults == null) System.Diagnostics.Trace.TraceError("{0}: {1}: {2}", this.GetType().ToString(), "ValidateHotfolder", "Variable valResults is null.");
            
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            // The same stop-at-first-failure loop as for workflows, over the hotfolder validator
            // groups.
            foreach (var validationGroup in _hotfolderValidatorCollection.Values)
            {
                result = _validatorFactory.GetValidator(hotfolder, validationGroup).Validate(hotfolder, ref valResults);
                if (!result.Succeeded)
                {
                    return result;
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        private IQuarorioResult ValidateNestingTemplate(INestingTemplate nestingTemplate, ref IList<IValidatorResult<IWorkflowElement>> valResults)
        {
            if (nestingTemplate == null) System.Diagnostics.Trace.TraceError("{0}: {1}: {2}", this.GetType().ToString(), "ValidateNestingTemplate", "Variable nestingTemplate is null.");
            if (valResults == null) System.Diagnostics.Trace.TraceError("{0}: {1}: {2}", this.GetType().ToString(), "ValidateNestingTemplate", "Variable valResults is null.");

            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            // The same loop again, over the groups whose validators report the nesting template
            // group.
            foreach (var validationGroup in _nestingTemplateValidatorCollection.Values)
            {
                result = _validatorFactory.GetValidator(nestingTemplate, validationGroup).Validate(nestingTemplate, ref valResults);
                if (!result.Succeeded)
                {
                    return result;
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }


        /// <summary>
        /// Builds the three lookup tables used by the private validate methods, keyed by validator
        /// type with the UpdateGroup to pass back to the factory.
        /// </summary>
        private void MakeValidationList()
        {
            // The dictionaries are recreated each time, so calling this again replaces earlier
            // contents rather than adding to them.
            _hotfolderValidatorCollection = new Dictionary<Type, UpdateGroup>();
            _workflowValidatorCollection = new Dictionary<Type, UpdateGroup>();
            _nestingTemplateValidatorCollection = new Dictionary<Type, UpdateGroup>();

            // Enum.GetValues returns the values sorted by numeric value. If two UpdateGroup values
            // A and B, with A lower, both give the same validator type, only A is stored. That
            // validator then runs once, not twice.
            foreach (UpdateGroup item in Enum.GetValues(typeof(UpdateGroup)))
            {
                // A null result means the factory has no validator for this UpdateGroup, so that
                // value is skipped.
                IValidator<IWorkflowElement> validator = _validatorFactory.GetValidator(null, item);
                if (validator != null)
                {
                    Type TypeOfValidator = validator.GetType();
                    // Only the Hotfolder, Workflow and NestingTemplate groups are kept. A
                    // validator that reports any other Group, such as All, is never run by this
                    // class.
                    if (validator.Group == Validatorgroup.Hotfolder)
                    {
                        if (!_hotfolderValidatorCollection.ContainsKey(TypeOfValidator))
                        {
                            _hotfolderValidatorCollection.Add(TypeOfValidator, item);
                        }
                    }
                    else if (validator.Group == Validatorgroup.Workflow)
                    {
                        if (!_workflowValidatorCollection.ContainsKey(TypeOfValidator))
                        {
                            _workflowValidatorCollection.Add(TypeOfValidator, item);
                        }
                    }
                    else if (validator.Group == Validatorgroup.NestingTemplate)
                    {
                        if (!_nestingTemplateValidatorCollection.ContainsKey(TypeOfValidator))
                        {
                            _nestingTemplateValidatorCollection.Add(TypeOfValidator, item);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
