/*
 * Uploads job detail previews that are new or have changed since they were last uploaded, using
 * the shared preview cache to skip unchanged ones. After a successful upload the preview is
 * disposed and the item enters the cache. A failed upload leaves it uncached, so it is tried again
 * later.
 */
using BasicTools.Logging;
using QUARORIO.CP.Amazon.Interfaces;
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class NewJobDetailPreviewTask : AmazonCachedEntityTaskBase<AmazonJobDetailPreviewBase>
    {
        public NewJobDetailPreviewTask(CPAmazonJobDetailSync env, List<AmazonJobDetailPreview> data) : base(env, data.ConvertAll(p => (AmazonJobDetailPreviewBase)p))
        {
        }

        public override string ToString()
        {
            return "UpdateJobDetailPreviewTask " + _entities.Count.ToString();
        }

        protected override bool ProcessItem(AmazonJobDetailPreviewBase item)
        {
            return ProcessCacheItem(item);
        }

        protected override bool ProcessUnknownItem(AmazonJobDetailPreviewBase item)
        {
            // Items passed to this constructor are AmazonJobDetailPreview instances, so this cast
            // matches them.
            AmazonJobDetailPreview detailPreview = item as AmazonJobDetailPreview;
            if (!((CPAmazonJobDetailSync)_entityEnv).UploadImagePreview(detailPreview))
                return false;

            // Runs only after a successful upload; on failure the preview is kept.
            detailPreview.DisposePreview();
            return true;
        }
    }
}
