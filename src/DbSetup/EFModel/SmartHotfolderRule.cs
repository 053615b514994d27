/*
 * Entity for a hotfolder rule and its detail rows. The constructor starts the detail collection as
 * an empty HashSet, so details can be added without a null check.
 */
namespace DbSetup.EFModel
{
    #region Using Directives

    using System;
    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// Table SmartHotfolderRule
    /// </summary>
    public class SmartHotfolderRule
    {
        public SmartHotfolderRule()
        {
            this.SmartHotfolderRuleDetail = new HashSet<SmartHotfolderRuleDetail>();
        }

        public Guid ID { get; set; }
        public string Name { get; set; }
        public int SearchType { get; set; }
        public string Folder { get; set; }
        public System.DateTime Created { get; set; }

        /// <summary>
        /// Each detail links back to its rule through its own SmartHotfolderRule navigation
        /// property.
        /// </summary>
        public virtual ICollection<SmartHotfolderRuleDetail> SmartHotfolderRuleDetail { get; set; }
    }
}
