/*
 * Moves SpotColorDetailsCaliContainer links from each non-target spot color detail in a bucket to
 * the bucket's target. GetRelatedEntries collects the items to move, and Convert rewrites the link
 * row for each item's container. Check passes once no such link rows remain. Bucket_Creator sets
 * TargetID to the reference ItemID when it uses a reference.
 */
using System;
using System.Collections.Generic;
using DbSetup.Migration.Controller;
using System.Data;
using DbSetup.Migration.Data;

namespace DbSetup.Migration.Accessor
{
    class Bucket_SCCC_Convertor : BucketController
    {
      
        protected override List<Guid> GetRelatedEntries()
        {
            Bucket bucket = this.Data as Bucket;
            List<Guid> ids = new List<Guid>();

            foreach (BucketItem item in bucket.GetAll())
            {
                // Compares ItemID with TargetID but stores item.ID, so Convert looks items up by
                // their bucket key.
                if(item.ItemID == bucket.TargetID)
                {
                    // pick the target directly
                    continue;
                }
                ids.Add(item.ID);
            }
            return ids;
        }

        protected override bool Convert(Guid entry)
        {
            Bucket bucket = this.Data as Bucket;
            SpotColorDetailItem source = bucket.Get(entry) as SpotColorDetailItem;

            this.Trace("SpotColorDetail " + source.ItemID.ToString() + " -> " + bucket.Target);

            // update the SpotColorDetailsCaliContainer
            string upate = "UPDATE SpotColorDetailsCaliContainer SET SpotColorDetail = '" + bucket.Target +
                "' WHERE CaliContainer = '" + source.Container.ToString() + "' AND SpotColorDetail = '" + source.ItemID.ToString() + "'";

            int result = this.ExecuteNonQuery(upate);

            if(result == 0)
            {
                Trace("No SpotColorDetailsCaliContainer updated" );
            }
            // Only exactly one updated row counts as success; zero or several rows give false.
            return result == 1;
        }

        #region IConversion Members

        


        public override bool Check()
        {
            foreach (Guid id in RelatedEntries)
            {

                // Any remaining link row for a source detail and its container fails the check.
                SpotColorDetailItem source = (this.Data as Bucket).Get(id) as SpotColorDetailItem;
                string sql = "SELECT * FROM SpotColorDetailsCaliContainer WHERE CaliContainer = '" + source.Container.ToString() +
                    "' AND SpotColorDetail = '" + source.ItemID.ToString() + "'";

                DataSet ds = this.ExecuteWithResult(sql);

                if(ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    return false;
                }
            }
            return true;
        }

        public override string ToString()
        {
            return "Convert " + this.Data.ToString();
        }

        #endregion
    }
}
