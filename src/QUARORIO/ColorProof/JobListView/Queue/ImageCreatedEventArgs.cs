/*
 * Event data that carries one Image for subscribers to draw. The constructor stores it, and the
 * property lets handlers read or replace it.
 */
using System;
using System.Drawing;

namespace QUARORIO.ColorProof.JobListView.Queue
{
    #region Class: ImageCreatedEventArgs

    public class ImageCreatedEventArgs : EventArgs
    {
        private Image _imageForDrawing;
        public Image ImageForDrawing
        {
            get { return _imageForDrawing; }
            set { _imageForDrawing = value; }
        }

        public ImageCreatedEventArgs(Image imageForDrawing)
        {
            _imageForDrawing = imageForDrawing;
        }
    }

    #endregion
}
