using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.CP.Dialogs.StandardDialog.ProofControlStandard
{
    /// <summary>
    /// The control strip of a proof standard: its wedge (WedgeControl) with the wedge's name above
    /// it (shown when ShowLabel is set), framed by a border of BorderColor and BorderWidth.
    /// </summary>
    public class ControlStripCtrl : UserControl
    {
        private readonly Label _wedgeNameLabel = new Label();
        private readonly WedgeControl _wedgeControl = new WedgeControl();
        private Color _borderColor = Color.Gray;
        private int _borderWidth = 1;

        public ControlStripCtrl()
        {
            _wedgeNameLabel.Dock = DockStyle.Top;
            _wedgeNameLabel.AutoEllipsis = true;
            _wedgeControl.Dock = DockStyle.Fill;
            Controls.Add(_wedgeControl);
            Controls.Add(_wedgeNameLabel);
            Padding = new Padding(_borderWidth);
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public WedgeControl WedgeControl
        {
            get { return _wedgeControl; }
        }

        /// <summary>
        /// The wedge's ChangeSelection, passed on with the wedge as sender.
        /// </summary>
        public event System.EventHandler<QUARORIO.CP.Dialogs.StandardDialog.Args.ChangeSelectionEventArgs> WedgeSelectionChange
        {
            add { _wedgeControl.ChangeSelection += value; }
            remove { _wedgeControl.ChangeSelection -= value; }
        }

        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;
                Invalidate();
            }
        }

        public int BorderWidth
        {
            get { return _borderWidth; }
            set
            {
                _borderWidth = value;
                Padding = new Padding(value);
                Invalidate();
            }
        }

        public bool ShowLabel
        {
            get { return _wedgeNameLabel.Visible; }
            set { _wedgeNameLabel.Visible = value; }
        }

        /// <summary>
        /// Set by the custom standard dialog, which shows the strip for editing a standard.
        /// </summary>
        public bool ControlUsedForCustomStandardDialog { get; set; }

        public void SetWedgeNameLabelText(string text)
        {
            _wedgeNameLabel.Text = text;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_borderWidth > 0)
            {
                using (Pen pen = new Pen(_borderColor, _borderWidth))
                {
                    pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;
                    e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                }
            }
        }
    }
}
