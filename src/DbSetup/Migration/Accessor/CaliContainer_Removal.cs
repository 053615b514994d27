using System;
using System.Collections.Generic;
using DbSetup.Migration.Controller;
using DbSetup.Migration.Data;

namespace DbSetup.Migration.Accessor
{
    /// <summary>
    /// Removes the CaliContainer entry
    /// </summary>
    class CaliContainer_Removal : CaliContainerController
    {
        /// <summary>
        /// Detects related CaliContainer entries
        /// </summary>
        /// <returns></returns>
        protected override List<Guid> GetRelatedEntries()
        {
            // Finds the source container only when no standard or spot colour detail link still
            // uses it, so a container that is in use is never picked.
            string sql = "SELECT ID FROM " + TableName + " AS CC WHERE CC.ID = '" + Data.Source + "' "+
            	"AND NOT EXISTS (SELECT * FROM StandardDetailsCaliContainers AS SDCC WHERE SDCC.CaliContainer = CC.ID ) "+
            	"AND NOT EXISTS ( SELECT * FROM SpotColorDetailsCaliContainer AS SDCC WHERE SDCC.CaliContainer = CC.ID )";

            return this.ExecuteGuids(sql);
        }

        /// <summary>
        /// Removes the CaliContainer entry 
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
        /// Checks if no CaliContainer entry was found 
        /// </summary>
        /// <returns></returns>
        public override bool Check()
        {
            // Checks by ID alone, so a container kept because it is still linked makes this check
            // fail.
            return SelectEntries("ID", Data.Source).Count == 0;
        }

        /// <summary>
        /// Returns a readable name of the convertor
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Remove Calicontainer";
        }

        #endregion
    }
}
