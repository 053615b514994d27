using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Framed area holding the pages of a tab dialog. With <see cref="ShowGraph"/> it draws the
    /// tab frame, in the normal colour while <see cref="EnableGraph"/> is set and in the disabled
    /// colour otherwise; with <see cref="TakeParentBackground"/> the parent shows through.
    /// </summary>
    public class QUARORIOTabGroup : Panel
    {
        private bool _enableGraph = true;
        private bool _showGraph = true;
        private bool _takeParentBackground;

        public QUARORIOTabGroup()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw
                | ControlStyles.OptimizedDoubleBuffer, true);
        }

        [DefaultValue(true)]
        public bool EnableGraph
        {
            get { return _enableGraph; }
            set
            {
                _enableGraph = value;
                Invalidate();
            }
        }

        [DefaultValue(true)]
        public bool ShowGraph
        {
            get { return _showGraph; }
            set
            {
                _showGraph = value;
                Invalidate();
            }
        }

        [DefaultValue(false)]
        public bool TakeParentBackground
        {
            get { return _takeParentBackground; }
            set
            {
                _takeParentBackground = value;
                if (value)
                    BackColor = Color.Transparent;
                Invalidate();
            }
        }

        /// <summary>
        /// Called when the dialog closes: the control being edited on the pages is validated, so
        /// its pending input is taken over.
        /// </summary>
        public void Closing()
        {
            ContainerControl form = FindForm();
            if (form != null && ContainsFocus)
                form.Validate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!_showGraph)
                return;
            Pen pen = _enableGraph ? QuarorioControlConstants.TabBorderPen : QuarorioControlConstants.TabBorderDisabledPen;
            float half = pen.Width / 2;
            e.Graphics.DrawRectangle(pen, half, half, Width - pen.Width, Height - pen.Width);
        }
    }
}
