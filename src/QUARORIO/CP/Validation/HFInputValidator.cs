/*
 * Checks a hotfolder's settings and records each problem as an HFInputError in one
 * ValidationResult instead of failing the call. Validate creates that result and adds it to the
 * caller's list. It then runs the name, path, workflow-count, licence, NT printer and smart-rule
 * checks in that order, each adding to the same result through a ref parameter. Every check method
 * here returns success on every path, so the early returns in Validate are never taken because of
 * them, and all applicable checks run. For path overlap, IsSearchSubFolderValid walks up parent
 * folders, so a hotfolder whose subfolder search reaches another hotfolder's input folder is
 * reported in the same way as a duplicate path.
 */
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.Db;
using QUARORIO.Helpers;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Types;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace QUARORIO.CP.Validation
{
    internal class HFInputValidator : IValidator<IWorkflowElement>
    {
        /// <summary>
        /// Matches one or more of the characters not allowed in Windows file names: angle brackets,
        /// colon, double quote, slash, backslash, pipe, question mark and asterisk. An occurrence
        /// anywhere in the name is enough to fail it.
        /// </summary>
        private const string FORBIDDEN_CHARACTERS_REGEX = @"[<>:\""/\\|?*]+";

        /// <summary>
        /// SubFolderType is compared with this value to choose an unbounded search, which is passed
        /// to IsSearchSubFolderValid as depth -1; any other value uses the hotfolder's Recursive
        /// count instead.
        /// </summary>
        private const string UNLIMITED_SUBFOLDER_SEARCH = "UnlimitedSubfolderSearch";
        private const string LIMITED_SUBFOLDER_SEARCH = "LimitedSubfolderSearch";
        /// <summary>
        /// CheckPathValidation rejects a path that is exactly one of these strings before it checks
        /// the directory; FORWARD_SLASH is two characters, so it matches only "//".
        /// </summary>
        private const string BACK_SLASH = @"\";
        private const string FORWARD_SLASH = "//";
        private const string DOT = ".";
        private const string DOUBLE_DOT = "..";
        public HFInputValidator(ICPSystem cpSystem) { this._cpSystem = cpSystem; }
        private ICPSystem _cpSystem;
        /// <summary>
        /// Returns an error result only when the element is null or not a hotfolder; otherwise
        /// every problem found goes into valResults and the returned result is success.
        /// </summary>
        public IQuarorioResult Validate(IWorkflowElement wfElement, ref IList<IValidatorResult<IWorkflowElement>> valResults)
        {
            if (wfElement == null || !(wfElement is IHotfolder))
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            }
            IQuarorioResult res = QuarorioResultFactory.GetSuccess();
            // The result is tagged with the submit, save and restore update groups and is added to
            // valResults before any check runs, so the list holds it even when nothing is wrong.
            IValidatorResult<IWorkflowElement> valRes = new ValidationResult<IWorkflowElement>(wfElement, UpdateGroup.Submit2HF | UpdateGroup.Save2HF | UpdateGroup.Restore_HF_properties);
            valResults.Add(valRes);

            IHotfolder hotfolder = wfElement as IHotfolder;

            res = CheckNameValidation(hotfolder, ref valRes);
            if (!res.Succeeded)
            {
                return res;
            }

            res = CheckPathValidation(hotfolder, ref valRes);
            if (!res.Succeeded)
            {
                return res;
            }

            // Only job-ticket and smart hotfolders are limited to a single workflow; other types
            // skip this count.
            if (hotfolder.HotfolderType == QUARORIO.Types.HotfolderType.JobTicket || hotfolder.HotfolderType == QUARORIO.Types.HotfolderType.SmartHotfolder)
            {
                res = CheckNumberOfWorkflows(hotfolder, ref valRes);
                if (!res.Succeeded)
                {
                    return res;
                }
            }

            // The licence check runs for every hotfolder type, and the workflow manager decides
            // whether there is a problem.
            res = CheckSmartJobticketLic(hotfolder, ref valRes);
            if (!res.Succeeded)
            {
                return res;
            }
            // NT printer settings are checked only when the hotfolder uses an NT printer.
            if (hotfolder.UseNTPrinter)
            {
                res = CheckNTPrinterSettingsValidation(hotfolder, ref valRes);
                if (!res.Succeeded)
                {
                    return res;
                }
            }

            res = CheckSmartHFRules(hotfolder, ref valRes);
            return res;
        }

        public Validatorgroup Group
        {
            get { return Validatorgroup.Hotfolder; }
        }

        /// <summary>
        /// An empty name adds one error; otherwise the forbidden-character and name-in-use checks
        /// run independently, so a name like "a?b" that is also taken gets two errors.
        /// </summary>
        private IQuarorioResult CheckNameValidation(IHotfolder hotfolder, ref IValidatorResult<IWorkflowElement> valRes)
        {
            HFInputError<IWorkflowElement> newError = null;

            if (string.IsNullOrEmpty(hotfolder.Name))
            {
                newError = new HFInputError<IWorkflowElement>(hotfolder);
                newError.Description = string.Format(Resources.ErrMsg_no_name);
                valRes.errors.Add(newError);
            }
            else
            {
                Regex reg = new Regex(FORBIDDEN_CHARACTERS_REGEX);
                if (reg.IsMatch(hotfolder.Name))
                {
                    newError = new HFInputError<IWorkflowElement>(hotfolder);
                    newError.Description = Resources.ValidatorMessage_HotfolderDialog_ForbiddenCharactersInHotfolderName;
                    valRes.errors.Add(newError);
                }
                if (_cpSystem.SystemPools.HotfolderPool.IsHotfolderNameInUse(hotfolder.ID, hotfolder.Name))
                {
                    newError = new HFInputError<IWorkflowElement>(hotfolder);
                    newError.Description = string.Format(Resources.ErrMsg_name_exists);
                    valRes.errors.Add(newError);
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// An empty path adds one error and returns at once. Otherwise the path is compared with
        /// every other hotfolder that is not deleted, and then the path itself is checked. Each
        /// conflict breaks the loop, so at most one conflict with another hotfolder is reported.
        /// </summary>
        private IQuarorioResult CheckPathValidation(IHotfolder hotfolder, ref IValidatorResult<IWorkflowElement> valRes)
        {
            if (string.IsNullOrEmpty(hotfolder.Path))
            {
                HFInputError<IWorkflowElement> newError = new HFInputError<IWorkflowElement>(hotfolder);
                newError.Description = string.Format(Resources.ErrMsg_noHFpath);
                valRes.errors.Add(newError);
                return QuarorioResultFactory.GetSuccess();
            }
            foreach (var hf in _cpSystem.SystemPools.HotfolderPool.GetAllHotfolders())
            {
                if (hotfolder.ID != hf.ID && hf.CurrentState != HotFolderState.Deleted)
                {
                    var firstHFPath = hf.Path;
                    var secondHFPath = hotfolder.Path;
                    // Both paths get a trailing separator and are lowercased, so for example
                    // "D:\Input" and "d:\input\" compare as equal.
                    if (!firstHFPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    {
                        firstHFPath = string.Format("{0}{1}", firstHFPath, Path.DirectorySeparatorChar);
                    }
                    if (!secondHFPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    {
                        secondHFPath = string.Format("{0}{1}", secondHFPath, Path.DirectorySeparatorChar);
                    }
                    firstHFPath = firstHFPath.ToLower();
                    secondHFPath = secondHFPath.ToLower();

                    if (hf.ID != hotfolder.ID && object.Equals(firstHFPath, secondHFPath))
                    {
                        HFInputError<IWorkflowElement> newError = new HFInputError<IWorkflowElement>(hotfolder);
                        newError.Description = string.Format(Resources.ErrMsg_path_exists);
                        valRes.errors.Add(newError);
                        break;
                    }
                    // When this hotfolder searches subfolders, it conflicts if the other
                    // hotfolder's folder lies below its own within its search depth, since that
                    // folder would fall inside this search.
                    if (hotfolder.SearchSubFolder)
                    {                      
                        if (IsSearchSubFolderValid(secondHFPath, firstHFPath, hotfolder.SubFolderType == UNLIMITED_SUBFOLDER_SEARCH ? -1 : hotfolder.Recursive))
                        {
                            HFInputError<IWorkflowElement> newError = new HFInputError<IWorkflowElement>(hotfolder);
                            newError.Description = string.Format(Resources.ErrMsg_path_exists);
                            valRes.errors.Add(newError);
                            break;
                        }                          
                    }
                    // This is the reverse case: the other hotfolder's subfolder search, using that
                    // hotfolder's own depth setting, reaches down into this hotfolder's folder.
                    if (hf.SearchSubFolder)
                    {
                        if (IsSearchSubFolderValid(firstHFPath, secondHFPath, hf.SubFolderType == UNLIMITED_SUBFOLDER_SEARCH ? -1 : hf.Recursive))
                        {
                            HFInputError<IWorkflowElement> newError = new HFInputError<IWorkflowElement>(hotfolder);
                            newError.Description = string.Format(Resources.ErrMsg_path_exists);
                            valRes.errors.Add(newError);
                            break;
                        }
                    }
                }
            }

            // After the exact-string rejects, the folder must exist, and the path must equal
            // Path.GetFullPath of itself. Relative paths such as "Input", or paths with ".."
            // segments such as "D:\a\..\b" (which becomes "D:\b"), are therefore reported as
            // invalid even when the folder exists.
            if ( hotfolder.Path == BACK_SLASH || hotfolder.Path == FORWARD_SLASH || hotfolder.Path == DOT || hotfolder.Path == DOUBLE_DOT)
            {
                HFInputError<IWorkflowElement> newError = new HFInputError<IWorkflowElement>(hotfolder);
                newError.Description = string.Format(Resources.ErrMsg_invalidHFInputPath);
                valRes.errors.Add(newError);
            }
            else if (!Directory.Exists(hotfolder.Path))
            {
                HFInputError<IWorkflowElement> newError = new HFInputError<IWorkflowElement>(hotfolder);
                newError.Description = string.Format(Resources.ErrMsg_invalidHFInputPath);
                valRes.errors.Add(newError);
            } else if (!object.Equals(Path.GetFullPath(hotfolder.Path), hotfolder.Path))
            {
                HFInputError<IWorkflowElement> newError = new HFInputError<IWorkflowElement>(hotfolder);
                newError.Description = string.Format(Resources.ErrMsg_invalidHFInputPath);
                valRes.errors.Add(newError);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Returns true when hfFirstPath is a proper ancestor of hfSecondPath at most depth levels
        /// up; -1 means no limit. Both paths are lowercased and lose one trailing separator. The
        /// loop then replaces the second path with its parent until it equals the first, no parent
        /// is left, or the depth is used up. Identical paths give false because only parents are
        /// compared. Example: first "d:\in", second "d:\in\a\b": with depth 1 only "d:\in\a" is
        /// checked and the result is false; with depth 2 the walk reaches "d:\in" and returns true.
        /// </summary>
        private bool IsSearchSubFolderValid(string hfFirstPath, string hfSecondPath, int depth = -1)
        {
            bool res = false;
            hfFirstPath = hfFirstPath.ToLower();
            hfSecondPath = hfSecondPath.ToLower();
            if (hfFirstPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                hfFirstPath = hfFirstPath.Remove(hfFirstPath.Length - 1);
            if (hfSecondPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                hfSecondPath = hfSecondPath.Remove(hfSecondPath.Length - 1);
            while (!res)
            {
                // GetParent returns null once there is no parent folder left, which ends the walk
                // with false.
                var firstFolder = System.IO.Directory.GetParent(hfSecondPath);
                if (firstFolder == null)
                    break;
                string secondPath = firstFolder.FullName;
                if (string.Equals(hfFirstPath, secondPath))
                {
                    res = true;
                }
                else
                    hfSecondPath = secondPath;
                // Each pass uses one level of depth; with -1 the counter is left alone and the
                // walk continues up to the top.
                if (depth != -1)
                {
                    if (--depth == 0)
                        break;
                }
            }

            return res;
        }

        /// <summary>
        /// A licence problem is recorded as an error but does not stop the remaining checks.
        /// </summary>
        private IQuarorioResult CheckSmartJobticketLic(IHotfolder hotfolder, ref IValidatorResult<IWorkflowElement> valRes)
        {
            if (_cpSystem.WorkflowManager.DoWeHaveProblemWithStandardAPILicence(hotfolder))
            {
                HFInputError<IWorkflowElement> newError = new HFInputError<IWorkflowElement>(hotfolder);
                newError.Description = Resources.HFInputValidator_ValidateSmartJobticketLic;
                valRes.errors.Add(newError);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Counts the workflows attached to this hotfolder in the workflow pool. More than one
        /// gives a single error whose message is filled with either the smart-hotfolder or the
        /// job-ticket wording.
        /// </summary>
        private IQuarorioResult CheckNumberOfWorkflows(IHotfolder iHotfolder, ref IValidatorResult<IWorkflowElement> valRes)
        {
            if (_cpSystem.SystemPools.WorkflowPool.GetAllWorkflowsForHotfolder(iHotfolder.ID).Count > 1)
            {
                HFInputError<IWorkflowElement> newError = new HFInputError<IWorkflowElement>(iHotfolder);
                if (iHotfolder.HotfolderType == QUARORIO.Types.HotfolderType.SmartHotfolder)
                {
                    newError.Description = string.Format(Resources.HotfolderDialog_SmartHotfolder_NumberOfWorkflowsValidationMessage, Resources.HotfolderDialog_SmartHotfolder_NumberOfWorkflowsValidation_SmartPart);
                }
                else
                {
                    newError.Description = string.Format(Resources.HotfolderDialog_SmartHotfolder_NumberOfWorkflowsValidationMessage, Resources.HotfolderDialog_SmartHotfolder_NumberOfWorkflowsValidation_JobTicketPart);
                }

                valRes.errors.Add(newError);
            }
            return QuarorioResultFactory.GetSuccess();
        }


        /// <summary>
        /// An empty spooler name adds an error and returns at once, so the PPD file is not checked
        /// in that case. A spooler name that is set must differ from that of every other hotfolder
        /// in the pool. That comparison uses case-sensitive string equality, does not skip deleted
        /// hotfolders, and adds at most one error. An empty PPD file then adds its own error.
        /// </summary>
        private IQuarorioResult CheckNTPrinterSettingsValidation(IHotfolder hotfolder, ref IValidatorResult<IWorkflowElement> valRes)
        {
            if (string.IsNullOrEmpty(hotfolder.NTSpooler))
            {
                HFInputError<IWorkflowElement> newError = new HFInputError<IWorkflowElement>(hotfolder);
                newError.Description = string.Format(Resources.ErrMsg_no_spoolerName);
                valRes.errors.Add(newError);
                return QuarorioResultFactory.GetSuccess();
            }
            else
            {
                foreach (var hf in _cpSystem.SystemPools.HotfolderPool.GetAllHotfolders())
                {
                    if (hf.ID != hotfolder.ID)
                    {
                        if (hf.NTSpooler == hotfolder.NTSpooler)
                        {
                            HFInputError<IWorkflowElement> newError = new HFInputError<IWorkflowElement>(hotfolder);
                            newError.Description = string.Format(Resources.ErrMsg_spoolerNameNotUnique);
                            valRes.errors.Add(newError);
                            break;
                        }
                    }
                }
            }

            if (string.IsNullOrEmpty(hotfolder.PPDFile))
            {
                HFInputError<IWorkflowElement> newError = new HFInputError<IWorkflowElement>(hotfolder);
                newError.Description = string.Format(Resources.ErrMsg_no_PPD);
                valRes.errors.Add(newError);
                return QuarorioResultFactory.GetSuccess();
            }


            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Applies only to smart hotfolders; when the assigned rule set cannot be read or is empty,
        /// nothing is checked. Both findings below are added with warning rank.
        /// </summary>
        private IQuarorioResult CheckSmartHFRules(IHotfolder hotfolder, ref IValidatorResult<IWorkflowElement> valRes)
        {
            if (hotfolder.HotfolderType == QUARORIO.Types.HotfolderType.SmartHotfolder)
            {
                string ruleSetXml = string.Empty;
                bool success = _cpSystem.SystemDB.DBCommon.GetSingleSmartHotfolderRuleSet(hotfolder.RulesetForSmartHotfolder, ref ruleSetXml);
                if (!success || string.IsNullOrEmpty(ruleSetXml))
                {
                    return QuarorioResultFactory.GetSuccess();
                }

                SmartHotfolderRuleEntity ruleSetEntity = new SmartHotfolderRuleEntity();
                ruleSetEntity.SetXml(ruleSetXml);
                // Collects the in-use printers from all workflows attached to this hotfolder; with
                // no workflows, or no printers in use, the spot-set check is skipped.
                var workflows = _cpSystem.SystemPools.WorkflowPool.GetAllWorkflowsForHotfolder(hotfolder.ID);
                if (workflows.Count > 0)
                {
                    List<IWFPrinterProperties> validatedPrinters = new List<IWFPrinterProperties>();
                    foreach (IWorkflow wf in workflows)
                    {
                        validatedPrinters.AddRange(wf.ReadOnlyPrinterSettings.Values.Where(x => x.InUse));
                    }

                    if (validatedPrinters.Count > 0)
                    {
                        // The lookup through ValidationHelpers runs only when at least one rule
                        // detail lists spot sets, and it warns when the helper finds a spot set
                        // the rule uses that is unavailable for those printers.
                        var ruleWithDetailWithSpotSets = ruleSetEntity.RuleMappingDetails.Any(detailFromRule => detailFromRule.SpotSets.Count > 0);
                        if (ruleWithDetailWithSpotSets)
                        {
                            var ruleIsUsingUnavailableSpotset = ValidationHelpers.IsRuleUsingUnavailableSpotSet(ruleSetEntity, validatedPrinters, _cpSystem.SystemPools.SpotColorPool);
                            if (ruleIsUsingUnavailableSpotset)
                            {
                                HFInputError<IWorkflowElement> newError = new HFInputError<IWorkflowElement>(hotfolder);
                                newError.Rank = QUARORIO.UIErrorUpdater.MsgRank.Warning;
                                newError.Description = Resources.SmartHotfolderRule_ContainsDetailWithSpotSetThatIsNotAvailableForActivePrintersInWF;
                                valRes.errors.Add(newError);
                            }
                        }


                    }

                }
                // With subfolder search off, any rule detail that matches images by folder
                // (InFolder) produces a warning, whose text is filled with the SearchSubfolder
                // resource.
                if (!hotfolder.SearchSubFolder)
                {
                    var ruleWithDetailWithDeviceLinkConditions = ruleSetEntity.RuleMappingDetails.Any(x => x.ImageRuleType == SmartHotfolderRuleSearchMatchImage.InFolder);
                    if (ruleWithDetailWithDeviceLinkConditions)
                    {
                        HFInputError<IWorkflowElement> newError = new HFInputError<IWorkflowElement>(hotfolder);
                        newError.Rank = QUARORIO.UIErrorUpdater.MsgRank.Warning;
                        newError.Description = string.Format(Resources.SmartHotfolder_ContainsDetailWithFolderConditionWarning, Resources.SearchSubfolder);
                        valRes.errors.Add(newError);
                    }
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }
    }
}
