/*
 * Entity for one entry of a channel mapping rule: an input channel name, its alias, an action type
 * and a priority, all held as strings.
 */
namespace DbSetup.EFModel
{
    using System;
    using System.ComponentModel.DataAnnotations.Schema;

    public partial class ChannelMappingRuleDetails
    {
        public System.Guid ID { get; set; }
        public System.Guid RuleSet { get; set; }
        public string InputChannelName { get; set; }
        public string AliasName { get; set; }
        public string ActionType { get; set; }
        public string Priority { get; set; }
        
        public virtual ChannelMappingRule ChannelMappingRule { get; set; }
    }
}
