/*
 * Prepares and cleans up SpotColorDetails for the CaliContainer given by Data.Target.
 * SpotColorDetail_Bucket_Creator groups every SpotColorDetail linked to Data.Target into buckets
 * in the shared Migration.BucketPool, passing per-detail reference counts, and its Convert sets
 * each bucket's TargetID to the ItemID of its Reference item. SpotColorDetail_Unlinked_Removal
 * deletes details that no SpotColorDetailsCaliContainer row links to and warns about conversion
 * rows that still name them. The bucket creator's constructor clears the pool, so creating one
 * discards buckets built before it.
 */
using DbSetup.Migration.Controller;
using DbSetup.Migration.Data;
using System;
using System.Collections.Generic;

namespace DbSetup.Migration.Accessor
{
    class SpotColorDetail_Bucket_Creator : SpotColorDetailsController
    {
        public SpotColorDetail_Bucket_Creator()
        {
            Migration.BucketPool.Clear();
        }

        protected override List<Guid> GetRelatedEntries()
        {
            var query = "SELECT * " +
                "FROM " + TableName + " AS SD, " +
                "SpotColorDetailsCaliContainer as SCCC " +
                "WHERE SD.ID = SCCC.SpotColorDetail AND SCCC.CaliContainer = '" + Data.Target + "'";

            var tables = ExecuteWithResult(query);
            var result = new List<Guid>();
            foreach (System.Data.DataRow row in tables.Tables[0].Rows)
            {
                // row["ID"] supplies the detail ID used both to build the two count queries and to
                // place the detail in the pool.
                var ID = new Guid(row["ID"].ToString());

                // find the amount of references
                String sc = "SELECT COUNT(*) as RefCaliNum " +
                    "FROM " + TableName + " AS SD, SpotColorDetailsCaliContainer AS SCCC " +
                    "WHERE SD.ID = SCCC.SpotColorDetail AND SD.ID = '" + ID.ToString() + "' " +
                    "GROUP BY SCCC.SpotColorDetail";

                // The count covers links to all containers, Data.Target included; a detail shared
                // by three containers gives 3. With no link, the GROUP BY returns no row and
                // califs stays 0.
                var scResult = ExecuteWithResult(sc);
                int califs = 0;
                if (scResult.Tables.Count > 0 && scResult.Tables[0].Rows.Count > 0)
                {
                    // TryParse leaves califs at 0 when the value cannot be parsed.
                    int.TryParse(scResult.Tables[0].Rows[0]["RefCaliNum"].ToString(), out califs);
                }

                // find the number of conversion references
                String conv = "SELECT COUNT(*) as RefConversionNum " +
                    "FROM " + TableName + " AS SD, EntityConversionRelation AS ECR " +
                    "WHERE SD.ID = ECR.TargetID AND SD.ID = '" + ID.ToString() + "' " +
                    "GROUP BY ECR.TargetID";

                // This counts the EntityConversionRelation rows whose TargetID is this detail.
                // With none, no group row comes back and convs stays 0.
                var convResult = ExecuteWithResult(conv);
                int convs = 0;
                if (convResult.Tables.Count > 0 && convResult.Tables[0].Rows.Count > 0)
                {
                    int.TryParse(convResult.Tables[0].Rows[0]["RefConversionNum"].ToString(), out convs);
                }

                // The pool chooses the bucket from the row and both counts, and the same bucket
                // can come back for several details, so each bucket ID is added to the result
                // once.
                var item = Migration.BucketPool.CreateSpotColorDetailBucketItem(ID, row, califs, convs, Data);
                if (!result.Contains(item.Bucket.TheID))
                    result.Add(item.Bucket.TheID);
            }
            Trace("Groups: " + Environment.NewLine + Migration.BucketPool.ToString());
            return result;
        }

        /// <summary>
        /// For each listed bucket still in the pool, the check passes only if the bucket holds an
        /// item whose ItemID equals the TargetID set by Convert. A bucket no longer in the pool is
        /// skipped and does not fail the check.
        /// </summary>
        public override bool Check()
        {
            foreach (var ID in RelatedEntries)
            {
                var bucket = Migration.BucketPool.Get(ID) as Bucket;
                if (bucket != null)
                {
                    // An empty bucket fails the check at once.
                    if (bucket.Count < 1)
                        return false;
                    BucketItem item = null;
                    foreach (var e in bucket.GetAll())
                    {
                        if (e.ItemID == bucket.TargetID)
                        {
                            item = e;
                            break;
                        }
                    }
                    if (item == null)
                        return false;
                }
            }
            return true;
        }

        protected override bool Convert(Guid entry)
        {
            // Only the in-memory bucket changes: its TargetID becomes the Reference item's ItemID,
            // and nothing is written to the database. A missing bucket, or one without a
            // Reference, reports failure.
            var typedEntity = Migration.BucketPool.Get(entry);
            if (typedEntity == null)
                return false;
            if (typedEntity.Reference == null)
                return false;

            typedEntity.TargetID = typedEntity.Reference.ItemID;
            return true;
        }

        public override String ToString()
        {
            return "Create SpotColorDetail Group";
        }
    }

    /// <summary>
    /// Removes orphaned SpotColorDetails, deleting one detail by ID in each Convert call.
    /// </summary>
    class SpotColorDetail_Unlinked_Removal : SpotColorDetailsController
    {
        protected override List<Guid> GetRelatedEntries()
        {
            // NOT EXISTS keeps only details with no link row at all, so a detail still linked to
            // any container is not selected.
            String uquery = "SELECT SD.ID" + Environment.NewLine +
                "FROM " + TableName + " AS SD" + Environment.NewLine +
                "WHERE NOT EXISTS ( " + Environment.NewLine +
                "\t    SELECT * " + Environment.NewLine +
                "        FROM dbo.SpotColorDetailsCaliContainer AS SDCC " + Environment.NewLine +
                "        WHERE SDCC.SpotColorDetail = SD.ID )";

            var entries = ExecuteGuids(uquery);

            if (entries.Count == 0)
            {
                TraceVerbose("No orphaned entities found.");
            }
            return entries;
        }

        protected override bool Convert(Guid entry)
        {
            // Only a removal that reports success is traced and returns true.
            if (RemoveEntry(entry))
            {
                Trace(entry.ToString());
                return true;
            }

            return false;
        }

        public override bool Check()
        {
            // Conversion rows that still target a listed detail only raise warnings and never fail
            // the check. The result depends only on whether an unlinked detail is still found.
            foreach (var entry in RelatedEntries)
            {
                string query = "SELECT * FROM EntityConversionRelation WHERE TargetID = '" + entry.ToString() + "'";
                var result = ExecuteWithResult(query);
                foreach(System.Data.DataRow row in result.Tables[0].Rows)
                {
                    TraceWarning("There is a EntityConversionRelation for deleted SpotColorDetail" + entry.ToString());
                }

                query = "SELECT * FROM EntityConversion WHERE TargetID = '" + entry.ToString() + "'";
                result = ExecuteWithResult(query);
                foreach (System.Data.DataRow row in result.Tables[0].Rows)
                {
                    TraceWarning("There is a EntityConversion for deleted SpotColorDetail" + entry.ToString());
                }
            }

            return GetRelatedEntries().Count == 0;
        }

        public override String ToString()
        {
            return "Remove unlinked SpotColorDetails";
        }

    }
}
