/*
 * Repoints StandardDetailsCaliContainers rows from each non-reference StandardDetail in a Bucket
 * to the bucket's Target. GetRelatedEntries lists every item except the bucket's Reference, and
 * Convert updates the row that matches that item's Container and ItemID. Check passes only when no
 * row still pairs a listed item's Container with its old ItemID.
 */
using DbSetup.Migration.Controller;
using DbSetup.Migration.Data;
using System;
using System.Collections.Generic;

namespace DbSetup.Migration.Accessor
{
    class Bucket_SDCC_Convertor : BucketController
    {
        protected override List<Guid> GetRelatedEntries()
        {
            var bucket = Data as Bucket;
            var result = new List<Guid>();
            foreach (var item in bucket.GetAll())
            {
                // The comparison is by object reference, so only the Reference item itself is
                // skipped; if Reference is null, every item is listed.
                if(item != bucket.Reference)
                    result.Add(item.ID);
            }

            return result;
        }

        protected override bool Convert(Guid entry)
        {
            var bucket = Data as Bucket;
            var typed = bucket.Get(entry) as StandardDetailItem;
            Trace("StandardDetail " + typed.ItemID.ToString() + " -> " + bucket.Target);
            string query = "UPDATE StandardDetailsCaliContainers SET " +
                "StandardDetail = '" + bucket.Target + "' " +
                "WHERE CaliContainer = '" + typed.Container.ToString() + "' " +
                "AND StandardDetail = '" + typed.ItemID.ToString() + "'";

            var lines = ExecuteNonQuery(query);
            // Zero updated rows is traced, and Convert still reports failure, because success
            // requires exactly one updated row.
            if (lines == 0)
                Trace("No StandardDetailsCaliContainer updated");
            return lines == 1;
        }

        public override bool Check()
        {
            foreach (var entry in RelatedEntries)
            {
                var entity = (Data as Bucket).Get(entry) as StandardDetailItem;
                string query = "SELECT * FROM StandardDetailsCaliContainers WHERE CaliContainer = '" + entity.Container.ToString() + "' " +
                    "AND StandardDetail = '" + entity.ItemID.ToString() + "'";

                var result = ExecuteWithResult(query);
                // Any remaining row with the old StandardDetail for that container fails the check
                // at once.
                if (result.Tables.Count > 0 && result.Tables[0].Rows.Count > 0)
                    return false;
            }

            return true;
        }

        public override string ToString()
        {
            return "Convert " + Data?.ToString();
        }
    }
}
