/*
 * Writes one conversion row per bucket item into TableName, mapping each non-target item of a
 * Bucket to the bucket's Target. GetRelatedEntries picks the items whose ItemID differs from
 * TargetID, Convert inserts rows for one item, and Check reads the table back and expects exactly
 * one matching row per item. For SpotColorDetails and StandardDetails buckets, Convert links the
 * new rows to every RelationID recorded for the same ItemID across
 * Bucket_Report_Creator.ConversionBuckets, instead of only the bucket's own Related conversion.
 * Each successful insert also removes the bucket from Migration.BucketPool, so the pool shrinks as
 * this step runs.
 */
using DbSetup.Migration.Controller;
using DbSetup.Migration.Data;
using System;
using System.Collections.Generic;

namespace DbSetup.Migration.Accessor
{
    class Bucket_Convertion_Creator : RelatedConversionController
    {
        protected override List<Guid> GetRelatedEntries()
        {
            var bucket = Data as Bucket;
            var result = new List<Guid>();
            foreach (var item in bucket.GetAll())
            {
                // The item whose ItemID already equals the target needs no conversion row, so it
                // is left out; a bucket holding only its target item yields an empty list.
                if(item.ItemID != bucket.TargetID)
                    result.Add(item.ID);
            }

            return result;
        }

        protected override bool Convert(Guid entry)
        {
            var bucket = Data as Bucket;
            var bucketItem = bucket.Get(entry);
            // SourceID is set on the shared bucket object for every entry, so after a run it holds
            // the ItemID of the last entry converted.
            bucket.SourceID = bucketItem.ItemID;

            var related = bucket.Related.TheID;
            var allRelateds = new List<Guid>();

            //-------------------------
            //For SpotColorDetails or StandardDetails
            //the Assignment of conversion
            //is different

            if (bucket.EntityType == DbSetup.Migration.Data.EntityType.SpotColorDetails ||
                bucket.EntityType == DbSetup.Migration.Data.EntityType.StandardDetails)
            {
                foreach (var storedBucket in Bucket_Report_Creator.ConversionBuckets.GetAll())
                {
                    foreach (var sount in storedBucket.GetAll())
                    {
                        var conv = sount as EntityConversionItem;
                        var otherRelateds = conv.RelationID;
                        // Contains keeps each RelationID once even when the same ItemID appears in
                        // several stored buckets; two buckets both holding ItemID X with
                        // RelationID R add R only once.
                        if (sount.ItemID == bucketItem.ItemID && !allRelateds.Contains(otherRelateds))
                        {
                            allRelateds.Add(otherRelateds);
                        }
                    }
                }
            }

            // When nothing was found, or the bucket has another EntityType, the bucket's own
            // Related.TheID is used, so at least one insert is attempted.
            if (allRelateds.Count == 0)
            {
                allRelateds.Add(related);
            }

            bool result = true;
            foreach (var rel in allRelateds)
            {
                // Single quotes in the description are doubled so it stays inside the SQL literal,
                // and string.Format writes a null description as an empty string. NEWID() gives
                // each row a fresh ID on the server.
                string query = string.Format("INSERT INTO " + TableName +
                    " ([ID],[Type],[RelatedConversionID],[SourceID],[TargetID],[Description]) " +
                    "VALUES (NEWID(),'{0}','{1}','{2}','{3}','{4}')",
                    bucket.Type, rel, bucketItem.ItemID, bucket.Target, bucket.Description?.Replace("'", "''"));

                var lines = ExecuteNonQuery(query);
                // Exactly one affected row counts as success. Any other count marks the whole
                // entry as failed, but the loop still tries the remaining related IDs.
                if (lines == 1)
                {
                    Trace(bucket.ToString() + " succeed.");
                    // Removal runs on every successful insert, so with several related IDs it is
                    // called once per success.
                    Migration.BucketPool.Remove(bucket.TheID);
                }
                else
                {
                    TraceError(bucket.ToString() + " failed.");
                    result = false;
                }
            }

            return result;
        }

        public override bool Check()
        {
            var bucket = Data as Bucket;
            foreach (var entry in RelatedEntries)
            {
                var item = bucket.Get(entry);

                // No matching row fails the check, and so do several matching rows. The first item
                // that fails ends the check.
                string query = "SELECT ID FROM " + TableName + " WHERE " +
                    "[RelatedConversionID] = '" + bucket.Related.ID + "' AND " +
                    "[SourceID] = '" + item.ItemID.ToString() + "' AND " +
                    "[TargetID] = '" + bucket.Target + "'";

                var result = ExecuteWithResult( query );
                int rows = 0;
                // A result with no tables counts as zero rows.
                if ( result.Tables.Count > 0 )
                {
                    rows = result.Tables[0].Rows.Count;
                }
                if ( rows != 1 )
                    return false;
                
            }

            return true;
        }

        public override string ToString()
        {
            return "Create related conversion";
        }
    }
}
