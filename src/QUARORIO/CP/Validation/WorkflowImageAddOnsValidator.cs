/*
 * Checks the marker settings of a workflow's default image frame and records problems as
 * WorkflowImageAddOnsError warnings in one ValidationResult for the ImageAddOns group. Validate
 * rejects anything that is not a workflow with prerequisite job elements, adds the result to the
 * caller's list, and calls MarkerValidate only when a default image frame exists. MarkerValidate
 * always returns success, so findings reach the caller only through the result's error list.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Types;
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.Validation
{
    class WorkflowImageAddOnsValidator : IValidator<IWorkflowElement>
    {
        private ICPSystem _cpSystem;

        public WorkflowImageAddOnsValidator(ICPSystem cpSystem) { this._cpSystem = cpSystem; }

        /// <summary>
        /// Returns an error result for null input, for an element that is not a workflow, or for a
        /// workflow with no prerequisite job elements; in every other case it returns success.
        /// </summary>
        public IQuarorioResult Validate(IWorkflowElement iWorkflowElement, ref IList<IValidatorResult<IWorkflowElement>> iValidationResults)
        {
            if (iWorkflowElement == null || !(iWorkflowElement is IWorkflow))
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            }

            IWorkflow workflow = iWorkflowElement as IWorkflow;
            if (workflow == null || workflow.PrerequisiteJobElements == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            }

            IQuarorioResult res = QuarorioResultFactory.GetSuccess();
            IValidatorResult<IWorkflowElement> valRes = new ValidationResult<IWorkflowElement>(iWorkflowElement, UpdateGroup.ImageAddOns);
            iValidationResults.Add(valRes);

            if (workflow.PrerequisiteJobElements.DefaultImageFrame != null)
            {
                res = MarkerValidate(workflow, ref valRes);
                if (!res.Succeeded)
                {
                    return res;
                }
            }
            return res;
        }

        private IQuarorioResult MarkerValidate(IWorkflow workflow, ref IValidatorResult<IWorkflowElement> iValidationResults)
        {
            WorkflowImageAddOnsError<IWorkflowElement> newError = null;
            IFrame currFrame = workflow.PrerequisiteJobElements.DefaultImageFrame;
            if (currFrame != null)
            {
                // Any paper-tint coordinate at or below zero is treated as meaning no paper-tint
                // area. In that case, a middle, netto or brutto mark set to Always or NoPaperTint
                // adds one warning.
                if (currFrame.PaperTintArea.X0 <= 0 || currFrame.PaperTintArea.X1 <= 0 || currFrame.PaperTintArea.Y0 <= 0 || currFrame.PaperTintArea.Y1 <= 0)
                {
                    if (currFrame.MiddleMark.Appear == MarkerType.Always || currFrame.MiddleMark.Appear == MarkerType.NoPaperTint ||
                        currFrame.NettoMark.Appear == MarkerType.Always || currFrame.NettoMark.Appear == MarkerType.NoPaperTint ||
                        currFrame.BruttoMark.Appear == MarkerType.Always || currFrame.BruttoMark.Appear == MarkerType.NoPaperTint)
                    {
                        newError = new WorkflowImageAddOnsError<IWorkflowElement>(workflow);
                        newError.Description = Resources.WarnMsg_Marker_PaperTint;
                        iValidationResults.errors.Add(newError);
                    }
                }
                // The netto mark's opposite margins together must stay below the image size. With
                // a layout width of 100, Left 60 and Right 40 sum to 100 and give an overlap
                // warning, while Right 39 passes; Top plus Bottom are checked against the height
                // in the same way. The check is skipped when the frame yields no image or the
                // netto mark is markNo.
                IImage defaultImage = FrameUtil.GetImageFromFrame(currFrame);
                if (defaultImage != null)
                {
                    if (currFrame.NettoMark.Appear != MarkerType.markNo)
                    {
                        if (currFrame.NettoMark.Left + currFrame.NettoMark.Right >= defaultImage.Layout.Width ||
                                currFrame.NettoMark.Top + currFrame.NettoMark.Bottom >= defaultImage.Layout.Height)
                        {
                            newError = new WorkflowImageAddOnsError<IWorkflowElement>(workflow);
                            newError.Description = Resources.WarnMsg_Marker_Overlapped;
                            iValidationResults.errors.Add(newError);
                        }
                    }
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        public Validatorgroup Group
        {
            get { return Validatorgroup.WorkflowImageAddOns; }
        }
    }
}
