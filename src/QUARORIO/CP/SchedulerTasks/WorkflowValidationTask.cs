/*
 * Revalidates every workflow in the pool and keeps its state in step with the outcome. Execute
 * asks IsValid about each workflow. IsValid runs the periodic workflow-update validators through
 * ValidateWorkflowForExistingFiles, then has HasError scan their results for a blocking entry. A
 * failing workflow is set to Invalid with a message, a passing Invalid one returns to Normal, and
 * other passing ones are untouched. The task reports success whatever the workflows' outcomes.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;
using QUARORIO.UIErrorUpdater;
using static BasicTools.Logging.Logging;

namespace QUARORIO.CP.SchedulerTasks
{
    public class WorkflowValidationTask : CPTypes.Scheduler.ITask
    {
        IWorkflowPool _workflowPool;
        QUARORIO.Workflow.Interfaces.IWorkflowManager _workflowManager;

        public WorkflowValidationTask(IWorkflowPool workflowPool, QUARORIO.Workflow.Interfaces.IWorkflowManager workflowManager)
        {
            _workflowPool = workflowPool;
            _workflowManager = workflowManager;
        }
        public IQuarorioResult Execute(ISchedulerEventArgs ea)
        {
            string message = null;
            foreach (var iWorkflow in _workflowPool.GetAllWorkflows())
            {
                if(IsValid(iWorkflow, out message))
                {
                    // Only an Invalid workflow is reset on success, so a passing workflow in any
                    // other state keeps its state.
                    if (iWorkflow.CurrentWorkflowState.Equals(WorkflowState.Invalid))
                    {
                        _workflowPool.SetWorkflowState(iWorkflow.ID, WorkflowState.Normal, string.Empty);
                    }
                }
                else
                {
                    _workflowPool.SetWorkflowState(iWorkflow.ID, WorkflowState.Invalid, message);
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        private bool IsValid(Types.IWorkflow workflow, out string message)
        {
            // Preset to the workflow's current message. If the validators themselves fail, the
            // workflow is marked Invalid and keeps the message it already had.
            message = workflow.Message;

            IList<IValidatorResult<IWorkflowElement>> WorkflowValidationResult = new List<IValidatorResult<IWorkflowElement>>();
            var result = ValidateWorkflowForExistingFiles(workflow, ref WorkflowValidationResult);
            if (!result.Succeeded || WorkflowValidationResult == null)
                return false;

            if (HasError(WorkflowValidationResult, out message))
                return false;

            return true;
        }
        /// <summary>
        /// Stops at the first Block-ranked error across all results. Its description becomes the
        /// message unless it is empty, in which case the message stays empty. With no Block error
        /// the result is false and the message is empty.
        /// </summary>
        private bool HasError(IList<IValidatorResult<IWorkflowElement>> validationResults, out string errorMsg)
        {
            errorMsg = string.Empty;
            foreach (var item in validationResults)
            {
                foreach (var error in item.errors)
                {
                    if (error.Rank == MsgRank.Block)
                    {
                        if (!string.IsNullOrEmpty(error.Description))
                        {
                            errorMsg = error.Description;
                        }
                        return true;
                    }
                }
            }
            return false;
        }
        private IQuarorioResult ValidateWorkflowForExistingFiles(Types.IWorkflow workflow, ref IList<IValidatorResult<IWorkflowElement>> results)
        {
            try
            {
                IQuarorioResult quarorioResult = QuarorioResultFactory.GetSuccess();

                List<IValidator<IWorkflowElement>> validators = _workflowManager.CreateValidatorFactory().GetValidatorsForPeriodicValidation(Validation.UpdateGroup.WorkflowUpdate);

                // The caller's list is replaced by a fresh one, which each validator appends to in
                // turn. The first validator that does not succeed ends the run, and its result is
                // returned.
                results = new List<IValidatorResult<IWorkflowElement>>();

                foreach (IValidator<IWorkflowElement> iValidator in validators)
                {
                    quarorioResult = iValidator.Validate(workflow, ref results);
                    if (!quarorioResult.Succeeded)
                        return quarorioResult;
                }

                return quarorioResult = QuarorioResultFactory.GetSuccess();
            }
            catch (Exception exc)
            {
                // Exceptions from the factory or a validator are logged and turned into an error
                // result, which IsValid treats as invalid.
                Log(exc);
                return QuarorioResultFactory.GetErrorFromException(exc);
            }
        }
    }
}
