/*
 * Event-argument types that carry data from preview and print events to their handlers. One pairs
 * a layout with its rendered preview image, one pairs a print status with a name, and one bundles
 * a state symbol image and info text with the original preview image. Each class stores its
 * constructor arguments unchanged and exposes them through read-only getters, so handlers cannot
 * replace them.
 */
using System;
using System.Drawing;
using QUARORIO.CPTypes;

namespace QUARORIO.Caching.Controller.Preview
{
    using Image = global::System.Drawing.Image;
    /// <summary>
    ///     Event with preview image as parameter
    /// </summary>
    public class LayoutPreviewEventArgs : EventArgs
    {
        private ILayoutPreview _iLayout;
        protected Image _image;

        public LayoutPreviewEventArgs(ILayoutPreview iLayout, Image image)
        {
            _iLayout = iLayout;
            _image = image;
        }

        public ILayoutPreview LayoutPreview
        {
            get { return _iLayout; }
        }

        public Image PreviewImage
        {
            get { return _image; }
        }
    }

    /// <summary>
    ///     Event with printstatus and scriptname
    /// </summary>
    public class PrintStatusEventArgs : EventArgs
    {
        private PrintStatus _status;
        /// <summary>
        /// The empty-string default is always overwritten by the constructor, so a null name passed
        /// in reaches handlers as null.
        /// </summary>
        private string _name = "";

        public PrintStatusEventArgs(PrintStatus status, string name)
        {
            _status = status;
            _name = name;
        }

        public PrintStatus PrintStatus
        {
            get { return _status; }
        }

        public string Name
        {
            get { return _name; }
        }
    }

    public class ImageStateEventArgs : EventArgs
    {
        protected Image _stateSymbol;
        private string _stateInfo;
        /// <summary>
        /// Holds the preview as it was before any state symbol was applied, so handlers can show
        /// either image.
        /// </summary>
        protected Image _originalPreview;

        public ImageStateEventArgs(Image stateSymbol, string stateInfo, Image originalPreview)
        {
            _stateInfo = stateInfo;
            _stateSymbol = stateSymbol;
            _originalPreview = originalPreview;
        }

        public Image StateSymbol
        {
            get { return _stateSymbol; }
        }

        public string StateInfo
        {
            get { return _stateInfo; }
        }

        public Image OriginalPreview
        {
            get { return _originalPreview; }
        }
    }
}
