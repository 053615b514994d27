/*
 * Checks a workflow's cleanup backup settings and records each problem as a WFCleanupError on one
 * WFCleanup-group result added to the caller's list. It follows HFCleanupValidator step for step,
 * except in the path check: the backup folder is tested against every hotfolder in the pool with
 * none excluded, and there is no own-folder check. The checks report problems as errors and return
 * success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Types;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Validation.Interfaces;

namespace QUARORIO.CP.Validation
{
    class WorkflowCleanupValidator : Interfaces.IValidator<IWorkflowElement>
    {
       #region Members
        /// <summary>
        /// Gives access to the hotfolder pool for the overlap check.
        /// </summary>
        private QUARORIO.CPTypes.System.ICPSystem _cpSystem;
        #endregion

        public WorkflowCleanupValidator(QUARORIO.CPTypes.System.ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
        }


        #region IValidator<IWorkflowElement> Members
        ///Referenced from HFCleanupValidator
        public IQuarorioResult Validate(IWorkflowElement wfElement, ref IList<IValidatorResult<IWorkflowElement>> valResults)
        {
            // A null element, a non-IWorkflow element or missing CleanupSettings gives an error
            // result from ArgumentNullException, and no result is added.
            if (wfElement == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            }

            IWorkflow wfToValidate = wfElement as IWorkflow;

            if (wfToValidate == null || wfToValidate.CleanupSettings == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            }

            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            // This result is added before the checks run, even when backup is off; the checks fill
            // this same object.
            IValidatorResult<IWorkflowElement> valRes = new ValidationResult<IWorkflowElement>(wfElement, UpdateGroup.WFCleanup);
            valResults.Add(valRes);


            // With backup off there is nothing to check, so the result stays success.
            if (wfToValidate.CleanupSettings.DoBackup)
            {
                result = CheckPathValidation(wfToValidate, ref valRes);
                if (!result.Succeeded)
                    return result;

                result = CheckPreAndPostFix(wfToValidate, ref valRes);
                if (!result.Succeeded)
                {
                    return result;
                }

                return result;
            }

            return result;
        }

        public Validatorgroup Group { get { return Validatorgroup.JMF; } }

        /// <summary>
        /// An empty or missing folder adds an error and stops. A path that differs from its
        /// GetFullPath form, such as a relative path or one holding "..", adds an error but
        /// checking goes on, so several errors can build up.
        /// </summary>
        private IQuarorioResult CheckPathValidation(IWorkflow workflow, ref IValidatorResult<IWorkflowElement> valRes)
        {
            string backupFolder = workflow.CleanupSettings.DestinationFolder;
            if (string.IsNullOrEmpty(backupFolder))
            {
                var error = new WFCleanupError<IWorkflowElement>(workflow);
                error.Description = string.Format(Resources.ErrMsg_noWFBackupPath);
                valRes.errors.Add(error);
                return QuarorioResultFactory.GetSuccess();
            }

            if (!System.IO.Directory.Exists(backupFolder))
            {
                var error = new WFCleanupError<IWorkflowElement>(workflow);
                error.Description = string.Format(Resources.ErrMsg_invalidWFBackupPath);
                valRes.errors.Add(error);
                return QuarorioResultFactory.GetSuccess();
            }
            if (!System.IO.Path.GetFullPath(backupFolder).Equals(backupFolder))
            {
                var error = new WFCleanupError<IWorkflowElement>(workflow);
                error.Description = string.Format(Resources.ErrMsg_invalidWFBackupPath);
                valRes.errors.Add(error);
            }


            string errorParam;
            // True when the backup folder is, or lies below, any hotfolder's folder on disk,
            // compared case-insensitively. errorParam carries that hotfolder's name into the
            // message.
            if (HFCleanupValidator.IsSubfolderOfExistingHotfolderFromPool(_cpSystem.SystemPools.HotfolderPool.GetAllHotfolders(), System.IO.Path.GetFullPath(backupFolder), out errorParam))
            {
                var error = new WFCleanupError<IWorkflowElement>(workflow);
                error.Description = string.Format(Resources.ErrMsg_invalidBackupPath, errorParam);
                valRes.errors.Add(error);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// The prefix and suffix must not contain characters that are invalid in file names. Empty
        /// values pass, and one error covers both.
        /// </summary>
        private IQuarorioResult CheckPreAndPostFix(IWorkflow workflow, ref IValidatorResult<IWorkflowElement> valRes)
        {
            if (workflow.CleanupSettings.DoBackup)
            {
                string invalidCharcters = new string(System.IO.Path.GetInvalidFileNameChars());
                // Escaping keeps characters such as the backslash literal inside the bracket
                // class.
                System.Text.RegularExpressions.Regex containsABadCharacter = new System.Text.RegularExpressions.Regex("[" + System.Text.RegularExpressions.Regex.Escape(invalidCharcters) + "]");

                bool isPrefixOrSuffixInvalid = false;
                if (!string.IsNullOrEmpty(workflow.CleanupSettings.BackupPrefix) && containsABadCharacter.IsMatch(workflow.CleanupSettings.BackupPrefix))
                {
                    isPrefixOrSuffixInvalid = true;
                }
                if (!string.IsNullOrEmpty(workflow.CleanupSettings.BackupSuffix) && containsABadCharacter.IsMatch(workflow.CleanupSettings.BackupSuffix))
                {
                    isPrefixOrSuffixInvalid = true;
                }

                if (isPrefixOrSuffixInvalid)
                {
                    var error = new WFCleanupError<IWorkflowElement>(workflow);
                    error.Description = string.Format(Resources.ErrMsg_InvalidCharcterForPostPrefix1);
                    valRes.errors.Add(error);
                    return QuarorioResultFactory.GetSuccess();
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        #endregion
    }
}
