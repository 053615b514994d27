using System;
using System.Collections.Generic;
using DbSetup.Migration.Controller;
using DbSetup.Migration.Data;

namespace DbSetup.Migration.Accessor
{
    /// <summary>
    /// Removes the CaliContainerDetail entry for a CaliContainer
    /// </summary>
    class CaliContainerDetail_Removal : CaliContainerDetailController
    {
        /// <summary>
        /// Detects related CaliContainerDetail entries
        /// </summary>
        /// <returns></returns>
        protected override List<Guid> GetRelatedEntries()
        {
            // Selects details whose ID column equals the source container ID.
            return this.SelectEntries("ID", this.Data.Source);
        }

        /// <summary>
        /// Removes the CaliContainerDetail entry 
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        protected override bool Convert(Guid entry)
        {          

            if (this.RemoveEntry(entry))
            {
                Trace("Done.");
                return true;
            }

            return false;
        }

        #region IConversion Members

        /// <summary>
        /// Checks if no CaliContainerDetail entry was found 
        /// </summary>
        /// <returns></returns>
        public override bool Check()
        {
            // Done once no matching detail is left.
            return GetRelatedEntries().Count == 0;
        }

        #endregion
    }
}
