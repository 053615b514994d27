/*
 * Describes one output column of the overview table: caption, Guid, header image and workflow
 * status. Each setter raises OnChange only when the value really changes. A non-null image is
 * stored after ResizeImage has shrunk it if it is larger than the size limit.
 */
using System;
using System.Drawing;
using PropertyChangedEventArgs = QUARORIO.Controls.ImageLayout.PropertyChangedEventArgs;

namespace QUARORIO.Controls.OverviewTable
{
    public class OutputColumn : IOutputColumn
    {
        private string _caption;
        private Guid _outputID;
        private Image _image;
        private QuarorioControlConstants.OverviewWorkFlowState _status;

        public string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                // Equal strings raise nothing.
                if (value != _caption)
                {
                    var oldCaption = _caption;
                    _caption = value;
                    OnChanged(new PropertyChangedEventArgs("Caption", oldCaption, value));
                }
            }
        }

        public Guid OutputID
        {
            get
            {
                return _outputID;
            }
            set
            {
                if (_outputID != value)
                {
                    var oldValue = _outputID;
                    _outputID = value;
                    OnChanged(new PropertyChangedEventArgs("OutputID", oldValue, value));
                }
            }
        }

        public Image Image
        {
            get
            {
                return _image;
            }
            set
            {
                // Compared against the stored, possibly resized, image by reference.
                if (_image != value)
                {
                    var oldValue = _image;
                    _image = value == null ? null : ResizeImage(value);
                    // The event reports the caller's unresized image as the new value, while the
                    // property returns the stored copy.
                    OnChanged(new PropertyChangedEventArgs("Image", oldValue, value));
                }
            }
        }

        public QuarorioControlConstants.OverviewWorkFlowState Status
        {
            get
            {
                return _status;
            }
            set
            {
                if (_status != value)
                {
                    var oldValue = _status;
                    _status = value;
                    OnChanged(new PropertyChangedEventArgs("Status", oldValue, value));
                }
            }
        }

        public event EventHandler<PropertyChangedEventArgs> OnChange;
        protected virtual void OnChanged(PropertyChangedEventArgs e)
        {
            if (OnChange != null)
                OnChange(this, e);
        }

        #region Private methods

        private Image ResizeImage(Image imageToResize)
        {
            //Define a delegate
            Image.GetThumbnailImageAbort myCallback = ThumbnailCallback;

            var targetWidth = 75;
            // Only images with a side over 65 pixels are shrunk. The thumbnail is 55 high and the
            // width keeps the aspect ratio with integer division. For example, a 200x100 image
            // gives 55*200/100 = 110, so 110x55; wide images can end up wider than 75.
            if (imageToResize.Height > targetWidth - 10 || imageToResize.Width > targetWidth - 10)
            {
                var imageWidth = ((targetWidth - 20)*imageToResize.Width)/imageToResize.Height;

                return imageToResize.GetThumbnailImage(imageWidth, targetWidth - 20, myCallback, IntPtr.Zero);
            }
            return imageToResize;
        }

        private bool ThumbnailCallback()
        {
            // GetThumbnailImage requires an abort callback; returning false never asks it to
            // abort.
            return false;
        }

        #endregion
    }
}
