/*
 * Repoints EntityConversionRelation rows whose TargetID is a non-reference item of the bucket so
 * that they target the reference item instead. GetRelatedEntries finds those rows, and Convert
 * rewrites each one. Check passes once the same search returns nothing.
 */
using DbSetup.Migration.Data;
using System;
using System.Collections.Generic;

namespace DbSetup.Migration.Accessor
{
    class Bucket_Conversion_Redirector : Controller.RelatedConversionController
    {
        public Bucket Bucket
        {
            get { return this.Data as Bucket; }
        }

        protected override List<Guid> GetRelatedEntries()
        {
            string sql = string.Empty;

            // Builds one OR term per item other than Bucket.Reference. For example, two such items
            // give " TargetID = 'a' OR TargetID = 'b'".
            foreach(BucketItem item in Bucket.GetAll())
            {
                if(Bucket.Reference != item)
                {
                    if(!string.IsNullOrEmpty(sql))
                    {
                        sql += " OR";
                    }
                    sql += " TargetID = '" + item.ItemID.ToString() + "'";
                }
            }
            // A bucket holding only the reference yields no terms. Returning early avoids a WHERE
            // clause with nothing after it.
            if(string.IsNullOrEmpty(sql))
            {
                return new List<Guid>();
            }
            sql = "SELECT ID FROM " + TableName + " WHERE" + sql;
            return this.ExecuteGuids(sql);
        }       

        protected override bool Convert(Guid entry)
        {
            if(Bucket.Reference == null)
            {
                TraceError("No reference item found.");
                return false;
            }
            if(this.UpdateEntry(entry, "TargetID", Bucket.Reference.ItemID.ToString()))
            {
                Trace("Redirect " + entry +" for " + Bucket.Reference.ItemID.ToString() + " Done.");
                return true;
            }
            return false;
        }

        #region IConversion Members



        public override bool Check()
        {  
            return GetRelatedEntries().Count == 0;
        }

        public override string ToString()
        {
            return "Redirect Conversion";
        }

        #endregion
    }
}
