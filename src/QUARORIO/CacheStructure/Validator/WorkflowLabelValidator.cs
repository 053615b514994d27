/*
 * Validates the default image label of a workflow. Validate checks the input and adds one
 * CUSTOM_LABELS result to the caller's list. When a default image label exists, it hands that
 * result to ValidateLabel, which checks the label's first enabled image element. A missing or
 * unreadable logo file is recorded as a warning in the result's errors, not as a failed result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Types;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.UIErrorUpdater;
using QUARORIO.CPTypes.Label;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.CacheStructure.Validator
{
    using Image = System.Drawing.Image;
    public class WorkflowLabelValidator : IValidator<IWorkflowElement>
    {
        public WorkflowLabelValidator() { }

        public IQuarorioResult Validate(IWorkflowElement iWorkflowElement, ref IList<IValidatorResult<IWorkflowElement>> iValidationResults)
        {
            IQuarorioResult iresult = null;

            // A null element and an element that is not a workflow return the same
            // ArgumentNullException-based error, and nothing is added to the list.
            if (iWorkflowElement == null || !(iWorkflowElement is IWorkflow))
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            }

            IWorkflow workflow = iWorkflowElement as IWorkflow;

            if (workflow == null || workflow.PrerequisiteJobElements == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            }

            iresult = QuarorioResultFactory.GetSuccess();

            // The result is added before the label is checked, so the list gets an entry, possibly
            // without errors, even when there is no default label.
            IValidatorResult<IWorkflowElement> result = new ValidationResult<IWorkflowElement>(iWorkflowElement, UpdateGroup.CUSTOM_LABELS);
            iValidationResults.Add(result);

            if (workflow.PrerequisiteJobElements.DefaultImageLabel != null)
            {
                iresult = ValidateLabel(workflow, ref result);

                if (!iresult.Succeeded)
                {
                    return iresult;
                }
            }

            return iresult;
        }

        private IQuarorioResult ValidateLabel(IWorkflow workflow, ref IValidatorResult<IWorkflowElement> iValidationResults)
        {
            // Only the first enabled element with image content is checked; other image elements
            // are ignored.
            ILabelElement logoElement = workflow.PrerequisiteJobElements.DefaultImageLabel.EnabledLabelElements .FirstOrDefault (x=> x.ContentType == LabelContentType.Image);

            if (logoElement != null)
            {
                string logoPath = logoElement.ImagePathName;

                // An empty path and the QR code marker, compared in lower case, are not files and
                // are not checked.
                if (!string.IsNullOrEmpty(logoPath) && !logoPath.ToLower().Equals(LabelConstants.QR_CODE))
                {
                    if (!File.Exists(logoPath))
                    {
                        WorkflowLabelError<IWorkflowElement> error = new WorkflowLabelError<IWorkflowElement>(workflow);
                        error.GroupID = UpdateGroup.CUSTOM_LABELS;
                        error.Rank = MsgRank.Warning;
                        error.Description = string.Format("{0}: {1}", Resources.ErrMsg_JobLabel_CustomerLogoNotFound, logoPath);

                        iValidationResults.errors.Add(error);
                    }
                    else
                    {
                        bool flagCanOpen = true;
                        try
                        {
                            // The image is loaded only to prove it can be opened and is disposed
                            // at once; any exception during the load marks the file as invalid.
                            using (Image img = Image.FromFile(logoPath))
                            {
                            }
                        }
                        catch (Exception)
                        {
                            flagCanOpen = false;
                        }

                        if (!flagCanOpen)
                        {
                            WorkflowLabelError<IWorkflowElement> error = new WorkflowLabelError<IWorkflowElement>(workflow);
                            error.GroupID = UpdateGroup.CUSTOM_LABELS;
                            error.Rank = MsgRank.Warning;
                            error.Description = string.Format("{0}: {1}", Resources.ErrMsg_JobLabel_InvalidFile, logoPath);

                            iValidationResults.errors.Add(error);
                        }
                    }
                }
            }
            // Returns success even when warnings were added, so callers must read the errors list.
            return QuarorioResultFactory.GetSuccess();
        }

        #region IValidator Members
        /// <summary>
        /// Registers this validator in the Job validator group.
        /// </summary>
        public Validatorgroup Group
        {
            get { return Validatorgroup.Job; }
        }
        #endregion
    }
}
