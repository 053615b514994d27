/*
 * Wraps a layout preview item so it can be drawn and edited on the layout view. It keeps a local
 * copy of the item's coordinates, frame, unit and interactive flag, and changes to coordinates and
 * frame are written back only when Synhronize is called. Mirror, rotate and scale calls go
 * straight to the wrapped item, and its image-state events are raised again with the wrapper as
 * sender. Draw turns the frame into a screen rectangle using zoom, paper offset and scroll, clips
 * it to the chosen view and keeps it for HoverWrapper. The magnet-line helpers snap a position to
 * the frame's edges or centre.
 */
using System;
using System.Drawing;
using QUARORIO.CPTypes.Preview;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Controller.Preview;

namespace QUARORIO.Controls.ImageLayout
{
    public class QuarorioLayoutPreviewWrapper : ILayoutPreview, ILayoutPreviewWrapper, ILayoutSynhronize, IDisposable
    {
        #region Fields
        /// <summary>
        /// Screen rectangle from the last Draw call; it stays empty until Draw has run.
        /// </summary>
        private RectangleF _hoverWrapper;
        private bool _isSelected;
        private bool _isHovered;
        private Image _previewImage;
        private ImageStateEventArgs _previewState;
        private ILayoutPreview _dbValue;
        private RectangleF _coordinates;
        /// <summary>
        /// Set by the Coordinates and Frame setters; Synhronize uses these flags to decide which
        /// values to write back.
        /// </summary>
        private bool _isCoordinatesChanged;
        private RectangleF _frame;
        private bool _isFrameChanged;
        private bool _isInteractive;
        private LengthUnit _previewUnit;
        private Image _statusIcon;
        private RectangleF _uncroppedCoordinates;
        #endregion

        #region Properties
        public RectangleF HoverWrapper
        {
            get { return _hoverWrapper; }
        }

        /// <summary>
        /// The wrapper owns each state assigned here. A replaced state is disposed if it is
        /// disposable, but assigning the same object again disposes nothing.
        /// </summary>
        public ImageStateEventArgs PreviewState
        {
            get
            {
                return _previewState;
            }
            set
            {
                var old = _previewState;
                if (old != value)
                {
                    _previewState = value;
                    if (old is IDisposable)
                    {
                        ((IDisposable)old).Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// A null image is ignored and the current image is kept. Otherwise a clone is stored and
        /// the previous clone is disposed, so the caller keeps ownership of the image it passed.
        /// </summary>
        public void SetPreviewImage(Image image)
        {
            if (image == null)
            {
                return;
            }
            if (_previewImage != null)
            {
                _previewImage.Dispose();
            }
            _previewImage = (Image)image.Clone();
        }

        public ILayoutPreview DbValue
        {
            get
            {
                return _dbValue;
            }
            set
            {
                // Resubscribes to the new item's state events. The old item's handler is removed
                // first.
                if (_dbValue != null)
                {
                    _dbValue.ChangeImageState -= _dbValue_ChangeImageState;
                }
                _dbValue = value;
                // Only the subscription changes here. The cached coordinates, frame, unit and
                // flags keep the previous item's values until ResetValues is called.
                InitializeDbValue();
            }
        }

        public RectangleF Coordinates
        {
            get
            {
                return _coordinates;
            }
            set
            {
                _coordinates = value;
                _isCoordinatesChanged = true;
            }
        }

        /// <summary>
        /// Moving the frame moves the coordinates by the same offset, so the image keeps its place
        /// inside the frame. For example, if Left goes from 10 to 15, x is -5 and Coordinates.X
        /// grows by 5. A change of size alone leaves the coordinates as they are.
        /// </summary>
        public RectangleF Frame
        {
            get
            {
                return _frame;
            }
            set
            {
                float x = _frame.Left - value.Left;
                float y = _frame.Top - value.Top;

                _coordinates.X = _coordinates.X - x;
                _coordinates.Y = _coordinates.Y - y;
                _isCoordinatesChanged = true;

                _frame = value;
                _isFrameChanged = true;
            }
        }

        public bool IsInteractive
        {
            get
            {
                return _isInteractive;
            }
            set
            {
                _isInteractive = value;
            }
        }

        public LengthUnit PreviewUnit
        {
            get
            {
                return _previewUnit;
            }
            set
            {
                _previewUnit = value;
            }
        }

        public Image StatusIcon
        {
            get
            {
                return _statusIcon;
            }
            set
            {
                _statusIcon = value;
            }
        }

        public RectangleF UncroppedCoordinates
        {
            get
            {
                return _uncroppedCoordinates;
            }
            set
            {
                _uncroppedCoordinates = value;
            }
        }
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
            }
        }

        public bool IsHovered
        {
            get
            {
                return _isHovered;
            }
            set
            {
                _isHovered = value;
            }
        }

        /// <summary>
        /// Returns a name only when the wrapped item is a frame tree preview item; otherwise it
        /// returns an empty string, including when there is no item.
        /// </summary>
        public string LayoutName
        {
            get
            {
                var frame = _dbValue as CP.Preview.IFrameTreePreviewItem;
                if (frame != null)
                {
                    return frame.LayoutName;
                }

                return String.Empty;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// dbValue must not be null, because ResetValues reads its properties without a null check.
        /// </summary>
        public QuarorioLayoutPreviewWrapper(ILayoutPreview dbValue)
        {
            _dbValue = dbValue;
            InitData();
        }

        #endregion

        #region Methods

        private void InitData()
        {
            ResetValues();
            InitializeDbValue();
        }

        private void InitializeDbValue()
        {
            if (_dbValue != null)
            {
                // A new wrapper has no subscription yet, and the DbValue setter has already
                // removed this handler, even when the same item is set again, so it is added once.
                _dbValue.ChangeImageState += _dbValue_ChangeImageState;
            }
        }

        public event EventHandler<ImageStateEventArgs> ChangeImageState;
        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the check and the call
        /// can't cause a null call.
        /// </summary>
        protected virtual void OnChangeImageState(ImageStateEventArgs e)
        {
            var handler = ChangeImageState;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Listeners receive the wrapper as sender, not the wrapped item.
        /// </summary>
        void _dbValue_ChangeImageState(object sender, ImageStateEventArgs e)
        {
            OnChangeImageState(e);
        }

        /// <summary>
        /// The transform methods act on the wrapped item only and don't update the cached frame or
        /// coordinates. Each one does nothing when there is no item.
        /// </summary>
        public void MirrorHorizontal()
        {
            if (_dbValue != null)
                _dbValue.MirrorHorizontal();
        }

        public void MirrorVertical()
        {
            if (_dbValue != null)
                _dbValue.MirrorVertical();
        }

        public void RotateLeft()
        {
            if (_dbValue != null)
                _dbValue.RotateLeft();
        }

        public void RotateRight()
        {
            if (_dbValue != null)
                _dbValue.RotateRight();
        }

        public void ScaleX(double scale)
        {
            if (_dbValue != null)
                _dbValue.ScaleX(scale);
        }

        public void ScaleY(double scale)
        {
            if (_dbValue != null)
                _dbValue.ScaleY(scale);
        }

        public void ScaleXWidth(double width)
        {
            if (_dbValue != null)
                _dbValue.ScaleXWidth(width);
        }

        public void ScaleYHeight(double height)
        {
            if (_dbValue != null)
                _dbValue.ScaleYHeight(height);
        }

        public void Draw(Graphics g, bool drawimmages, float pixelsPerUnit, float zoomIndex, float paperOffset,
            float scrollStepX, float scrollStepY, Color hoverColor,
            float hoveredImageBorderThickness,
            ImageLayoutConstants.LayoutImageView imageView, IPaperView paperView,
            System.Collections.Generic.ICollection<object> processingObjects,
            Color selectionColor, float selectedImageBorderThickness)
        {
            // Combines the base scale with the zoom; for example, 4 pixels per unit at zoom 0.5
            // gives 2 pixels per unit.
            float actualPixelsPerUnit = pixelsPerUnit * zoomIndex;

            float x = 0.0f;
            float y = 0.0f;
            float width = 0.0f;
            float height = 0.0f;
            float drawX = 0.0f;
            float drawY = 0.0f;
            float drawWidth = 0.0f;
            float drawHeight = 0.0f;

            // Converts the frame to screen space. For example, Left 10 units, offset 30, scroll 0
            // and 2 pixels per unit give drawX = 30 + 20 = 50.
            drawX = paperOffset - scrollStepX + Frame.Left * actualPixelsPerUnit;
            drawY = paperOffset - scrollStepY + Frame.Top * actualPixelsPerUnit;
            drawWidth = Frame.Width * actualPixelsPerUnit;
            drawHeight = Frame.Height * actualPixelsPerUnit;

            RectangleF wrapper = new RectangleF(drawX, drawY, drawWidth, drawHeight);

            // The full, unclipped frame rectangle is kept for HoverWrapper, even in the cut views
            // where less than this is drawn.
            _hoverWrapper = wrapper;

            // Alpha 100 out of 255 makes the hover border partly transparent.
            var hoverBrush = new SolidBrush(Color.FromArgb(100, hoverColor));
            Pen hoveredImagePen = new Pen(hoverBrush, hoveredImageBorderThickness);
            Pen selectionPen = new Pen(selectionColor, selectedImageBorderThickness);

            // When there is no preview image, the else branch fills a light blue placeholder and
            // draws the hover and selection borders on it.
            if (_previewImage != null && g != null)
            {
                // FullView draws the whole frame with no clipping to the paper or margins.
                if (imageView == ImageLayoutConstants.LayoutImageView.FullView)
                {
                    // Here the image is drawn only if the item is selected, while hover only adds
                    // a border. When the item is neither hovered nor selected, or drawimmages is
                    // false, the else branch draws the image and state symbol without borders.
                    if ((IsHovered || IsSelected) && drawimmages)
                    {
                        if (IsHovered)
                        {
                            g.DrawRectangle(hoveredImagePen, wrapper.X, wrapper.Y, wrapper.Width, wrapper.Height);
                        }
                        if (IsSelected)
                        {
                            try
                            {
                                g.DrawImage(_previewImage, wrapper);
                            }
                            catch (ArgumentNullException ex)
                            {
                                Logging.LogException(ex);
                            }
                            catch (OutOfMemoryException ex)
                            {
                                Logging.LogException(ex);
                            }
                            if (_previewState != null && _previewState.StateSymbol != null)
                            {
                                try
                                {
                                    // Centres the symbol in the frame. For example, a frame at x
                                    // 50 and 100 wide with a 16-pixel symbol gives x = 50 + 50 - 8
                                    // = 92.
                                    g.DrawImage(_previewState.StateSymbol,
                                        wrapper.X + wrapper.Width / 2f - _previewState.StateSymbol.Width / 2f,
                                        wrapper.Y + wrapper.Height / 2f - _previewState.StateSymbol.Height / 2f);
                                }
                                catch (ArgumentNullException ex)
                                {
                                    Logging.LogException(ex);
                                }
                                catch (OutOfMemoryException ex)
                                {
                                    Logging.LogException(ex);
                                }
                            }

                            if (IsSelected)
                            {
                                g.DrawRectangle(selectionPen, wrapper.X, wrapper.Y, wrapper.Width, wrapper.Height);
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            if (_previewImage != null)
                            {
                                g.DrawImage(_previewImage, wrapper);
                            }
                            if (_previewState != null && _previewState.StateSymbol != null)
                            {
                                g.DrawImage(_previewState.StateSymbol,
                                    wrapper.X + wrapper.Width / 2f - _previewState.StateSymbol.Width / 2f,
                                    wrapper.Y + wrapper.Height / 2f - _previewState.StateSymbol.Height / 2f);
                            }
                        }
                        catch (ArgumentNullException ex)
                        {
                            Logging.LogException(ex);
                        }
                        catch (OutOfMemoryException ex)
                        {
                            Logging.LogException(ex);
                        }
                    }
                }
                else
                {
                    // PaperCut clips to the whole paper. In MarginsCut, RightMargin and
                    // BottomMargin act as positions measured from the paper's left and top edges,
                    // since the width is RightMargin - LeftMargin.
                    if (imageView == ImageLayoutConstants.LayoutImageView.PaperCut)
                    {
                        x = paperOffset - scrollStepX;
                        y = paperOffset - scrollStepY;
                        width = paperView.Paper.Width * actualPixelsPerUnit;
                        height = paperView.Paper.Height * actualPixelsPerUnit;
                    }
                    else if (imageView == ImageLayoutConstants.LayoutImageView.MarginsCut)
                    {
                        x = paperOffset - scrollStepX + paperView.Paper.LeftMargin * actualPixelsPerUnit;
                        y = paperOffset - scrollStepY + paperView.Paper.TopMargin * actualPixelsPerUnit;
                        width = (paperView.Paper.RightMargin - paperView.Paper.LeftMargin) * actualPixelsPerUnit;
                        height = (paperView.Paper.BottomMargin - paperView.Paper.TopMargin) * actualPixelsPerUnit;
                    }
                    // Clips the frame's screen rectangle to the visible area, so only the part on
                    // the paper or inside the margins is drawn.
                    wrapper = RectangleF.Intersect(new RectangleF(x, y, width, height), new RectangleF(drawX, drawY, drawWidth, drawHeight));

                    // The source size scales with the visible share of the frame. For example, a
                    // 400-pixel-wide image drawn 200 pixels wide with 150 pixels visible reads 400
                    // / (200 / 150) = 300 image pixels.
                    RectangleF imgDest = new RectangleF(0, 0, _previewImage.Width / (drawWidth / wrapper.Width), _previewImage.Height / (drawHeight / wrapper.Height)); //rectangle to be drawn on original-size image
                    if (drawX < x)
                    {
                        // Shifts the source by the hidden part of the frame. The screen offset is
                        // scaled to image pixels.
                        imgDest.X += (x - drawX) * _previewImage.Width / drawWidth;
                    }
                    // Same shift vertically. For example, 10 hidden screen pixels with a
                    // 300-pixel-high image drawn 150 high move the source down by 20 image pixels.
                    if (drawY < y)
                    {
                        imgDest.Y += (y - drawY) * _previewImage.Height / drawHeight;
                    }


                    // A selection-coloured border is drawn when the item is being processed,
                    // hovered or selected, so hover uses the selection pen in these views.
                    if (processingObjects.Contains(this) || IsHovered || IsSelected)
                    {
                        try
                        {
                            // GraphicsUnit.Pixel makes imgDest be read in source image pixels,
                            // which is how it was computed above.
                            g.DrawImage(_previewImage, wrapper, imgDest, GraphicsUnit.Pixel);
                            if (_previewState != null && _previewState.StateSymbol != null)
                            {
                                g.DrawImage(_previewState.StateSymbol,
                                    wrapper.X + wrapper.Width / 2f - _previewState.StateSymbol.Width / 2f,
                                    wrapper.Y + wrapper.Height / 2f - _previewState.StateSymbol.Height / 2f);
                            }

                            g.DrawRectangle(selectionPen, wrapper.X, wrapper.Y, wrapper.Width, wrapper.Height);
                        }
                        catch (ArgumentNullException ex)
                        {
                            Logging.LogException(ex);
                        }
                        catch (OutOfMemoryException ex)
                        {
                            Logging.LogException(ex);
                        }
                    }
                    else
                    {
                        try
                        {
                            g.DrawImage(_previewImage, wrapper, imgDest, GraphicsUnit.Pixel);
                            if (_previewState != null && _previewState.StateSymbol != null)
                            {
                                g.DrawImage(_previewState.StateSymbol,
                                    wrapper.X + wrapper.Width / 2f - _previewState.StateSymbol.Width / 2f,
                                    wrapper.Y + wrapper.Height / 2f - _previewState.StateSymbol.Height / 2f);
                            }
                        }
                        catch (ArgumentNullException ex)
                        {
                            Logging.LogException(ex);
                        }
                        catch (OutOfMemoryException ex)
                        {
                            Logging.LogException(ex);
                        }
                    }
                }
            }
            else
            {
                g.FillRectangle(Brushes.LightBlue, wrapper);
                if (IsHovered)
                {
                    g.DrawRectangle(hoveredImagePen, wrapper.X, wrapper.Y, wrapper.Width, wrapper.Height);
                }
                if (IsSelected)
                {
                    g.DrawRectangle(selectionPen, wrapper.X, wrapper.Y, wrapper.Width, wrapper.Height);
                }
            }

            // The brush and pens are created on every call and released here.
            hoverBrush.Dispose();
            hoveredImagePen.Dispose();
            selectionPen.Dispose();
        }

        /// <summary>
        /// Writes back only the values whose change flag is set, and does nothing when there is no
        /// wrapped item. IsInteractive, PreviewUnit and UncroppedCoordinates are never written
        /// back.
        /// </summary>
        public void Synhronize()
        {
            if (_dbValue != null)
            {
                if (_isCoordinatesChanged)
                {
                    _dbValue.Coordinates = _coordinates;
                }

                if (_isFrameChanged)
                {
                    _dbValue.Frame = _frame;
                }
            }
        }

        /// <summary>
        /// Reloads the cached values from the wrapped item and drops local edits; the item must not
        /// be null. The change flags keep their current values.
        /// </summary>
        public void ResetValues()
        {
            _coordinates = _dbValue.Coordinates;
            _frame = _dbValue.Frame;
            _isInteractive = _dbValue.IsInteractive;
            _previewUnit = _dbValue.PreviewUnit;
            _uncroppedCoordinates = _dbValue.UncroppedCoordinates;
        }

        /// <summary>
        /// Snaps a position to the frame's top, middle or bottom, measured as frame units times
        /// pixelsPerUnit. Both sides are multiplied by zoomIndex before comparing, so
        /// magnetisePixel is a screen distance. The bounds are strict, so a distance of exactly
        /// magnetisePixel doesn't snap. Each later check tests the position already snapped, so
        /// when targets overlap the later one wins. Example: Y 10, Height 20, pixelsPerUnit 2 gives
        /// top 20, middle 40 and bottom 60. With zoom 1 and magnetisePixel 5, position 22 snaps to
        /// 20.
        /// </summary>
        public decimal GetHorizontalMagnetLinePosition(decimal position, decimal zoomIndex,
            decimal pixelsPerUnit, decimal magnetisePixel,
            bool useMagnetOnTop, bool useMagnetOnMiddleCenter, bool useMagnetOnBottom)
        {
            decimal pos = position;
            if (useMagnetOnTop)
            {
                var end = Convert.ToDecimal(Frame.Y) * pixelsPerUnit;
                if ((pos * zoomIndex) > ((end * zoomIndex) - magnetisePixel)
                    && (pos * zoomIndex) < ((end * zoomIndex) + magnetisePixel))
                {
                    pos = end;
                }
            }
            if (useMagnetOnMiddleCenter)
            {
                var middle = (Convert.ToDecimal(Frame.Y) + Convert.ToDecimal(Frame.Height) / 2) * pixelsPerUnit;

                if ((pos * zoomIndex) > ((middle * zoomIndex) - magnetisePixel)
                    && (pos * zoomIndex) < ((middle * zoomIndex) + magnetisePixel))
                {
                    pos = middle;
                }
            }
            if (useMagnetOnBottom)
            {
                var end = (Convert.ToDecimal(Frame.Y) + Convert.ToDecimal(Frame.Height)) * pixelsPerUnit;

                if ((pos * zoomIndex) > ((end * zoomIndex) - magnetisePixel)
                    && (pos * zoomIndex) < ((end * zoomIndex) + magnetisePixel))
                {
                    pos = end;
                }
            }

            return pos;
        }

        /// <summary>
        /// Horizontal counterpart of the method above, using the frame's left edge, centre and
        /// right edge from X and Width, with the same strict bounds and order.
        /// </summary>
        public decimal GetVerticalMagnetLinePosition(decimal position, decimal zoomIndex, decimal pixelsPerUnit, decimal magnetisePixel,
            bool useMagnetOnLeft, bool useMagnetOnMiddleCenter, bool useMagnetOnRight)
        {
            decimal pos = position;
            if (useMagnetOnLeft)
            {
                var end = Convert.ToDecimal(Frame.X) * pixelsPerUnit;
                if ((pos * zoomIndex) > ((end * zoomIndex) - magnetisePixel) &&
                    (pos * zoomIndex) < ((end * zoomIndex) + magnetisePixel))
                {
                    pos = end;
                }
            }
            if (useMagnetOnMiddleCenter)
            {
                var middle = (Convert.ToDecimal(Frame.X) + Convert.ToDecimal(Frame.Width) / 2) * pixelsPerUnit;

                if ((pos * zoomIndex) > ((middle * zoomIndex) - magnetisePixel)
                    && (pos * zoomIndex) < ((middle * zoomIndex) + magnetisePixel))
                {
                    pos = middle;
                }
            }
            if (useMagnetOnRight)
            {
                var end = (Convert.ToDecimal(Frame.X) + Convert.ToDecimal(Frame.Width)) * pixelsPerUnit;

                if ((pos * zoomIndex) > ((end * zoomIndex) - magnetisePixel) && (pos * zoomIndex) < ((end * zoomIndex) + magnetisePixel))
                {
                    pos = end;
                }
            }

            return pos;
        }

        /// <summary>
        /// The four rotate handles in clockwise order, starting at the upper right.
        /// </summary>
        private static readonly ImageLayoutConstants.ProcessingAction[] clockOrder = new ImageLayoutConstants.ProcessingAction[]
            { ImageLayoutConstants.ProcessingAction.RotateUpperRight, 
              ImageLayoutConstants.ProcessingAction.RotateLowerRight,
              ImageLayoutConstants.ProcessingAction.RotateLowerLeft,
              ImageLayoutConstants.ProcessingAction.RotateUpperLeft };
        /// <summary>
        /// Turns the item according to how many corners lie between the two handles. An unknown
        /// handle or the same handle does nothing, and opposite corners give two left rotations.
        /// Example: UpperRight (0) to LowerRight (1) calls RotateRight.
        /// </summary>
        public void Rotate(ImageLayoutConstants.ProcessingAction from, ImageLayoutConstants.ProcessingAction to)
        {
            int fromIndex = Array.IndexOf(clockOrder, from);
            int toIndex = Array.IndexOf(clockOrder, to);
            if (fromIndex < 0 || toIndex < 0 || fromIndex == toIndex)
            {
                return;
            }
            int d = Math.Abs(fromIndex - toIndex);
            if (d == 2)
            {
                this.RotateLeft(); //to optimize angle calculation we call rotation twice instead.
                this.RotateLeft();
                return;
            }

            if (d == 3)
            {
                // Adjacent corners across the wrap-around, 3 and 0, are brought next to each
                // other. For example, UpperRight (0) to UpperLeft (3) makes toIndex -1, which
                // leads to RotateLeft.
                toIndex += toIndex < fromIndex ? 4 : -4;
            }
            if (toIndex < fromIndex)
            {
                this.RotateLeft();
                return;
            }
            this.RotateRight();
        }
        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Reachable only through an IDisposable reference. It disposes the state, the preview
        /// image and the status icon; StatusIcon is stored without cloning, so disposing it also
        /// disposes the image the caller assigned. The wrapped item is not disposed, and the
        /// handler stays subscribed to it.
        /// </summary>
        void IDisposable.Dispose()
        {
            var state = _previewState as IDisposable;
            if (state != null)
                state.Dispose();
            if (_previewImage != null)
                _previewImage.Dispose();
            if (_statusIcon != null)
                _statusIcon.Dispose();
        }

        #endregion
    }
}
