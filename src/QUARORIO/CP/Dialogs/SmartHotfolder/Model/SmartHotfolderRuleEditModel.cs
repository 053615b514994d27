/*
 * Holds the state a smart hotfolder rule edit dialog works on: the rule entity being edited in
 * place, the dialog mode, whether delete and OK are enabled, collected warnings, and fields for
 * testing an image name against the rule. Only the constructor does any work.
 */
using System.Collections.Generic;
using QUARORIO.Controls;
using QUARORIO.CPTypes.Classes;

namespace QUARORIO.CP.Dialogs.SmartHotfolder.Model
{
    public class SmartHotfolderRuleEditModel
    {
        #region constructor

        public SmartHotfolderRuleEditModel()
        {
            // Errors starts as an empty list, so code that adds to or enumerates it right after
            // construction never meets null.
            Errors = new List<QuarorioWarningDescription>();
        }

        #endregion constructor

        #region properties. this is the actual interaction with the entities

        /// <summary>
        /// The entity is being used directly by the Model.
        /// </summary>
        public SmartHotfolderRuleEntity EditingRule { get; set; }

        public bool IsDeleteEnabled { get; set; }

        public bool IsOkEnabled { get; set; }

        public SmartHotfolderRuleDialogMode Mode { get; set; }

        public List<QuarorioWarningDescription> Errors { get; set; }

        public string ImageNameForTest { get; set; }

        public string MatchResult { get; set; }

        public string ImageRuleValueWithoutWildchards { get; set; }

        public string ProofRuleValueWithoutWildchards { get; set; }

        public SmartHotfolderRuleDetailsEntity UsedRuleSetDetail { get; set; }

        #endregion properties. this is the actual interaction with the entities
    }
}
