/*
 * Stamps the one EntityConversion row identified by Data.TheID by writing
 * MigrationBase.CurrentVersion into its Version column. Check does no verification and always
 * returns true.
 */
using DbSetup.Migration.Controller;
using DbSetup.Migration.Data;
using System;
using System.Collections.Generic;

namespace DbSetup.Migration.Accessor
{
    class EntityConversion_MarkAsDone : EntityConversionController
    {
        protected override List<Guid> GetRelatedEntries()
        {            
            return new List<Guid>() { this.Data.TheID };
        }

        protected override bool Convert(Guid entry)
        {            
            return this.UpdateEntry(entry, "Version", MigrationBase.CurrentVersion);
        }

        public override bool Check()
        {
            return true;
        }

        public override string ToString()
        {
            return "Mark Conversion";
        }
    }
}
