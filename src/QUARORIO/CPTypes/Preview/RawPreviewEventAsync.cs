using System;

namespace QUARORIO.CPTypes.Preview
{
    /// <summary>
    /// Called when a raw preview made in the background is finished.
    /// </summary>
    /// <param name="context">the context string the caller passed in with the request</param>
    /// <param name="imageID">the image the preview belongs to</param>
    /// <param name="preview">the preview data; null when it could not be made</param>
    public delegate void RawPreviewEventAsync(string context, Guid imageID, byte[] preview);
}
