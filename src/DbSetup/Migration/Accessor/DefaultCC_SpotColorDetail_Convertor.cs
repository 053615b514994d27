/*
 * Repoints the DefaultCaliContainerID of spot color details from Data.Source to Data.Target, one
 * row per related entry. Check passes once no row references the source container.
 */
using System;
using System.Collections.Generic;
using DbSetup.Migration.Controller;

namespace DbSetup.Migration.Accessor
{
    class DefaultCC_SpotColorDetail_Convertor : SpotColorDetailsController
    {
        protected override List<Guid> GetRelatedEntries()
        {
            return this.SelectEntries("DefaultCaliContainerID", this.Data.Source);
        }

        protected override bool Convert(Guid entry)
        {
            this.Trace(entry.ToString());

            return this.UpdateEntry(entry, "DefaultCaliContainerID", this.Data.Target);
        }

        #region IConversion Members

        


        public override bool Check()
        {
            // Reruns the selection, so true means every matching row was moved.
            return this.GetRelatedEntries().Count == 0;
        }

        public override string ToString()
        {
            return "Convert SpotColorDetail.DefaultContainer";
        }

        #endregion
    }
}
