using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Label for a file or folder path. <see cref="Control.Text"/> and <see cref="PathStr"/> are the
    /// full path; a path too long for the label is shown with its middle replaced by
    /// <see cref="Elipse"/>, so the drive and the file name stay visible. <see cref="PageStr"/>, if
    /// given, follows the path.
    /// </summary>
    public class QuarorioPathLabel : Label
    {
        private string _pathStr = string.Empty;
        private string _pageStr;
        private string _elipse = "...";

        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioPathLabel"/> class.
        /// </summary>
        public QuarorioPathLabel()
        {
            AutoSize = false;
        }

        /// <summary>
        /// Gets or sets the full path.
        /// </summary>
        public string PathStr
        {
            get { return _pathStr; }
            set
            {
                _pathStr = value ?? string.Empty;
                base.Text = _pathStr;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the text shown after the path (a page), or null for none.
        /// </summary>
        [DefaultValue(null)]
        public string PageStr
        {
            get { return _pageStr; }
            set { _pageStr = value; Invalidate(); }
        }

        /// <summary>
        /// Gets or sets the text that replaces the middle of a path that is too long.
        /// </summary>
        [DefaultValue("...")]
        public string Elipse
        {
            get { return _elipse; }
            set { _elipse = value ?? string.Empty; Invalidate(); }
        }

        /// <summary>
        /// Gets or sets the full path (the same as <see cref="PathStr"/>).
        /// </summary>
        public override string Text
        {
            get { return _pathStr; }
            set { PathStr = value; }
        }

        /// <summary>
        /// The path, shortened in the middle until it fits the given width.
        /// </summary>
        private string ShortenedText(Graphics g, int width)
        {
            string suffix = string.IsNullOrEmpty(_pageStr) ? string.Empty : " " + _pageStr;
            string text = _pathStr + suffix;
            if (TextRenderer.MeasureText(g, text, Font).Width <= width || _pathStr.Length < 2)
                return text;

            int keepFront = _pathStr.Length / 2;
            int keepBack = _pathStr.Length - keepFront;
            while (keepFront + keepBack > 0)
            {
                if (keepBack >= keepFront && keepBack > 0)
                    keepBack--;
                else
                    keepFront--;

                text = _pathStr.Substring(0, keepFront) + _elipse + _pathStr.Substring(_pathStr.Length - keepBack) + suffix;
                if (TextRenderer.MeasureText(g, text, Font).Width <= width)
                    break;
            }
            return text;
        }

        /// <summary>
        /// Draws the path, shortened where it is too long.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            using (Brush background = new SolidBrush(BackColor))
                e.Graphics.FillRectangle(background, ClientRectangle);

            Rectangle bounds = new Rectangle(Padding.Left, Padding.Top, ClientSize.Width - Padding.Horizontal, ClientSize.Height - Padding.Vertical);
            TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine;
            switch (TextAlign)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    flags |= TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    flags |= TextFormatFlags.Right;
                    break;
            }
            switch (TextAlign)
            {
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    flags |= TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    flags |= TextFormatFlags.Bottom;
                    break;
            }

            TextRenderer.DrawText(e.Graphics, ShortenedText(e.Graphics, bounds.Width), Font, bounds,
                Enabled ? ForeColor : SystemColors.GrayText, flags);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }
    }
}
