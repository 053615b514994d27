/*
 * Entity for a named, timestamped channel mapping rule keyed by a Guid, which owns a collection of
 * ChannelMappingRuleDetails rows.
 */
namespace DbSetup.EFModel
{
    using System;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Collections.Generic;

    public partial class ChannelMappingRule
    {
        public ChannelMappingRule()
        {
            // The set starts empty, so details can be added right away without a null check.
            this.ChannelMappingRuleDetails = new HashSet<ChannelMappingRuleDetails>();
        }

        public System.Guid ID { get; set; }
        public string Name { get; set; }
        public System.DateTime Created { get; set; }

        public virtual ICollection<ChannelMappingRuleDetails> ChannelMappingRuleDetails { get; set; }
    }
}
