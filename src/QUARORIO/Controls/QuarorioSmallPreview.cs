using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Small preview of a job: the preview image scaled to fit, centred, framed in
    /// <see cref="BorderColor"/> with a shadow at its right and bottom edges.
    /// </summary>
    public class QuarorioSmallPreview : Control
    {
        private const int ShadowWidth = 3;

        private Image _previewImage;
        private Color _borderColor = Color.FromArgb(217, 217, 217);
        private Color _shadowColor = Color.FromArgb(115, 0, 0, 0);

        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioSmallPreview"/> class.
        /// </summary>
        public QuarorioSmallPreview()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// Gets or sets the preview image; the control does not dispose it.
        /// </summary>
        [DefaultValue(null)]
        public Image PreviewImage
        {
            get { return _previewImage; }
            set { _previewImage = value; Invalidate(); }
        }

        /// <summary>Gets or sets the colour of the frame.</summary>
        public Color BorderColor { get { return _borderColor; } set { _borderColor = value; Invalidate(); } }

        /// <summary>Gets or sets the colour of the shadow.</summary>
        public Color ShadowColor { get { return _shadowColor; } set { _shadowColor = value; Invalidate(); } }

        /// <summary>
        /// Gets the largest image size (width and height) that is shown without scaling down.
        /// </summary>
        [Browsable(false)]
        public int MaxImageSize
        {
            get { return Math.Max(1, Math.Min(Width, Height) - 2 - ShadowWidth); }
        }

        /// <summary>
        /// Draws the scaled image with frame and shadow.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_previewImage == null)
                return;

            int room = MaxImageSize;
            double scale = Math.Min(1.0, Math.Min((double)room / _previewImage.Width, (double)room / _previewImage.Height));
            int width = Math.Max(1, (int)(_previewImage.Width * scale));
            int height = Math.Max(1, (int)(_previewImage.Height * scale));
            Rectangle image = new Rectangle((Width - ShadowWidth - width) / 2, (Height - ShadowWidth - height) / 2, width, height);

            using (Brush shadow = new SolidBrush(_shadowColor))
            {
                e.Graphics.FillRectangle(shadow, image.Right + 1, image.Top + ShadowWidth, ShadowWidth, image.Height + 1);
                e.Graphics.FillRectangle(shadow, image.Left + ShadowWidth, image.Bottom + 1, image.Width - ShadowWidth + 1, ShadowWidth);
            }
            e.Graphics.DrawImage(_previewImage, image);
            using (Pen border = new Pen(_borderColor))
                e.Graphics.DrawRectangle(border, image.Left - 1, image.Top - 1, image.Width + 1, image.Height + 1);
        }
    }
}
