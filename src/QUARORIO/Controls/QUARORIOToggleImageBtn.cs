using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Image button that switches between two states with each click: <see cref="Active"/> shows
    /// <see cref="ActiveImage"/>, inactive shows <see cref="InactiveImage"/>. The state has changed
    /// already when the click events are raised.
    /// </summary>
    public class QUARORIOToggleImageBtn : Control
    {
        private bool _active;
        private Image _activeImage;
        private Image _inactiveImage;

        /// <summary>
        /// Initializes a new instance of the <see cref="QUARORIOToggleImageBtn"/> class.
        /// </summary>
        public QUARORIOToggleImageBtn()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.StandardDoubleClick, true);
            Cursor = Cursors.Hand;
        }

        /// <summary>Gets or sets whether the button is in its active state.</summary>
        [DefaultValue(false)]
        public bool Active
        {
            get { return _active; }
            set { _active = value; Invalidate(); }
        }

        /// <summary>Gets or sets the image of the active state.</summary>
        public Image ActiveImage
        {
            get { return _activeImage; }
            set { _activeImage = value; Invalidate(); }
        }

        /// <summary>Gets or sets the image of the inactive state.</summary>
        public Image InactiveImage
        {
            get { return _inactiveImage; }
            set { _inactiveImage = value; Invalidate(); }
        }

        protected override void OnClick(EventArgs e)
        {
            _active = !_active;
            Invalidate();
            base.OnClick(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            _active = !_active;
            Invalidate();
            base.OnDoubleClick(e);
        }

        /// <summary>
        /// Draws the image of the current state, centred.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Image image = _active ? _activeImage : _inactiveImage;
            if (image == null)
                return;

            Rectangle bounds = new Rectangle((Width - image.Width) / 2, (Height - image.Height) / 2, image.Width, image.Height);
            if (Enabled)
                e.Graphics.DrawImage(image, bounds);
            else
                ControlPaint.DrawImageDisabled(e.Graphics, image, bounds.X, bounds.Y, BackColor);
        }
    }
}
