/*
 * Keeps at most one pending cache request, for a job or an image, and registers itself as the
 * cache client for it. Each new request first cancels whatever was pending, then stores the new id
 * under the lock and asks the matching cache. Cache deliveries are passed on only when they match
 * the current id, so late deliveries for an earlier request are dropped. Job deliveries also carry
 * whether any loaded image uses an OpenColor standard.
 */
using System;
using QUARORIO.Cache.Interface;
using QUARORIO.CacheStructure.Frame;
using QUARORIO.CacheStructure.Job;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.ColorProcessing;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Requests the job or image the details area shows from the cache and hands it on when the
    /// cache delivers it (also later updates of it). A new request replaces the previous one.
    /// </summary>
    public class JobRequestor : ICacheClient<ICachedJob>, ICacheClient<ICachedFrame>
    {
        private readonly JobDetailsBaseInfo.JobChangedDelegate _onJobChanged;
        private readonly JobDetailsBaseInfo.ImageChangeDelegate _onImageChanged;
        private readonly IMainCache _cache;
        /// <summary>
        /// Guards _jobId and _imageId between request calls and cache callbacks.
        /// </summary>
        private readonly object _sync = new object();
        /// <summary>
        /// Guid.Empty means nothing is requested.
        /// </summary>
        private Guid _jobId = Guid.Empty;
        private Guid _imageId = Guid.Empty;

        public JobRequestor(JobDetailsBaseInfo.JobChangedDelegate onJobChanged, JobDetailsBaseInfo.ImageChangeDelegate onImageChanged, IMainCache cache)
        {
            _onJobChanged = onJobChanged;
            _onImageChanged = onImageChanged;
            _cache = cache;
        }

        public void JobRequest(Guid jobId)
        {
            // CancelRequests clears both ids, so a job request also ends a pending image request,
            // and the reverse.
            CancelRequests();
            lock (_sync)
                _jobId = jobId;
            if (jobId != Guid.Empty)
                _cache.Jobs.GetCacheItem(jobId, this, false);
        }

        public void ImageRequest(Guid imageId)
        {
            CancelRequests();
            lock (_sync)
                _imageId = imageId;
            if (imageId != Guid.Empty)
                _cache.Images.GetCacheItem(imageId, this, false);
        }

        private void CancelRequests()
        {
            // The ids are copied and cleared inside the lock, and Cancel is called outside it, so
            // the lock is never held during calls into the cache.
            Guid jobId, imageId;
            lock (_sync)
            {
                jobId = _jobId;
                imageId = _imageId;
                _jobId = Guid.Empty;
                _imageId = Guid.Empty;
            }
            if (jobId != Guid.Empty)
                _cache.Jobs.Cancel(jobId, this);
            if (imageId != Guid.Empty)
                _cache.Images.Cancel(imageId, this);
        }

        void ICacheClient<ICachedJob>.OnCacheItemUpdate(ICachedJob item)
        {
            lock (_sync)
            {
                // Only the id check happens under the lock; the delegate below is called outside
                // it.
                if (item == null || item.JobID != _jobId)
                    return;
            }
            // The delegate runs on whichever thread the cache delivers on.
            _onJobChanged(this, new RequestJobEventArgs(item.Job, ContainsOpenColorStandard(item.Job)));
        }

        void ICacheClient<ICachedFrame>.OnCacheItemUpdate(ICachedFrame item)
        {
            lock (_sync)
            {
                if (item == null || item.FrameID != _imageId)
                    return;
            }
            _onImageChanged(this, new RequestImageEventArgs(item.Frame));
        }

        /// <summary>
        /// True when an image of the job (as far as its frames are loaded) is proofed to an
        /// OpenColor standard.
        /// </summary>
        private static bool ContainsOpenColorStandard(IJob job)
        {
            if (job == null || job.ReadOnlyChildsList == null)
                return false;

            foreach (IJobElement frame in job.ReadOnlyChildsList)
            {
                // Only two levels are scanned: the job's children, then their children. A frame
                // with no child list is skipped.
                IChilds children = frame as IChilds;
                if (children == null || children.ReadOnlyChildsList == null)
                    continue;
                foreach (IJobElement element in children.ReadOnlyChildsList)
                {
                    IImage image = element as IImage;
                    if (image != null && image.ColorProcess != null &&
                        image.ColorProcess.TypeOfStandardDefinition == StandardType.OpenColor)
                        return true;
                }
            }
            return false;
        }
    }
}
