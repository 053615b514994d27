/*
 * Handles job detail previews through the cached-entity task base: each item goes to the base
 * cache handling, and the unknown-item path uploads the preview stream to storage under the item's
 * key.
 */
using QUARORIO.CP.Amazon.Interfaces;
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class UpdateJobDetailPreviewTask: AmazonCachedEntityTaskBase<AmazonJobDetailPreviewBase>
    {
        #region Constructors
        /// <summary>
        /// Upcasts each preview to the base entity type so the base task can hold them.
        /// </summary>
        public UpdateJobDetailPreviewTask(CPAmazonJobSync env, List<AmazonJobDetailPreview> data)
            : base(env,data.ConvertAll<AmazonJobDetailPreviewBase>(p=>p)) {
        }
        #endregion
        #region AmazonJobTaskBase
        public override string ToString() {
            return "UpdateJobDetailPreviewTask " +_entities.Count;
        }

        protected override bool ProcessItem(AmazonJobDetailPreviewBase item) {
            return ProcessCacheItem(item);
        }

        protected override bool  ProcessUnknownItem(AmazonJobDetailPreviewBase item)
        {
            var previewFile = item as AmazonJobDetailPreview;
           
            // If the upload fails, false is returned and the preview is not disposed.
            if (!(_env as CpAmazonAppService).System.AmazonService.AmazonS3CpGo.UploadFileContent(item.Key, previewFile.GetStream()).Succeeded)
                return false;

            // The preview is released only after its stream has been uploaded.
            previewFile.DisposePreview();
            return true;
        }
        #endregion
    }
}
