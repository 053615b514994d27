/*
 * Adds disposal to two preview event-argument types: each subclass releases the images its base
 * holds, either when Dispose is called or when its finalizer runs.
 */
using System.Drawing;

namespace QUARORIO.Caching.Controller.Preview
{
    using Image = global::System.Drawing.Image;
    public class LayoutPreviewEventArgsWithDispose : LayoutPreviewEventArgs, System.IDisposable
    {
        public LayoutPreviewEventArgsWithDispose(ILayoutPreview iLayout, Image image) : base(iLayout, image)
        { }

        ~LayoutPreviewEventArgsWithDispose()
        {
            Dispose();
        }

        public void Dispose()
        {
            // Setting the field to null after disposing makes a second call, such as the finalizer
            // after an explicit Dispose, skip the image.
            if (_image != null)
            {
                _image.Dispose();
                _image = null;
            }
        }
    }

    public class ImageStateEventArgsDispose : ImageStateEventArgs, System.IDisposable
    {
        public ImageStateEventArgsDispose(Image stateSymbol, string stateInfo, Image originalPreview) : base(stateSymbol, stateInfo, originalPreview)
        { }

        ~ImageStateEventArgsDispose()
        {
            Dispose();
        }

        public void Dispose()
        {
            // Each image is checked separately, so either may be null without stopping the other
            // from being released.
            if (_stateSymbol != null)
            {
                _stateSymbol.Dispose();
                _stateSymbol = null;
            }

            if (_originalPreview != null)
            {
                _originalPreview.Dispose();
                _originalPreview = null;
            }
        }
    }
}
