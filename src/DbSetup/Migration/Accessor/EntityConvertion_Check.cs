using DbSetup.Migration.Controller;
using DbSetup.Migration.Data;
using System;
using System.Collections.Generic;
using System.Data;

namespace DbSetup.Migration.Accessor
{
    /// <summary>
    /// Checks that an open conversion can be carried out: its source and its target still exist in
    /// the table of the conversion's entity type. A conversion that is done already (Version set)
    /// or gone has nothing to check.
    /// </summary>
    class EntityConvertion_Check : EntityConversionController
    {
        protected override List<Guid> GetRelatedEntries()
        {
            return ExecuteGuids("SELECT ID FROM EntityConversion WHERE ID = @id AND Version IS NULL", new[] { CreateParameter("@id", Data.TheID) });
        }

        protected override bool Convert(Guid entry)
        {
            string table = EntityRelations.Table(Data.EntityType);
            foreach (Guid id in new[] { Data.SourceID, Data.TargetID })
            {
                DataSet ds = ExecuteWithResult("SELECT COUNT(*) FROM " + table + " WHERE ID = @id", new[] { CreateParameter("@id", id) });
                if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0 || System.Convert.ToInt64(ds.Tables[0].Rows[0][0]) == 0)
                {
                    TraceWarning(Data + ": " + id + " not found in " + table);
                    return false;
                }
            }
            return true;
        }

        public override string ToString()
        {
            return "Check Conversion";
        }
    }
}
