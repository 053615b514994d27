/*
 * Scheduled task that runs the periodic hotfolder validators on every hotfolder and switches each
 * one between Disabled and Active by the outcome. The validators are fetched once per run. Each
 * hotfolder gets a fresh result list that every validator appends to through the ref parameter.
 * HasError reports whether an error-ranked entry exists and supplies its description as the state
 * message. A hotfolder with a blocking error is disabled unless already disabled, a disabled one
 * without errors is reactivated, and others keep their state. An exception stops the run and is
 * traced and returned as an error.
 */
using System;
using System.Collections.Generic;
using BasicTools;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;

namespace QUARORIO.CP.SchedulerTasks
{
    class HotfolderValidationTask : TraceBase<HotfolderValidationTask>, ITask
    {
        private ICPSystem _cpSystem;

        public HotfolderValidationTask(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
        }

        public IQuarorioResult Execute(ISchedulerEventArgs ea)
        {
            try
            {
                IList<IValidator<IWorkflowElement>> hotfolderValidators = _cpSystem.WorkflowManager.CreateValidatorFactory().GetValidatorsForPeriodicValidation(UpdateGroup.Hotfolder);
                IHotfolder[] hotfolders = _cpSystem.SystemPools.HotfolderPool.GetAllHotfolders();

                for (int i = 0; i < hotfolders.Length; i++)
                {
                    // A new list per hotfolder keeps one hotfolder's errors from disabling the
                    // next.
                    IList<IValidatorResult<IWorkflowElement>> validationResults = new List<IValidatorResult<IWorkflowElement>>();

                    foreach (IValidator<IWorkflowElement> currValidator in hotfolderValidators)
                    {
                        IQuarorioResult result = currValidator.Validate(hotfolders[i], ref validationResults);
                        // A validator call that fails is only traced, and the loop goes on to the
                        // next validator.
                        this.TraceIf(!result.Succeeded, result);
                    }

                    string hotfolderErrorMessage;
                    bool hotfolderHasblockingError = HasError(validationResults, out hotfolderErrorMessage);
                    if (hotfolderHasblockingError && hotfolders[i].CurrentState != HotFolderState.Disabled)
                    {
                        _cpSystem.SystemPools.HotfolderPool.SetHotfolderState(hotfolders[i].ID, HotFolderState.Disabled, hotfolderErrorMessage);
                    }
                    else
                    {
                        // The message passed when reactivating is empty, because HasError leaves
                        // it empty when it finds no error.
                        if (!hotfolderHasblockingError && hotfolders[i].CurrentState == HotFolderState.Disabled)
                        {
                            _cpSystem.SystemPools.HotfolderPool.SetHotfolderState(hotfolders[i].ID, HotFolderState.Active, hotfolderErrorMessage);    
                        }
                    }
                }


                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                Trace(ex, "Execute");
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        /// <summary>
        /// Stops at the first error-ranked entry, so only that entry's description is returned, and
        /// other ranks are ignored. If that entry has no description, it still returns true with an
        /// empty message.
        /// </summary>
        private bool HasError(IList<IValidatorResult<IWorkflowElement>> validationResults, out string errorMsg)
        {
            errorMsg = string.Empty;
            
            foreach (IValidatorResult<IWorkflowElement> currResult in validationResults)
            {
                foreach (QUARORIO.UIErrorUpdater.IError<IWorkflowElement> currError in currResult.errors)
                {
                    if (currError.Rank == UIErrorUpdater.MsgRank.Error)
                    {
                        if (!string.IsNullOrEmpty(currError.Description))
                        {
                            errorMsg = currError.Description;
                        }

                        return true;
                    }
                }
            }

            return false;
        }  
    }
}
