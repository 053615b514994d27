/*
 * Groups, de-duplicates and cleans up StandardDetails around the CaliContainer given by
 * Data.Target. StandardDetail_Bucket_Creator clears the shared Migration.BucketPool and fills it
 * with one item per StandardDetail linked to Data.Target, together with counts of its container
 * links and conversion relations; its Convert then points each bucket's TargetID at the ItemID of
 * its Reference item. StandardDetailCaliContainer_Duplicate_Removal deletes repeated
 * StandardDetail and CaliContainer link rows down to one. StandardDetail_Unlinked_Removal deletes
 * StandardDetails that no link row refers to and warns about conversion rows that still target
 * them.
 */
using DbSetup.Migration.Controller;
using DbSetup.Migration.Data;
using System;
using System.Collections.Generic;

namespace DbSetup.Migration.Accessor
{
    /// <summary>
    /// Builds the StandardDetail buckets. Because the constructor empties the pool, the pool
    /// afterwards holds only the groups this instance creates.
    /// </summary>
    class StandardDetail_Bucket_Creator : StandardDetailController
    {
        public StandardDetail_Bucket_Creator()
        {
            Migration.BucketPool.Clear();
        }

        protected override List<Guid> GetRelatedEntries()
        {
            // The join keeps only StandardDetails linked to Data.Target. A detail linked twice to
            // it yields two rows and is passed to the pool twice.
            var query = "SELECT * " +
                "FROM " + TableName + " AS SD, " +
                "StandardDetailsCaliContainers as SDCC " +
                "WHERE SD.ID = SDCC.StandardDetail AND SDCC.CaliContainer = '" + Data.Target + "'";

            var tables = ExecuteWithResult(query);
            var result = new List<Guid>();
            foreach (System.Data.DataRow row in tables.Tables[0].Rows)
            {
                // row["ID"] must be the StandardDetail's ID, because it is spliced into both count
                // queries and handed to the pool.
                var ID = new Guid(row["ID"].ToString());

                // find the amount of references
                String sc = "SELECT COUNT(*) as RefCaliNum " +
                    "FROM " + TableName + " AS SD, StandardDetailsCaliContainers AS SDCC " +
                    "WHERE SD.ID = SDCC.StandardDetail AND SD.ID = '" + ID.ToString() + "' " +
                    "GROUP BY SDCC.StandardDetail";

                // The count covers links to every container, not only Data.Target; a detail used
                // by Data.Target and two other containers gives 3. If no group row comes back, or
                // the value cannot be parsed, califs stays 0.
                var scResult = ExecuteWithResult(sc);
                int califs = 0;
                if (scResult.Tables.Count > 0 && scResult.Tables[0].Rows.Count > 0)
                {
                    int.TryParse(scResult.Tables[0].Rows[0]["RefCaliNum"].ToString(), out califs);
                }

                // find the number of conversion references
                String conv = "SELECT COUNT(*) as RefConversionNum " +
                    "FROM " + TableName + " AS SD, EntityConversionRelation AS ECR " +
                    "WHERE SD.ID = ECR.TargetID AND SD.ID = '" + ID.ToString() + "' " +
                    "GROUP BY ECR.TargetID";

                // This counts the EntityConversionRelation rows whose TargetID is this detail.
                // When none exist, no row comes back and convs stays 0; an unparsable value also
                // leaves it at 0.
                var convResult = ExecuteWithResult(conv);
                int convs = 0;
                if (convResult.Tables.Count > 0 && convResult.Tables[0].Rows.Count > 0)
                {
                    int.TryParse(convResult.Tables[0].Rows[0]["RefConversionNum"].ToString(), out convs);
                }

                // CreateStandardBucketItem receives the raw row and both counts and returns the
                // item together with the bucket it was placed in. The same bucket can come back
                // for several details, so its ID is added to the result only once.
                var item = Migration.BucketPool.CreateStandardBucketItem(ID, row, califs, convs, Data);
                if(!result.Contains(item.Bucket.TheID))
                    result.Add(item.Bucket.TheID);
            }

            // The pool's text is traced once, after every row is processed, so the log shows the
            // final grouping.
            Trace("Groups: " + Environment.NewLine + Migration.BucketPool.ToString());

            return result;
        }

        /// <summary>
        /// The check passes when every listed bucket still in the pool is non-empty and holds an
        /// item whose ItemID equals its TargetID. Buckets no longer in the pool are not examined.
        /// </summary>
        public override bool Check()
        {
            foreach (var ID in RelatedEntries)
            {
                var bucket = Migration.BucketPool.Get(ID) as Bucket;
                if (bucket != null)
                {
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

        /// <summary>
        /// TargetID is set in memory from the Reference item's ItemID, and Check later looks for
        /// that ID among the bucket's items. No database row changes here, and a missing bucket or
        /// Reference gives false.
        /// </summary>
        protected override bool Convert(Guid entry)
        {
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
            return "Create StandardDetail Group";
        }
    }

    /// <summary>
    /// Removes repeated StandardDetail and CaliContainer link rows from TableName, keeping one row
    /// per pair.
    /// </summary>
    class StandardDetailCaliContainer_Duplicate_Removal : StandardDetailsCaliContainerController
    {
        protected override List<Guid> GetRelatedEntries()
        {
            // Joining on ID makes each row match only itself when IDs are unique, so COUNT(*) per
            // group equals the number of link rows for the pair. A pair stored twice gives 2 and
            // is listed by its StandardDetail.
            String query =
                "SELECT SDCC1.[StandardDetail],SDCC1.[CaliContainer],COUNT(*) " +
                "FROM " + TableName + " SDCC1, " + TableName + " SDCC2 " +
                "WHERE SDCC1.ID = SDCC2.ID " +
                "AND SDCC1.StandardDetail = SDCC2.StandardDetail " +
                "AND SDCC1.CaliContainer = SDCC2.CaliContainer " +
                "GROUP BY SDCC1.StandardDetail, SDCC1.CaliContainer " +
                "HAVING COUNT(*) > 1";

            var result = ExecuteWithResult(query);
            var RelatedEntities = new List<Guid>();
            foreach(System.Data.DataRow dr in result.Tables[0].Rows)
            {
                var SC = new Guid(dr[0].ToString());
                var CC = new Guid(dr[1].ToString());

                RelatedEntities.Add(SC);
                // Pairs for another container are listed too, but only warned about, because
                // Convert deletes only links to Data.TargetID.
                if (Data.TargetID != CC)
                {
                    TraceWarning("Unknown duplicate of StandardsDetailsCaliContainers found!");
                }
            }
            if (RelatedEntities.Count == 0)
            {
                TraceVerbose("No duplicate of a StandardDetailsCaliContainer found");
            }
            return RelatedEntities;
        }

        protected override bool Convert(Guid entry)
        {

            bool first = true;

            bool deleting = true;
            while (deleting)
            {
                // The subquery groups the pair's rows by SDCC2.ID, giving each ID a count equal to
                // the pair's total rows. While that count exceeds 1, TOP 1 picks one ID to delete,
                // so 3 rows take two deleting passes and a third pass that removes nothing.
                string query =
                    "DELETE FROM " + TableName +
                    " WHERE " + TableName +
                    ".ID IN (" +
                    "SELECT TOP 1 SDCC2.ID " +
                    "FROM " + TableName + " SDCC1, " + TableName + " SDCC2 " +
                    "WHERE SDCC1.StandardDetail = '" + entry.ToString() + "' " +
                    "AND SDCC1.CaliContainer = '" + Data.TargetID.ToString() + "' " +
                    "AND SDCC1.CaliContainer = SDCC2.CaliContainer " +
                    "AND SDCC1.StandardDetail = SDCC2.StandardDetail " +
                    "GROUP BY SDCC1.StandardDetail, SDCC1.CaliContainer, SDCC2.ID " +
                    "HAVING COUNT(SDCC1.CaliContainer) > 1 " +
                    ")";

                var lines = ExecuteNonQuery(query);
                // Looping until a delete affects no row leaves one link per pair, and that first
                // empty pass ends Convert.
                deleting = lines != 0;

                if (deleting)
                    Trace("StandardDetail: " + entry.ToString());
                if (first && lines == 0)
                {
                    TraceVerbose("Nothing done.");
                }
                first = false;
            }
            // Always returns true; whether duplicates remain is left to Check.
            return true;
        }

        public override bool Check()
        {
            return GetRelatedEntries().Count == 0;
        }

        public override string ToString()
        {
            return "Remove duplicate StandardDetailsCaliContainers";
        }
    }

    /// <summary>
    /// Deletes StandardDetails that are no longer linked to any container, one detail per Convert
    /// call.
    /// </summary>
    class StandardDetail_Unlinked_Removal : StandardDetailController
    {
        protected override List<Guid> GetRelatedEntries()
        {
            // NOT EXISTS selects only details with no StandardDetailsCaliContainers row at all, so
            // a detail still linked to any container is kept.
            String uquery = "SELECT SD.ID" + Environment.NewLine +
                "FROM " + TableName + " AS SD" + Environment.NewLine +
                "WHERE NOT EXISTS ( " + Environment.NewLine +
                "\t    SELECT * " + Environment.NewLine +
                "        FROM StandardDetailsCaliContainers AS SDCC " + Environment.NewLine +
                "        WHERE SDCC.StandardDetail = SD.ID )";

            var entries = ExecuteGuids(uquery);

            if(entries.Count == 0)
            {
                TraceVerbose("No orphaned entities found.");
            }
            return entries;
        }

        protected override bool Convert(Guid entry)
        {
            // Only a removal that reports success is traced and counted as success.
            if (RemoveEntry(entry))
            {
                Trace(entry.ToString());
                return true;
            }

            return false;
        }

        public override bool Check()
        {
            // Conversion rows that still target a listed detail only raise warnings and never make
            // the check fail.
            foreach(var entry in RelatedEntries)
            {
                string query = "SELECT * FROM EntityConversionRelation WHERE TargetID = '" + entry.ToString() + "'";
                var result = ExecuteWithResult(query);
                foreach (System.Data.DataRow row in result.Tables[0].Rows)
                {
                    TraceWarning("There is a EntityConversionRelation for deleted StandardDetail " + entry.ToString());
                }

                query = "SELECT * FROM EntityConversion WHERE TargetID = '" + entry.ToString() + "'";
                result = ExecuteWithResult(query);
                foreach (System.Data.DataRow row in result.Tables[0].Rows)
                {
                    TraceWarning("There is a EntityConversion for deleted StandardDetail " + entry.ToString());
                }
            }

            // The check fails while any unlinked StandardDetail is still found.
            return GetRelatedEntries().Count == 0;
        }

        public override String ToString()
        {
            return "Remove unlinked StandardDetails";
        }

    }
}
