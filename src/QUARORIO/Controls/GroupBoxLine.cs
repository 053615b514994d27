using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Group box drawn as a title with a line to the right edge instead of a frame. With
    /// <see cref="ShowCheckBox"/> the title has a check box that enables the content of the group;
    /// with <see cref="RadioBahavior"/> checking one group unchecks the other such groups of the
    /// same parent.
    /// </summary>
    public class GroupBoxLine : GroupBox
    {
        #region Fields

        private readonly CheckBox _checkBox;
        private Color _lineColor = SystemColors.ControlDark;
        private Color _textColor = SystemColors.ControlText;
        private bool _showCheckBox;
        private bool _radioBahavior;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupBoxLine"/> class.
        /// </summary>
        public GroupBoxLine()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);

            _checkBox = new CheckBox();
            _checkBox.AutoSize = true;
            _checkBox.Location = new Point(0, 0);
            _checkBox.Visible = false;
            _checkBox.CheckedChanged += new EventHandler(CheckBoxCheckedChanged);
            Controls.Add(_checkBox);
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the colour of the line right of the title.</summary>
        public Color LineColor
        {
            get { return _lineColor; }
            set { _lineColor = value; Invalidate(); }
        }

        /// <summary>Gets or sets the colour of the title.</summary>
        public Color TextColor
        {
            get { return _textColor; }
            set
            {
                _textColor = value;
                _checkBox.ForeColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets whether the title has a check box that enables the content.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowCheckBox
        {
            get { return _showCheckBox; }
            set
            {
                bool changed = _showCheckBox != value;
                _showCheckBox = value;
                _checkBox.Visible = value;
                _checkBox.Text = Text;
                if (changed)
                    UpdateContentEnabled();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets whether checking this group unchecks the other such groups of the parent.
        /// </summary>
        [DefaultValue(false)]
        public bool RadioBahavior
        {
            get { return _radioBahavior; }
            set { _radioBahavior = value; }
        }

        /// <summary>
        /// Gets or sets the state of the title's check box.
        /// </summary>
        [DefaultValue(false)]
        public bool Checked
        {
            get { return _checkBox.Checked; }
            set { _checkBox.Checked = value; }
        }

        #endregion

        #region Methods

        private void CheckBoxCheckedChanged(object sender, EventArgs e)
        {
            if (_radioBahavior && _checkBox.Checked && Parent != null)
            {
                foreach (Control sibling in Parent.Controls)
                {
                    GroupBoxLine other = sibling as GroupBoxLine;
                    if (other != null && other != this && other.RadioBahavior)
                        other.Checked = false;
                }
            }
            if (_showCheckBox)
                UpdateContentEnabled();
        }

        /// <summary>
        /// With a check box, the content is enabled only while it is checked.
        /// </summary>
        private void UpdateContentEnabled()
        {
            foreach (Control control in Controls)
            {
                if (control != _checkBox)
                    control.Enabled = !_showCheckBox || _checkBox.Checked;
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control != _checkBox && _showCheckBox)
                e.Control.Enabled = _checkBox.Checked;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            _checkBox.Text = Text;
            Invalidate();
        }

        /// <summary>
        /// Draws the title (unless the check box shows it) and the line.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            using (Brush background = new SolidBrush(BackColor))
                g.FillRectangle(background, ClientRectangle);

            int lineLeft;
            int lineY;
            if (_showCheckBox)
            {
                lineLeft = _checkBox.Right + 2;
                lineY = _checkBox.Top + _checkBox.Height / 2;
            }
            else
            {
                Size textSize = TextRenderer.MeasureText(g, Text, Font);
                TextRenderer.DrawText(g, Text, Font, new Point(0, 0), Enabled ? _textColor : SystemColors.GrayText);
                lineLeft = string.IsNullOrEmpty(Text) ? 0 : textSize.Width + 2;
                lineY = textSize.Height / 2;
            }

            if (lineLeft < Width)
            {
                using (Pen pen = new Pen(_lineColor))
                    g.DrawLine(pen, lineLeft, lineY, Width - 1, lineY);
            }
        }

        #endregion
    }
}
