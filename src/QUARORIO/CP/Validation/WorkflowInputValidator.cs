/*
 * Checks a workflow's user input and records any problems as errors on a validation result,
 * without failing the call for them. Validate adds one result entry for the workflow to the
 * caller's list. It then runs the name checks, a limit of one workflow per non-regular hotfolder,
 * and a channel-mapping check, and each check appends errors to that same entry. The hotfolder and
 * workflow pools reached through the stored system supply every lookup: hotfolder existence, the
 * other workflows on a hotfolder, and whether a name is already taken.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;

using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.UIErrorUpdater;
using QUARORIO.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.Validation
{              
    /// <summary>
    /// Workflow Input validator class
    /// </summary>
    internal sealed class WorkflowInputValidator : IValidator<IWorkflowElement>
    {
        #region Member Variable
        /// <summary>
        /// Source of the hotfolder and workflow pools used by every lookup below; assigned once in
        /// the constructor.
        /// </summary>
        private QUARORIO.CPTypes.System.ICPSystem _cpSystem;

        // "<" | ">" | ":" | "\"" | "/"  | "\\" | "|" | "?" | "*"
        private const string FORBIDDEN_CHARACTERS_REGEX = "[<>:\"/\\\\|?*]+";

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor. Stores the system used to access the pools.
        /// </summary>
        /// <param name="iCpSystem"></param>
        public WorkflowInputValidator(QUARORIO.CPTypes.System.ICPSystem iCpSystem)
        {
            _cpSystem = iCpSystem;                 
        }

        #endregion

        #region IValidator interface impelemtation

        /// <summary>
        /// Returns the validator group type for all groups type.
        /// </summary>
        public Validatorgroup Group
        {
            get
            {
                return Validatorgroup.GeneralValidator;
            }
        }

        /// <summary>
        /// Validate the input object. 
        /// Return the result as ValidationResult with appropriate settings.
        /// </summary>
        /// <param name="iWorkflowElement"></param>
        /// <returns></returns>
        public IQuarorioResult Validate(QUARORIO.Types.IWorkflowElement iWorkflowElement, ref IList<IValidatorResult<IWorkflowElement>> iValidationResults)
        {
            // A null element or one that is not an IWorkflow gets an error result built from
            // ArgumentNullException, and nothing is added to iValidationResults.
            if (iWorkflowElement == null || !(iWorkflowElement is QUARORIO.Types.IWorkflow))
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            }

            IQuarorioResult lQuarorioResult = QuarorioResultFactory.GetSuccess();
            // This entry is added to the caller's list before the checks run, so the errors the
            // helpers append through the reference show up in that list.
            IValidatorResult<IWorkflowElement> lValidationResult = new ValidationResult<IWorkflowElement>(iWorkflowElement, UpdateGroup.ucWorkflow | UpdateGroup.ucHotfolder);
            iValidationResults.Add(lValidationResult);

            lQuarorioResult = ValidateName(iWorkflowElement as IWorkflow, ref lValidationResult);

            // The same hotfolder lookup is repeated here because the one-workflow limit applies
            // only to Smart and job-ticket style hotfolders, not to Regular ones.
            QUARORIO.Types.IHotfolder iHotfolder = _cpSystem.SystemPools.HotfolderPool.GetHotfolder((iWorkflowElement as IWorkflow).Hotfolder);
            if (iHotfolder != null && iHotfolder.HotfolderType != HotfolderType.Regular)
            {
                lQuarorioResult = CheckNumberOfWorkflows(iHotfolder, iWorkflowElement as IWorkflow, ref lValidationResult);
                if (!lQuarorioResult.Succeeded)
                {
                    return lQuarorioResult;
                }
            }
            // Runs regardless of the name and hotfolder outcomes; it adds at most one warning.
            ValidateChannelMappingRuleSet(iWorkflowElement as IWorkflow, lValidationResult);

            return lQuarorioResult;
        }

        /// <summary>
        /// Counts the workflows bound to the hotfolder, including the one being edited. For
        /// example, if the pool holds A and B is being validated, the list becomes [A, B] and an
        /// error is raised; validating A itself finds it by ID, the count stays 1, and no error is
        /// raised.
        /// </summary>
        private IQuarorioResult CheckNumberOfWorkflows(IHotfolder iHotfolder, IWorkflow workflow, ref IValidatorResult<IWorkflowElement> valRes)
        {
            List<IWorkflow> lstWorkflows = _cpSystem.SystemPools.WorkflowPool.GetAllWorkflowsForHotfolder(iHotfolder.ID);
            bool found = false;
            foreach (IWorkflow wf in lstWorkflows)
            {
                if (((IElement)wf).ID == ((IElement)workflow).ID)
                {
                    found = true;
                    break;
                }
            }

            // Adds the workflow only when its ID is absent, so a workflow being edited is not
            // counted twice, while a new, unstored one is still counted.
            if (!found)
                lstWorkflows.Add(workflow);

            if (lstWorkflows.Count > 1)
            {
                WorkflowInputError<IWorkflowElement> lError = new WorkflowInputError<IWorkflowElement>(workflow);

                // The same message template gets a different fill-in text: one for Smart
                // hotfolders and another for every other non-regular type.
                if (iHotfolder.HotfolderType == HotfolderType.SmartHotfolder)
                {
                    lError.Description = string.Format(Resources.HotfolderDialog_SmartHotfolder_NumberOfWorkflowsValidationMessage, Resources.HotfolderDialog_SmartHotfolder_NumberOfWorkflowsValidation_SmartPart);
                }
                else
                {
                    lError.Description = string.Format(Resources.HotfolderDialog_SmartHotfolder_NumberOfWorkflowsValidationMessage, Resources.HotfolderDialog_SmartHotfolder_NumberOfWorkflowsValidation_JobTicketPart);
                }

                valRes.errors.Add(lError);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Reports each problem as a separate error, so one name can produce several errors.
        /// Problems are recorded only in the result and never in the returned value.
        /// </summary>
        private IQuarorioResult ValidateName(IWorkflow iWorkflow, ref IValidatorResult<IWorkflowElement> iValidationResult)
        {
            WorkflowInputError<IWorkflowElement> lValidatorError = null;

            //check for name
            if(String.IsNullOrEmpty(iWorkflow.Name))
            {
                lValidatorError = new WorkflowInputError<IWorkflowElement>(iWorkflow);
                lValidatorError.Description = Resources.ErrMsg_no_name;
                iValidationResult.errors.Add(lValidatorError);
            }
            else
            {   
                //check for hotfolder
                if(_cpSystem.SystemPools.HotfolderPool.GetHotfolder(iWorkflow.Hotfolder) == null) 
                {
                    lValidatorError = new WorkflowInputError<IWorkflowElement>(iWorkflow);
                    lValidatorError.Description = Resources.ErrMsg_WfNotAssignedToHf;
                    iValidationResult.errors.Add(lValidatorError);
                }

                // The character class plus '+' matches if any single forbidden character appears
                // anywhere, e.g. "Proof/A" matches while "Proof_A" does not.
                Regex lRegEx = new Regex(FORBIDDEN_CHARACTERS_REGEX);
                bool lHasNameForbiddenCharacters = lRegEx.IsMatch(iWorkflow.Name);

                if (lHasNameForbiddenCharacters)
                {
                    lValidatorError = new WorkflowInputError<IWorkflowElement>(iWorkflow);
                    lValidatorError.Description = Resources.ValidatorMessage_WorkflowDialog_ForbiddenCharactersInWorkflowName;
                    iValidationResult.errors.Add(lValidatorError);
                }

                //check if the name is unique
                if (_cpSystem.SystemPools.WorkflowPool.IsWorkflowNameInUse(((IElement)iWorkflow).ID, ((IWorkflowElement)iWorkflow).Name))
                {
                    lValidatorError = new WorkflowInputError<IWorkflowElement>(iWorkflow);
                    lValidatorError.Description = Resources.ErrMsg_WfNameExists;
                    iValidationResult.errors.Add(lValidatorError);
                }
            }

            return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        private static void ValidateChannelMappingRuleSet(IWorkflow iWorkflow, IValidatorResult<IWorkflowElement> iValidationResults)
        {
            // Warns when channel mapping is switched on but no rule set is chosen, which shows up
            // as an empty GUID.
            if (iWorkflow.ColorManagementSettings.ChannelMappingRules.Activated && iWorkflow.ColorManagementSettings.ChannelMappingRules.ActiveRuleSetID == Guid.Empty)
            {
                var lValidatorError = new WorkflowColorProcessError<IWorkflowElement>(iWorkflow);
                lValidatorError.Rank = MsgRank.Warning;
                // Replaces the entry's workflow/hotfolder group so this warning is shown by the
                // colour-management error display as well as the hotfolder one.
                lValidatorError.GroupID = UpdateGroup.ucColorMgmtErrorProvider | UpdateGroup.ucHotfolder;
                lValidatorError.Description = Resources.ErrMsg_NoChannelMappingRuleSet;
                iValidationResults.errors.Add(lValidatorError);
            }
        }

        #endregion
    }
}
