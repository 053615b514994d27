/*
 * Edits one rule set entity in place for its dialog and tells the view which problems remain. Init
 * builds the model around the entity, wires the view and runs Validate once. Init must come first,
 * because Validate and RefreshTest write into the model it creates. Validate gathers errors,
 * warnings and information into one list, derives the OK and Delete flags from it and hands the
 * model to the view. RefreshTest runs the rule set applier on the test image name, and Add or
 * Update serialise the entity to XML for the database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using QUARORIO.Controls;
using QUARORIO.CP.Dialogs.SmartHotfolder.Model;
using QUARORIO.CP.Dialogs.SmartHotfolderRuleSet.Controllers;
using QUARORIO.CP.Dialogs.SmartHotfolderRuleSet.Views;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.SmartHotfolder;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.Dialogs.SmartHotfolder.Controllers
{
    /// <summary>
    /// Controller of the dialog that edits one smart hotfolder rule set: validates name and rule
    /// details, stores the rule set and tests it against an image name.
    /// </summary>
    public class SmartHotfolderRuleEditController : ISmartHotfolderRuleEditController
    {
        #region Fields
        /// <summary>
        /// Regex character class matching any one of &lt; &gt; : " / \ | ? *; a single such
        /// character anywhere in the trimmed name is an error.
        /// </summary>
        private const string FORBIDDEN_CHARACTERS_REGEX = "[<>:\"/\\\\|?*]";

        private readonly ISmartHotfolderRuleEditDlg _view;
        private readonly SmartHotfolderRuleEntity _rule;
        private readonly List<string> _existingNames;
        private readonly SmartHotfolderRuleDialogMode _mode;
        private readonly IDbCommon _dbCommon;
        private readonly ISmartHotfolderRuleSetApplier _ruleSetApplier;
        private readonly ISpotColorPool _spotColorPool;
        private readonly IHotfolderPool _hotfolderPool;
        private readonly string _originalName;
        /// <summary>
        /// Created by Init. Validate and RefreshTest dereference it, so neither may run before
        /// Init.
        /// </summary>
        private SmartHotfolderRuleEditModel _model;
        #endregion

        public SmartHotfolderRuleEditController(ISmartHotfolderRuleEditDlg view, SmartHotfolderRuleEntity rule, List<string> existingNames,
            SmartHotfolderRuleDialogMode mode, IDbCommon dbCommon, ISmartHotfolderRuleSetApplier ruleSetApplier,
            ISpotColorPool spotColorPool, IHotfolderPool hotfolderPool)
        {
            _view = view;
            _rule = rule;
            // A null list becomes empty, so the duplicate check in Validate then finds no clash.
            _existingNames = existingNames ?? new List<string>();
            _mode = mode;
            _dbCommon = dbCommon;
            _ruleSetApplier = ruleSetApplier;
            _spotColorPool = spotColorPool;
            _hotfolderPool = hotfolderPool;
            // While editing, the rule's own name is in the list once and is no clash.
            _originalName = mode == SmartHotfolderRuleDialogMode.Edit ? rule.Name : null;
        }

        #region ISmartHotfolderRuleEditController
        public void Init()
        {
            _model = new SmartHotfolderRuleEditModel();
            _model.EditingRule = _rule;
            _model.Mode = _mode;

            _view.Init(this);
            _view.SetupViewFromModel(_model);
            Validate();
        }

        /// <summary>
        /// Add and Update send the same XML built from the current entity and differ only in the
        /// database call.
        /// </summary>
        public void Add()
        {
            _dbCommon.AddSmartHotfolderRuleSet(CreateXmlDocument());
        }

        public void Update()
        {
            _dbCommon.UpdateSmartHotfolderRuleSet(CreateXmlDocument());
        }

        public void Validate()
        {
            List<QuarorioWarningDescription> errors = new List<QuarorioWarningDescription>();
            // Because of the trim, a name of only spaces counts as empty, and " Rule " clashes
            // with an existing "rule".
            string name = (_rule.Name ?? string.Empty).Trim();

            if (name.Length == 0)
            {
                errors.Add(Error(Resources.SmartHotfolder_ExistingRuleSetNameEmptyWarning));
            }
            else
            {
                if (Regex.IsMatch(name, FORBIDDEN_CHARACTERS_REGEX))
                {
                    errors.Add(Error(Resources.SmartHotfolder_ForbiddenCharactersInName));
                }

                // Counts existing names that are equal after trimming, ignoring case. Example in
                // Edit mode: the original is "Rule1", the list holds "rule1" once and the name is
                // unchanged, so the count of 1 drops to 0 and there is no error. If the name is
                // changed to "Rule2" while "Rule2" exists, the count stays 1 and the name is
                // flagged. In Add mode nothing is subtracted.
                int sameNames = _existingNames.Count(n => string.Equals((n ?? string.Empty).Trim(), name, StringComparison.InvariantCultureIgnoreCase));
                if (_originalName != null && string.Equals(_originalName.Trim(), name, StringComparison.InvariantCultureIgnoreCase))
                {
                    sameNames--;
                }
                if (sameNames > 0)
                {
                    errors.Add(Error(Resources.SmartHotfolder_ExistingRuleSetNameWarning));
                }
            }

            // An empty detail list is an error, and it also leaves Delete disabled below.
            if (_rule.RuleMappingDetails.Count == 0)
            {
                errors.Add(Error(Resources.SmartHotfolder_MissingRuleDetailsWarning));
            }

            // Each detail adds its messages through AddOnce, so a fault shared by several details
            // is listed once.
            foreach (SmartHotfolderRuleDetailsEntity detail in _rule.RuleMappingDetails)
            {
                ValidateDetail(detail, errors);
            }

            // Checked only while editing. The message is Information, so it is shown without
            // disabling OK.
            if (_mode == SmartHotfolderRuleDialogMode.Edit && _hotfolderPool.InUseSmartHotfolderRule(_rule.ID).Count > 0)
            {
                AddOnce(errors, new QuarorioWarningDescription(Resources.SmartHotfolder_RuleSetInUseWarning, WarningType.Information, Resources.SmartHotfolder_RuleSetInUseWarning));
            }

            _model.Errors = errors;
            // Only Error entries block OK; warnings and information do not.
            _model.IsOkEnabled = !errors.Any(e => e.Type == WarningType.Error);
            _model.IsDeleteEnabled = _rule.RuleMappingDetails.Count > 0;
            _view.SetValidationResults(_model);
        }

        /// <summary>
        /// Applies the rule set to the test image name; an empty MatchResult means no detail
        /// matched.
        /// </summary>
        public void RefreshTest()
        {
            string firstMatch = string.Empty;
            SmartHotfolderRuleDetailsEntity usedDetail = null;
            string imageValue = string.Empty;
            string proofValue = string.Empty;

            // With no test name the applier is skipped, and the four results fall back to empty
            // strings and null, which clears any earlier result. Only the model is updated here,
            // not the view.
            if (!string.IsNullOrEmpty(_model.ImageNameForTest))
            {
                _ruleSetApplier.ApplyRules(_rule, _rule.Folder, _model.ImageNameForTest, out firstMatch, out usedDetail, out imageValue, out proofValue);
            }

            _model.MatchResult = firstMatch;
            _model.UsedRuleSetDetail = usedDetail;
            _model.ImageRuleValueWithoutWildchards = imageValue;
            _model.ProofRuleValueWithoutWildchards = proofValue;
        }

        /// <summary>
        /// A new detail after the existing ones, with every spot colour set listed inactive.
        /// </summary>
        public SmartHotfolderRuleDetailsEntity CreateNewEmptyDetailWithSpotSets()
        {
            SmartHotfolderRuleDetailsEntity detail = new SmartHotfolderRuleDetailsEntity();
            detail.ID = Guid.NewGuid();
            detail.RuleSetId = _rule.ID;
            // Places the detail after the existing ones when their priorities run from 1 to n;
            // with three details it gets 4. The detail is not added to the rule here.
            detail.Priority = _rule.RuleMappingDetails.Count + 1;
            detail.ProofTicketTemplate = Resources.SmartHotfolder_EditProofTicket;
            detail.SpotSets = new List<SmartHotfolderRuleDetailSpotSetEntity>();

            int priority = 1;
            // Spot colours are read from the pool on every call and numbered 1, 2, 3 in name
            // order, so their priority follows the alphabet.
            foreach (CP.SpotColors.SpotColor spotColor in _spotColorPool.Get().OrderBy(s => s.Name))
            {
                SmartHotfolderRuleDetailSpotSetEntity spotSet = new SmartHotfolderRuleDetailSpotSetEntity();
                spotSet.Name = spotColor.Name;
                spotSet.Priority = priority++;
                spotSet.Active = false;
                spotSet.Gradation = string.Empty;
                detail.SpotSets.Add(spotSet);
            }
            return detail;
        }
        #endregion

        #region private
        private void ValidateDetail(SmartHotfolderRuleDetailsEntity detail, List<QuarorioWarningDescription> errors)
        {
            string imageValue = detail.ImageRuleValue ?? string.Empty;
            string proofValue = detail.ProofRuleValue ?? string.Empty;

            // For InFolder the image value is a subfolder name, so it must be non-empty and
            // contain none of Path.GetInvalidPathChars. Other image rule types only need a
            // non-empty value.
            if (detail.ImageRuleType == SmartHotfolderRuleSearchMatchImage.InFolder)
            {
                if (imageValue.Trim().Length == 0)
                {
                    AddOnce(errors, Error(Resources.SmartHotfolder_SubfolderNameEmptyError));
                }
                else if (imageValue.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                {
                    AddOnce(errors, Error(Resources.SmartHotfolder_InvalidCharactersInSubfolderNameError));
                }
            }
            else if (imageValue.Trim().Length == 0)
            {
                AddOnce(errors, Error(Resources.SmartHotfolder_MissingImageFileNameWarning));
            }

            if (proofValue.Trim().Length == 0)
            {
                AddOnce(errors, Error(Resources.SmartHotfolder_MissingProofStandardProfileWarning));
            }

            // Wildcards are counted in the untrimmed values.
            int imageStars = imageValue.Count(c => c == '*');
            int proofStars = proofValue.Count(c => c == '*');
            int imageMarks = imageValue.Count(c => c == '?');
            int proofMarks = proofValue.Count(c => c == '?');

            if (imageStars > 1 || proofStars > 1)
            {
                AddOnce(errors, Warning(Resources.SmartHotfolder_MoreThatOneAsterixUsedWarningDescription));
            }
            // Warns when * and ? are mixed within one value. A * in the image value with only ? in
            // the proof value does not trigger this check.
            if ((imageStars > 0 && imageMarks > 0) || (proofStars > 0 && proofMarks > 0))
            {
                AddOnce(errors, Warning(Resources.SmartHotfolder_BothWildchardsUsedWarning));
            }
            // Image and proof values must carry the same total number of wildcards. Example: image
            // "A_*.tif" has 1 and proof "P_??" has 2, so this warning is added. The mixing check
            // above does not fire, because each value uses only one kind.
            if (imageStars + imageMarks != proofStars + proofMarks)
            {
                AddOnce(errors, Warning(Resources.SmartHotfolder_DifferentNumberOfWildchards));
            }
        }

        private static QuarorioWarningDescription Error(string text)
        {
            // The text serves as both message and description, and AddOnce compares descriptions.
            return new QuarorioWarningDescription(text, WarningType.Error, text);
        }

        private static QuarorioWarningDescription Warning(string text)
        {
            return new QuarorioWarningDescription(text, WarningType.Warning, text);
        }

        private static void AddOnce(List<QuarorioWarningDescription> errors, QuarorioWarningDescription warning)
        {
            // Duplicates are found by description alone, so an Error and a Warning with the same
            // text keep only the one added first.
            if (!errors.Any(e => e.Description == warning.Description))
            {
                errors.Add(warning);
            }
        }

        private XmlDocument CreateXmlDocument()
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities. Malformed XML
            // from GetXml throws XmlException.
            doc.XmlResolver = null;
            doc.LoadXml(_rule.GetXml());
            return doc;
        }
        #endregion
    }
}
