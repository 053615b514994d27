/*
 * Holds the state of a rule-list dialog: the rule entities, the selection as Guid values, flags
 * for which actions are available, and the context of the rule being edited. It only stores
 * values, and other code reads and sets them.
 */
using System;
using System.Collections.Generic;

using QUARORIO.CP.Dialogs.SmartHotfolderRuleSet.Controllers;
using QUARORIO.CP.Dialogs.SmartHotfolderRuleSet.Views;
using QUARORIO.CPTypes.Classes;

namespace QUARORIO.CP.Dialogs.SmartHotfolderRuleSet.Model
{
    public class SmartHotfolderRulesDialogModel
    {
        /// <summary>
        /// Both lists start empty rather than null, so callers can add to them or count them at
        /// once. ExistingRuleSetsForValidation gets no default and stays null until it is assigned.
        /// </summary>
        public SmartHotfolderRulesDialogModel() 
        {
            SmartHotfolderRuleEntitys = new List<SmartHotfolderRuleEntity>();
            SelectedSmartHotfolderRuleEntitys = new List<Guid>();
        }

        public List<SmartHotfolderRuleEntity> SmartHotfolderRuleEntitys { get; set; }
        /// <summary>
        /// Holds Guid values rather than entity references, and nothing here keeps them in step
        /// with SmartHotfolderRuleEntitys.
        /// </summary>
        public List<Guid> SelectedSmartHotfolderRuleEntitys { get; set; }

        /// <summary>
        /// The enable flags default to false and are not derived from the selection here.
        /// </summary>
        public bool IsDuplicateEnabled { get; set; }
        public bool IsDeleteEnabled { get; set; }
        public bool IsEditEnabled { get; set; }
        public bool IsImportEnabled { get; set; }
        public bool IsExportEnabled { get; set; }

        public ISmartHotfolderRuleEditController EditingRuleController { get; set; }
        public ISmartHotfolderRuleEditDlg EditingRuleView { get; set; }

        public SmartHotfolderRuleEntity EditingRuleEntity { get; set; }
        public List<string> ExistingRuleSetsForValidation { get; set; }
        public SmartHotfolderRuleDialogMode EditingRuleMode { get; set; }
    }
}
