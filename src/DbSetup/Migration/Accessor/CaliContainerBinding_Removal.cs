using System;
using System.Collections.Generic;
using DbSetup.Migration.Data;
using DbSetup.Migration.Controller;

namespace DbSetup.Migration.Accessor
{
    /// <summary>
    /// Removes the CaliContainerBinding entries for a CaliContainer
    /// </summary>
    internal class CaliContainerBinding_Removal : CaliContainerBindingController
    {
        /// <summary>
        /// Detects related CaliContainerBinding entries  
        /// </summary>
        /// <returns></returns>
        protected override List<Guid> GetRelatedEntries()
        {
            // Selects bindings whose ID column equals the source container ID.
            return this.SelectEntries("ID", this.Data.Source);
        }

        /// <summary>
        /// Removes the CaliContainerBinding entry 
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        protected override bool Convert(Guid entry)
        {
            if (this.RemoveEntry(entry))
            {
                this.Trace(entry.ToString());
                return true;
            }
            return false;
        }

        #region IConversion Members

        /// <summary>
        /// Checks if no CaliContainerBinding entry was found 
        /// </summary>
        /// <returns></returns>
        public override bool Check()
        {
            // Done once no matching binding is left.
            return GetRelatedEntries().Count == 0;
        }

        #endregion
    }
}
