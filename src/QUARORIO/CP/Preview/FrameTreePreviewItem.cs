using System;
using System.Collections.Generic;
using System.Drawing;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Cache.Interface;
using QUARORIO.Caching.Controller.Preview;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.Preview
{
    /// <summary>
    /// The preview item of one frame on the layout view: the frame's place on the paper (Frame),
    /// the place of its image (Coordinates), both shifted by the parent's position, and the preview
    /// bitmap of the frame's image. Moving, rotating, mirroring and scaling go to the layouts of the
    /// frame and its image. Every new preview bitmap is reported through onChange.
    /// With rounding, the rectangles are handed out rounded to hundredths of the preview unit.
    /// </summary>
    [Log("Preview")]
    public class FrameTreePreviewItem : TraceBase<FrameTreePreviewItem>, IFrameTreePreviewItem
    {
        private readonly LengthUnit _unit;
        private readonly EventHandler<LayoutPreviewEventArgs> _onChange;
        private readonly bool _decorateWithRounding;
        private readonly object _previewLock = new object();
        private IFrame _frame;
        private Bitmap _preview;

        public FrameTreePreviewItem(LengthUnit unit, IFrame frame, EventHandler<LayoutPreviewEventArgs> onChange, float parentX, float parentY, bool decorateWithRounding)
        {
            _unit = unit;
            _frame = frame;
            _onChange = onChange;
            ParentX = parentX;
            ParentY = parentY;
            _decorateWithRounding = decorateWithRounding;
        }

        /// <summary>
        /// The item as callers get it (with or without rounding, as created).
        /// </summary>
        public IFrameTreePreviewItem FrameTreePreviewItemDecorator
        {
            get { return this; }
        }

        #region IFrameTreePreviewItem

        public Guid ID
        {
            get { return _frame.ID; }
            set { _frame.ID = value; }
        }

        public Guid FrameID
        {
            get { return _frame.ID; }
        }

        public IFrame FrameTreeRoot
        {
            get { return _frame; }
            set { _frame = value; }
        }

        public Bitmap Preview
        {
            get { return _preview; }
        }

        public object PreviewLock
        {
            get { return _previewLock; }
        }

        public float ParentX { get; set; }

        public float ParentY { get; set; }

        public int MaxSize { get; set; }

        /// <summary>
        /// The name of the frame's image; empty for a frame without image.
        /// </summary>
        public string LayoutName
        {
            get
            {
                IImage image = FrameImage;
                return image != null ? image.Name : string.Empty;
            }
        }

        /// <summary>
        /// Reports the item again; with recalculatePreview the kept bitmap is dropped first, so the
        /// next image part builds it anew.
        /// </summary>
        public void ForceUpdate(bool recalculatePreview)
        {
            if (recalculatePreview)
            {
                lock (_previewLock)
                {
                    if (_preview != null)
                    {
                        _preview.Dispose();
                        _preview = null;
                    }
                }
            }
            RaiseChange();
        }

        /// <summary>
        /// Takes a new preview of the frame's image; false when it is not for this frame's image.
        /// </summary>
        public bool ChangeFrameChildsImage(PreviewPartCreatedEventArgs p)
        {
            IImage image = FrameImage;
            if (p == null || p.PreviewImage == null || image == null || p.UniqueBitmapID != image.ID)
            {
                return false;
            }

            lock (_previewLock)
            {
                if (_preview != null)
                {
                    _preview.Dispose();
                }
                _preview = new Bitmap(p.PreviewImage);
            }
            RaiseChange();
            return true;
        }

        #endregion

        #region ILayoutPreview

        public bool IsInteractive
        {
            get { return true; }
        }

        /// <summary>
        /// A new state symbol is passed on to the listeners with the current preview.
        /// </summary>
        public Image StatusIcon
        {
            set
            {
                EventHandler<ImageStateEventArgs> handler = ChangeImageState;
                if (handler != null)
                {
                    handler(this, new ImageStateEventArgs(value, string.Empty, _preview));
                }
            }
        }

        public RectangleF Frame
        {
            get
            {
                ILayout layout = _frame.Layout;
                return Round(new RectangleF((float)layout.Left + ParentX, (float)layout.Top + ParentY, (float)layout.Width, (float)layout.Height));
            }
            set
            {
                ILayout layout = _frame.Layout;
                layout.Left = value.Left - ParentX;
                layout.Top = value.Top - ParentY;
                layout.SetSize(value.Width, value.Height);
            }
        }

        public LengthUnit PreviewUnit
        {
            get { return _unit; }
        }

        /// <summary>
        /// The image inside the frame; its layout is relative to the frame. The frame itself for a
        /// frame without image.
        /// </summary>
        public RectangleF Coordinates
        {
            get
            {
                ILayout layout = ImageLayout;
                if (layout == null)
                {
                    return Frame;
                }
                RectangleF frame = Frame;
                return Round(new RectangleF(frame.Left + (float)layout.Left, frame.Top + (float)layout.Top, (float)layout.Width, (float)layout.Height));
            }
            set
            {
                ILayout layout = ImageLayout;
                if (layout == null)
                {
                    Frame = value;
                    return;
                }
                ILayout frameLayout = _frame.Layout;
                layout.Left = value.Left - ParentX - frameLayout.Left;
                layout.Top = value.Top - ParentY - frameLayout.Top;
                layout.SetSize(value.Width, value.Height);
            }
        }

        /// <summary>
        /// The image at its original size times its scale, before any clip.
        /// </summary>
        public RectangleF UncroppedCoordinates
        {
            get
            {
                ILayout layout = ImageLayout;
                if (layout == null)
                {
                    return Frame;
                }
                RectangleF coordinates = Coordinates;
                return Round(new RectangleF(coordinates.Left, coordinates.Top, (float)(layout.OrgWidth * layout.ScaleX), (float)(layout.OrgHeight * layout.ScaleY)));
            }
        }

        public void RotateLeft()
        {
            _frame.Layout.RotateLeft();
            RaiseChange();
        }

        public void RotateRight()
        {
            _frame.Layout.RotateRight();
            RaiseChange();
        }

        public void MirrorVertical()
        {
            _frame.Layout.MirVer();
            RaiseChange();
        }

        public void MirrorHorizontal()
        {
            _frame.Layout.MirHor();
            RaiseChange();
        }

        public void ScaleX(double scale)
        {
            _frame.Layout.ScaleX = scale;
            RaiseChange();
        }

        public void ScaleY(double scale)
        {
            _frame.Layout.ScaleY = scale;
            RaiseChange();
        }

        public void ScaleXWidth(double width)
        {
            _frame.Layout.Width = width;
            RaiseChange();
        }

        public void ScaleYHeight(double height)
        {
            _frame.Layout.Height = height;
            RaiseChange();
        }

        public event EventHandler<ImageStateEventArgs> ChangeImageState;

        #endregion

        public void Dispose()
        {
            lock (_previewLock)
            {
                if (_preview != null)
                {
                    _preview.Dispose();
                    _preview = null;
                }
            }
        }

        private IImage FrameImage
        {
            get { return new List<IJobElement>(_frame.ReadOnlyChildsList).Find(e => e is IImage) as IImage; }
        }

        private ILayout ImageLayout
        {
            get
            {
                IImage image = FrameImage;
                return image != null ? image.Layout : null;
            }
        }

        private RectangleF Round(RectangleF rectangle)
        {
            if (!_decorateWithRounding)
            {
                return rectangle;
            }
            return new RectangleF((float)Math.Round(rectangle.X, 2), (float)Math.Round(rectangle.Y, 2),
                (float)Math.Round(rectangle.Width, 2), (float)Math.Round(rectangle.Height, 2));
        }

        private void RaiseChange()
        {
            EventHandler<LayoutPreviewEventArgs> handler = _onChange;
            if (handler != null)
            {
                handler(this, new LayoutPreviewEventArgs(this, _preview));
            }
        }
    }
}
