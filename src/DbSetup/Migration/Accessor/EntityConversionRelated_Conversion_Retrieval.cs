/*
 * Loads the EntityConversionRelation rows tied to conversions whose TargetID equals Data.Target
 * into the static Conversions pool, where other code can read them. GetRelatedEntries finds the
 * relation IDs through a join with EntityConversion, Convert reads one row from TableName and adds
 * it as a RelatedEntity, and Check passes when every currently selected ID is in the pool.
 */
using DbSetup.Migration.Controller;
using DbSetup.Migration.Data;
using System;
using System.Collections.Generic;

namespace DbSetup.Migration.Accessor
{
    class EntityConversionRelated_Conversion_Retrieval : RelatedConversionController
    {
        /// <summary>
        /// The pool is shared by every instance. Each construction clears it, so it holds only
        /// entries added since the most recent instance was created.
        /// </summary>
        public static EntityConversionPool Conversions = new EntityConversionPool();

        public EntityConversionRelated_Conversion_Retrieval()
        {
            Conversions.Clear();
        }

        protected override List<Guid> GetRelatedEntries()
        {
            var query = "SELECT ECR.ID " +
                "FROM EntityConversionRelation ECR, EntityConversion EC " +
                "WHERE ECR.RelatedConversionID = EC.ID " +
                "AND EC.TargetID = '" + Data.Target + "'";

            return ExecuteGuids(query);
        }

        protected override bool Convert(Guid entry)
        {
            var query = "SELECT * FROM " + TableName + " WHERE ID = '" + entry.ToString() + "'";
            var result = ExecuteWithResult(query);
            // A missing table or row makes Convert report failure and leaves the pool untouched.
            if (result.Tables.Count == 0 || result.Tables[0].Rows.Count == 0)
                return false;

            // Columns are read by position: 0 ID, 1 Type, 3 SourceID, 4 TargetID and 5
            // Description, with column 2 not read. A value in column 0, 3 or 4 that is not a GUID
            // makes the Guid constructor throw.
            var entity = new RelatedEntity
            {
                TheID = new Guid(result.Tables[0].Rows[0][0].ToString()),
                Related = Data,
                Type = result.Tables[0].Rows[0][1].ToString(),
                SourceID = new Guid(result.Tables[0].Rows[0][3].ToString()),
                TargetID = new Guid(result.Tables[0].Rows[0][4].ToString()),
                Description = result.Tables[0].Rows[0][5].ToString()
            };

            Conversions.Add(entity);
            return true;
        }

        public override bool Check()
        {
            foreach (var entry in GetRelatedEntries())
            {
                if (!Conversions.Contains(entry))
                    return false;
            }

            return true;
        }

        public override String ToString()
        {
            return "Get related Convertion";
        }
    }
}
