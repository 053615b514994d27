/*
 * Contract for a preview service: request previews, cancel a pending request by image ID and
 * callback, shut down, and expose the preview path.
 */
using System;
using QUARORIO.Cache.Interface;
namespace QUARORIO.Caching.Preview
{
    public interface IPreviewService
    {
        void GetPreview(RGBPreviewParams previewParams);
        bool CancelPreview(Guid imageID, PreviewPartCreatedDelegate callback);
        void ShutDown();
        string PreviewPath
        {
            get;
        }
    }
}
