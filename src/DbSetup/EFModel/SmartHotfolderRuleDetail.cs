/*
 * Entity for one detail row of a hotfolder rule. It holds an image rule and a proof rule, each a
 * type and value pair, along with a ticket template and a priority, and links back to its rule
 * through a navigation property.
 */
namespace DbSetup.EFModel
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// Table SmartHotfolderRuleDetail
    /// </summary>
    public class SmartHotfolderRuleDetail
    {
        public Guid ID { get; set; }

        public Guid RuleSetId { get; set; }

        public int ImageRuleType { get; set; }

        public string ImageRuleValue { get; set; }

        public int ProofRuleType { get; set; }

        public string ProofRuleValue { get; set; }

        public string ProofTicketTemplate { get; set; }

        public int Priority { get; set; }

        public virtual SmartHotfolderRule SmartHotfolderRule { get; set; }
    }
}
