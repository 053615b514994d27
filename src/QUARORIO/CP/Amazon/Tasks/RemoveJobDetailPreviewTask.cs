/*
 * Deletes image previews that the shared preview cache holds in exactly the given version, then
 * disposes each preview and drops its cache entry. Items the cache lacks, or holds in a different
 * version, are skipped and reported as success.
 */
using BasicTools.Logging;
using QUARORIO.CP.Amazon.Interfaces;
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class RemoveJobDetailPreviewTask : AmazonCachedEntityTaskBase<AmazonJobDetailPreviewBase>
    {
        public RemoveJobDetailPreviewTask(CPAmazonJobDetailSync env, List<AmazonJobDetailPreviewBase> data) : base(env, data)
        {
        }

        public override string ToString()
        {
            return "RemoveJobDetailPreviewTask " + _entities.Count.ToString();
        }

        protected override bool ProcessItem(AmazonJobDetailPreviewBase item)
        {
            // CacheItemExists requires the cached entry to be Equal, so a preview that changed
            // after it was cached is not deleted here.
            if (!CacheItemExists(item))
            {
                Trace(TraceLevels.Verbose, "Skip " + item.Id.ToString());
                return true;
            }

            ((CPAmazonJobDetailSync)_entityEnv).DeleteImagePreview(item);

            AmazonJobDetailPreview detailPreview = item as AmazonJobDetailPreview;
            // An item of the base type that is not an AmazonJobDetailPreview is deleted remotely
            // but has no preview to dispose.
            detailPreview?.DisposePreview();

            RemoveCacheItem(item.Id);
            return true;
        }

        protected override bool ProcessUnknownItem(AmazonJobDetailPreviewBase item)
        {
            return false;
        }
    }
}
