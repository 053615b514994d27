using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using QUARORIO.Cache.Interface;

namespace QUARORIO.CP.Amazon.Interfaces
{
    /// <summary>
    /// A job detail preview with its picture, uploaded as PNG. The picture is a copy of the rendered
    /// preview, so it can be disposed once uploaded.
    /// </summary>
    public class AmazonJobDetailPreview : AmazonJobDetailPreviewBase
    {
        private Image _preview;

        public AmazonJobDetailPreview(Guid id, string cpId, Guid jobId) : base(id, cpId, jobId)
        {
        }

        public AmazonJobDetailPreview(PreviewPartCreatedEventArgs e, string cpId, Guid jobId)
            : base(e.Info.FrameID, cpId, jobId)
        {
            if (e.PreviewImage != null)
                _preview = new Bitmap(e.PreviewImage);
        }

        /// <summary>
        /// The picture as PNG; an empty stream when there is none.
        /// </summary>
        public Stream GetStream()
        {
            var stream = new MemoryStream();
            if (_preview != null)
                _preview.Save(stream, ImageFormat.Png);
            stream.Position = 0;
            return stream;
        }

        public void DisposePreview()
        {
            _preview?.Dispose();
            _preview = null;
        }
    }
}
