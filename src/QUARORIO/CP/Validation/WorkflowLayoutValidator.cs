/*
 * Checks layout-related workflow settings and records conflicts as warnings in the inspector tree.
 * Validate adds one result entry to the caller's list and passes it to ValidateIntern, which
 * appends a WorkflowLayoutError when scaling is set up for a descreening proof. Problems appear
 * only in the entry's errors; the returned value reports success whenever the input is a workflow.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.UIErrorUpdater;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.Types;
using QUARORIO.Interfaces;

namespace QUARORIO.CP.Validation
{
    internal class WorkflowLayoutValidator : IValidator<IWorkflowElement>
    {
        #region Constructor
        public WorkflowLayoutValidator()
        {
        }

        #endregion

        #region IValidator interface impelemtation

        public IQuarorioResult Validate(IWorkflowElement iWorkflowElement, ref IList<IValidatorResult<IWorkflowElement>> valResults)
        {
            // Null or non-workflow input returns an error result and adds no entry to valResults.
            if (iWorkflowElement == null || !(iWorkflowElement is QUARORIO.Types.IWorkflow))
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            }

            IQuarorioResult lQuarorioResult = QuarorioResultFactory.GetSuccess();
            IValidatorResult<IWorkflowElement> lValidationResult = new ValidationResult<IWorkflowElement>(iWorkflowElement, UpdateGroup.ucInSpectorTree);
            valResults.Add(lValidationResult);

            lQuarorioResult = ValidateIntern(iWorkflowElement as QUARORIO.Types.IWorkflow, ref lValidationResult);
            return lQuarorioResult;
        }

        public Validatorgroup Group
        {
            get { return Validatorgroup.GeneralValidator; }
        }
        #endregion

        /// <summary>
        /// Validates the properties for a QUARORIO.Types.IWorkflow
        /// </summary>
        /// <param name="iWorkflow">The workflow to validated</param>
        /// <param name="lValidationResult">The resulting validation errors</param>
        /// <returns>Validation result</returns>
        private IQuarorioResult ValidateIntern(IWorkflow iWorkflow, ref IValidatorResult<IWorkflowElement> lValidationResult)
        {
            WorkflowLayoutError<IWorkflowElement> validatorError = null;
            //validates that no scaling parameters are used  if no scaling rool is available
            if (iWorkflow.ImageProcessSettings.UseScaling && iWorkflow.ColorManagementSettings.ColorProcess.ProofType == (int)QUARORIO.CPTypes.Types.OneBitProofType.Descreening)
            {
                bool useScalingLongEdge = false;
                bool usePercentageScalingLongEdge = false;

                if (iWorkflow.ImageProcessSettings.CurrentScalingUnit == ScalingUnit.Percent)
                {
                    // In percent mode, an edge counts only when it is enabled and set to something
                    // other than 100. For example, long edge enabled at 100 with short edge
                    // disabled gives false, while long edge at 50 gives true.
                    usePercentageScalingLongEdge = (iWorkflow.ImageProcessSettings.UsePercentageScalingLongEdge && iWorkflow.ImageProcessSettings.PercentageScalingLongEdge != 100) ||
                                                    (iWorkflow.ImageProcessSettings.UsePercentageScalingShortEdge && iWorkflow.ImageProcessSettings.PercentageScalingShortEdge != 100);
                }
                else if (iWorkflow.ImageProcessSettings.CurrentScalingUnit == ScalingUnit.mm)
                {
                    // In millimetre mode, enabling either edge counts whatever its value; for any
                    // other unit both flags stay false and no error is raised.
                    useScalingLongEdge = iWorkflow.ImageProcessSettings.UseScalingLongEdge || iWorkflow.ImageProcessSettings.UseScalingShortEdge;
                }
                if(usePercentageScalingLongEdge || useScalingLongEdge)
                {
                    validatorError = new WorkflowLayoutError<IWorkflowElement>(iWorkflow);
                    validatorError.Description = Resources.ErrMsg_NoScaleDP;
                    lValidationResult.errors.Add(validatorError);
                }
            }            
            return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
        }
    }
}
