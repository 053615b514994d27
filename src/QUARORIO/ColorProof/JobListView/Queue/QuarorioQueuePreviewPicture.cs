/*
 * Holds and paints the scaled preview image for one job queue item. CreatePicture marks the
 * picture as wanted and asks the data accessor for picture data. The accessor later raises
 * JobPreviewCreated, and SetupBitmap keeps the image only while it is still wanted, then raises
 * PictureReadyForDraw. DeletePicture drops the image, clears the flag and unloads the accessor's
 * data. Changes to the image are marshalled onto the owner control's thread with BeginInvoke, and
 * Draw paints the image fitted inside the configured margins.
 */
using System;
using QUARORIO.Controls;
using System.Drawing;
using System.Windows.Forms;

using QUARORIO.Tools.InvokeCheck;

namespace QUARORIO.ColorProof.JobListView.Queue
{
    #region Class: QuarorioQueuePreviewPicture

    public class QuarorioQueuePreviewPicture : IJobQueueItemPreviewPicture
    {
        #region Fields

        private QuarorioBaseControl _owner;
        
        /// <summary>
        /// This object owns the image: a stored image is disposed before it is replaced or dropped.
        /// </summary>
        private Image _bitmap;
        /// <summary>
        /// CreatePicture sets this flag and DeletePicture clears it. A preview that arrives after
        /// DeletePicture is not stored, so a late callback cannot bring a picture back.
        /// </summary>
        private bool _makeBitmap;
        private int _xPosition;

        private IQueueListControlConfiguration _drawConfiguration;
        private IJobQueueItemDataAccessor _jobQueueItemDataAccessor;

        #endregion

        #region Constructor

        public QuarorioQueuePreviewPicture(IJobQueueItemDataAccessor jobQueueItemDataAccessor, QuarorioBaseControl owner, IQueueListControlConfiguration drawConfiguration)
        {
            _owner = owner;
            _jobQueueItemDataAccessor = jobQueueItemDataAccessor;
            _drawConfiguration = drawConfiguration;
            // Previews arrive through this event, possibly on another thread, and are routed to
            // SetupBitmap.
            _jobQueueItemDataAccessor.JobPreviewCreated += new EventHandler<ImageCreatedEventArgs>(_jobQueueItemDataAccessor_JobPreviewCreated);
        }

        #endregion Constructor

        #region QuarorioQueuePreviewPictureInterface Members

        /// <summary>
        /// This is the horizontal offset of the item's slot. Draw adds it to SpaceLeft to place the
        /// image.
        /// </summary>
        public int XPosition
        {
            get { return _xPosition; }
            set { _xPosition = value; }
        }

        private void _jobQueueItemDataAccessor_JobPreviewCreated(object sender, ImageCreatedEventArgs e)
        {
            SetupBitmap(e.ImageForDrawing);
        }

        public void Draw(Graphics g)
        {
            if (g == null)
                throw new ArgumentNullException(@"g");

            if (_bitmap != null)
            {
                // For example, with ElementWidth 100 and SpaceLeft and SpaceRight both 5, the area
                // is 100 - (5 + 5 + 9) = 81 pixels wide. The height also loses ProgressbarHeight.
                int drawWidth = _drawConfiguration.ElementWidth - (_drawConfiguration.SpaceLeft + _drawConfiguration.SpaceRight + 9);
                int drawHeight = _drawConfiguration.Height - (_drawConfiguration.SpaceUp + _drawConfiguration.SpaceDown + _drawConfiguration.ProgressbarHeight + 9);

                Size imageDimension = GenerateImageDimensions(_bitmap.Width, _bitmap.Height, drawWidth, drawHeight);

                // The image is anchored at its top-left corner, 3 pixels inside the margins, and
                // is not centred in the area.
                Rectangle layoutPosition = new Rectangle(_xPosition + _drawConfiguration.SpaceLeft + 3, _drawConfiguration.SpaceUp + 3,
                    imageDimension.Width, imageDimension.Height);

                g.DrawImage(_bitmap, layoutPosition);
            }
        }
        /// <summary>
        /// Generates the Image Size, takes the current width and height and the destination width and height and
        /// will lowsize the image if needed.
        /// </summary>
        /// <param name="currW"></param>
        /// <param name="currH"></param>
        /// <param name="destW"></param>
        /// <param name="destH"></param>
        /// <returns></returns>
        public static Size GenerateImageDimensions(int currW, int currH,
                                                  int destW, int destH)
        {
            // The ratio stays 1 when the image already fits, so small images are never enlarged.
            // The final int casts truncate, so sizes round down.
            double ratio = 1;

            //Our dimensions are higher than our arguments.
            if (currH > destH && currW > destW)
            {
                // So figure out which has the biggest difference and,
                // use those to figure out our change value.
                ratio = (double)destW / (double)currW;

                // The smaller ratio wins so that both sides fit. For a 200 by 100 image in an 80
                // by 80 area, 0.4 beats 0.8 and the result is 80 by 40.
                if (ratio > (double)destH / (double)currH)
                    ratio = (double)destH / (double)currH;

            }// One or the other is smaller, and we need to fix it.
            else if (currH > destH)
                ratio = (double)destH / (double)currH;
            else if (currW > destW)
                ratio = (double)destW / (double)currW;

            // Change the dimensions by the smallest value to get the ratio correct.
            // Currently HS based, all changes should be made to dimensions, not the image.
            return new Size((int)(currW * ratio), (int)(currH * ratio));
        }

        private delegate void SetupBitmapCallback(Image bitmap);

        /// <summary>
        /// When called off the owner's thread, this re-enters itself there. The old image is
        /// disposed before the new one is considered. With no owner, it only disposes.
        /// </summary>
        private void SetupBitmap(Image bitmap)
        {
            if (_owner != null)
            {
                if (InvokeCheck.InvokeRequiredShort(_owner) == true)
                {
                    _owner.BeginInvoke(new SetupBitmapCallback(SetupBitmap), bitmap);
                    return;
                }

                if (_bitmap != null)
                {
                    _bitmap.Dispose();
                    _bitmap = null;
                }

                if (_makeBitmap == true)
                {
                    _bitmap = bitmap;
                    OnPictureReadyForDraw();
                }
            }
            else // (this.owner == null)
            {
                if (_bitmap != null)
                {
                    _bitmap.Dispose();
                    _bitmap = null;
                }
            }
        }

        private delegate void CreateDeletePictureCallback();

        /// <summary>
        /// This does nothing without an owner. Otherwise it sets the flag before asking the
        /// accessor, so a preview delivered in response is kept.
        /// </summary>
        public void CreatePicture()
        {
            if (_owner != null)
            {
                if (InvokeCheck.InvokeRequiredShort(_owner) == true)
                {
                    _owner.BeginInvoke(new CreateDeletePictureCallback(CreatePicture));
                    return;
                }

                _makeBitmap = true;

                _jobQueueItemDataAccessor.GetPictureData();
            }
        }

        /// <summary>
        /// This disposes the image and clears the flag before unloading the accessor's data. It
        /// does nothing without an owner.
        /// </summary>
        public void DeletePicture()
        {
            if (_owner != null)
            {
                if (InvokeCheck.InvokeRequiredShort(_owner) == true)
                {
                    _owner.BeginInvoke(new CreateDeletePictureCallback(DeletePicture));
                    return;
                }

                if (_bitmap != null)
                {
                    _bitmap.Dispose();
                    _bitmap = null;
                }

                _makeBitmap = false;

                _jobQueueItemDataAccessor.UnloadPictureData();
            }
        }
        #endregion

        #region Event: PictureReadyForDraw

        /// <summary>
        /// This event is raised on the owner's thread each time SetupBitmap stores a new image.
        /// </summary>
        public event EventHandler<EventArgs> PictureReadyForDraw;

        private void OnPictureReadyForDraw()
        {
            OnPictureReadyForDraw(new EventArgs());
        }

        private void OnPictureReadyForDraw(EventArgs e)
        {
            if (PictureReadyForDraw != null)
                PictureReadyForDraw(this, e);
        }

        #endregion
    }

    #endregion Class: QuarorioQueuePreviewPicture
}
