/*
 * Checks a hotfolder's cleanup backup settings and records each problem as an HFCleanupError on
 * one HFCleanup-group result. Validate adds that result to the caller's list before any check
 * runs, so the checks append errors to an object the caller already holds. When backup is on,
 * CheckPathValidation runs and then CheckPreAndPostFix; both report problems only as errors and
 * return success. Folder overlap is found by lowercasing paths with NormalizePath and walking each
 * hotfolder's real directory tree with IsSubfolder, so only folders that exist on disk can match.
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
    class HFCleanupValidator : Interfaces.IValidator<IWorkflowElement>
    {
        #region Members
        /// <summary>
        /// Supplies the hotfolder pool that the backup folder is compared against.
        /// </summary>
        private QUARORIO.CPTypes.System.ICPSystem _cpSystem;
        #endregion

        public HFCleanupValidator(QUARORIO.CPTypes.System.ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
        }

        #region IValidator<IWorkflowElement> Members

        /// <summary>
        /// A null element, a non-IHotfolder element or one without CleanupSettings gives an error
        /// result built from ArgumentNullException, and nothing is added to valResults.
        /// </summary>
        public IQuarorioResult Validate(IWorkflowElement wfElement, ref IList<IValidatorResult<IWorkflowElement>> valResults)
        {
            if (wfElement == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            }

            IHotfolder hfolderToValidate = wfElement as IHotfolder;

            if (hfolderToValidate == null || hfolderToValidate.CleanupSettings == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            }

            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            // This result is added even when backup is off, and then it carries no errors.
            IValidatorResult<IWorkflowElement> valRes = new ValidationResult<IWorkflowElement>(wfElement, UpdateGroup.HFCleanup);
            valResults.Add(valRes);


            if (hfolderToValidate.CleanupSettings.DoBackup)
            {
                result = CheckPathValidation(hfolderToValidate, ref valRes);
                if (!result.Succeeded)
                    return result;

                result = CheckPreAndPostFix(hfolderToValidate, ref valRes);
                if (!result.Succeeded)
                {
                    return result;
                }

                return result;
            }

            return result;
        }

        public Validatorgroup Group { get { return Validatorgroup.Hotfolder; } }

        /// <summary>
        /// Public and static so WorkflowCleanupValidator can reuse it. It returns true for the
        /// first hotfolder whose path equals the backup folder or has it somewhere below, and hands
        /// out that hotfolder's Name. Otherwise it returns false with an empty name. Both sides
        /// pass through NormalizePath, so case and one trailing backslash do not matter.
        /// </summary>
        public static bool IsSubfolderOfExistingHotfolderFromPool(IEnumerable<IHotfolder> hotfoldersToCheck, string backupFolder, out string hotfolderName)
        {           
            hotfolderName = string.Empty;
            backupFolder = NormalizePath(backupFolder);

            foreach (var hotfolder in hotfoldersToCheck)
            {
                string fullPath = System.IO.Path.GetFullPath(hotfolder.Path);
                fullPath = NormalizePath(fullPath);

                if (fullPath == backupFolder)
                {
                    hotfolderName = hotfolder.Name;
                    return true;
                }

                // A hotfolder path that is missing on disk can still match exactly above, but it
                // has no subfolders to search.
                if (System.IO.Directory.Exists(fullPath))
                {
                    string[] subFoldersExisiting = System.IO.Directory.GetDirectories(fullPath);
                    if (IsSubfolder(subFoldersExisiting, backupFolder))
                    {
                        hotfolderName = hotfolder.Name;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The checks run in order: empty path, missing folder, non-canonical path, then overlap.
        /// The first two add an error and stop, because the later steps need an existing folder.
        /// The others add an error and go on, so one folder can collect several errors.
        /// </summary>
        private IQuarorioResult CheckPathValidation(IHotfolder hotfolder, ref IValidatorResult<IWorkflowElement> valRes)
        {
            string backupFolder = hotfolder.CleanupSettings.DestinationFolder;
            string errorParam;

            if (string.IsNullOrEmpty(backupFolder))
            {
                var error = new HFCleanupError<IWorkflowElement>(hotfolder);
                error.Description = string.Format(Resources.ErrMsg_noHFBackupPath);
                valRes.errors.Add(error);
                return QuarorioResultFactory.GetSuccess();
            }

            if (!System.IO.Directory.Exists(backupFolder))
            {
                var error = new HFCleanupError<IWorkflowElement>(hotfolder);
                error.Description = string.Format(Resources.ErrMsg_invalidHFBackupPath);
                valRes.errors.Add(error);
                return QuarorioResultFactory.GetSuccess();
            }
            // GetFullPath resolves relative parts against the current directory. So "backup", or a
            // path holding "..", differs from its resolved form and counts as invalid.
            if (!System.IO.Path.GetFullPath(backupFolder).Equals(backupFolder))
            {
                var error = new HFCleanupError<IWorkflowElement>(hotfolder);
                error.Description = string.Format(Resources.ErrMsg_invalidHFBackupPath);
                valRes.errors.Add(error);
            }

            // check if the folder is subfolder of other hotfolder
            if (IsSubfolderOfExistingHotfolderFromPool(_cpSystem.SystemPools.HotfolderPool.GetAllHotfolders()
                .Where(x => x.ID != hotfolder.ID), System.IO.Path.GetFullPath(backupFolder), out errorParam))
            {
                // The hotfolder being validated is excluded from the pool by ID, so its own path
                // falls to the next branch and its own message. errorParam puts the clashing
                // hotfolder's name into the text.
                var error = new HFCleanupError<IWorkflowElement>(hotfolder);
                error.Description = string.Format(Resources.ErrMsg_invalidBackupPath, errorParam);
                valRes.errors.Add(error);
            }
            // check if selected folder is subfolder of current pipeline
            else if (IsSubfolderOfThisHotfolder(hotfolder, backupFolder))
            {
                var error = new HFCleanupError<IWorkflowElement>(hotfolder);
                error.Description = Resources.ErrMsg_HotfolderDialog_BackupPathCannotBeTheSameAsHfPathOrSubfolderOfIt;
                valRes.errors.Add(error);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Example: hotfolder "C:\HF\" and backup "c:\hf\Out\Old" become "c:\hf" and
        /// "c:\hf\out\old", and the walk through c:\hf\out finds the match.
        /// </summary>
        private static bool IsSubfolderOfThisHotfolder(IHotfolder hotfolder, string backupFolder)
        {
            backupFolder = NormalizePath(backupFolder);
            var inputPath = System.IO.Path.GetFullPath(hotfolder.Path);
            string fullInputHfPath = NormalizePath(inputPath);

            var inputSubDirs = System.IO.Directory.Exists(fullInputHfPath) ? System.IO.Directory.GetDirectories(fullInputHfPath) : new string[0];
            return fullInputHfPath == backupFolder || IsSubfolder(inputSubDirs, backupFolder);
        }

        private static IQuarorioResult CheckPreAndPostFix(IHotfolder hotfolder, ref IValidatorResult<IWorkflowElement> valRes)
        {
            if (hotfolder.CleanupSettings.DoBackup)
            {
                // Builds a class matching any character not allowed in a file name. Escaping keeps
                // characters such as the backslash literal inside the brackets.
                string invalidCharcters = new string(System.IO.Path.GetInvalidFileNameChars());
                var containsABadCharacter = new System.Text.RegularExpressions.Regex("[" + System.Text.RegularExpressions.Regex.Escape(invalidCharcters) + "]");

                bool isPrefixOrSuffixInvalid = false;

                // A null or empty prefix or suffix passes. If both are bad, still only one error
                // is added.
                if (!string.IsNullOrEmpty(hotfolder.CleanupSettings.BackupPrefix) && containsABadCharacter.IsMatch(hotfolder.CleanupSettings.BackupPrefix))
                {
                    isPrefixOrSuffixInvalid = true;
                }
                if (!string.IsNullOrEmpty(hotfolder.CleanupSettings.BackupSuffix) && containsABadCharacter.IsMatch(hotfolder.CleanupSettings.BackupSuffix))
                {
                    isPrefixOrSuffixInvalid = true;
                }

                if (isPrefixOrSuffixInvalid)
                {
                    var error = new HFCleanupError<IWorkflowElement>(hotfolder);
                    error.Description = string.Format(Resources.ErrMsg_InvalidCharcterForPostPrefix1);
                    valRes.errors.Add(error);
                    return QuarorioResultFactory.GetSuccess();
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Example: "D:\Backup\" becomes "d:\backup". Only one trailing backslash is removed, and
        /// forward slashes are kept.
        /// </summary>
        private static string NormalizePath(string path)
        {
            path = path.ToLower();
            if (path.EndsWith(@"\"))
            {
                path = path.Remove(path.Length - 1);
            }
            return path;
        }

        /// <summary>
        /// Depth-first search: each subfolder is compared in lowercase with the already normalized
        /// backupFolder, and then its own subdirectories are searched. It stops at the first match,
        /// so the whole tree is read only when nothing matches.
        /// </summary>
        private static bool IsSubfolder(string[] subfolders, string backupFolder)
        {
            string[] subfolderNodes;

            foreach (string subfolder in subfolders)
            {
                subfolderNodes = System.IO.Directory.GetDirectories(subfolder);
                if (backupFolder.Equals(subfolder.ToLower()) || IsSubfolder(subfolderNodes, backupFolder))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
