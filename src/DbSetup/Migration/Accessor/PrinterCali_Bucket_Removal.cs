/*
 * Removes the PrinterCali entries listed in a bucket, but only for buckets whose Key contains
 * "NotCalibrated". Any other bucket produces no entries, so nothing is removed.
 */
using DbSetup.Migration.Controller;
using DbSetup.Migration.Data;
using System;
using System.Collections.Generic;

namespace DbSetup.Migration.Accessor
{
    class PrinterCali_Bucket_Removal : PrinterCaliController
    {
        protected override List<Guid> GetRelatedEntries()
        {
            var bucket = Data as Bucket;
            var result = new List<Guid>();

            if (bucket.Key.Contains("NotCalibrated"))
            {
                foreach (var item in bucket.GetAll())
                {
                    // Convert passes the item's ItemID to RemoveEntry, not the bucket item's own
                    // ID.
                    result.Add(item.ItemID);
                }
            }

            return result;
        }

        protected override bool Convert(Guid entry)
        {
            // Only a removal that reports success is traced and returns true.
            if(RemoveEntry(entry))
            {
                Trace(entry.ToString());
                return true;
            }

            return false;
        }

        public override string ToString()
        {
            return "Remove Uncalibrated PrinterCali";
        }
    }
}
