using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace QUARORIO.SDK.Controls
{
    /// <summary>
    /// Panel of the wizard forms and pages whose background runs from BackColor at the top to
    /// GradientColor at the bottom. Without a GradientColor it paints plain BackColor.
    /// </summary>
    public class GradientPanel : Panel
    {
        private Color _gradientColor = Color.Empty;

        public GradientPanel()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public Color GradientColor
        {
            get { return _gradientColor; }
            set
            {
                _gradientColor = value;
                Invalidate();
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (_gradientColor.IsEmpty || ClientRectangle.Width <= 0 || ClientRectangle.Height <= 0)
            {
                base.OnPaintBackground(e);
                return;
            }
            using (LinearGradientBrush brush = new LinearGradientBrush(ClientRectangle, BackColor, _gradientColor, LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
        }
    }
}
