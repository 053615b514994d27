using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Editor for the four margins of a page: one edit box per side (top above, left and right
    /// beside, bottom below a small page sketch), each followed by the unit. A margin taken over
    /// by the user raises <see cref="MarginsChangedEvent"/>; with <see cref="MarginsConnected"/>
    /// all four follow the one that was changed.
    /// </summary>
    public class MarginControl : UserControl
    {
        #region Delegates and events

        /// <summary>
        /// Handler of <see cref="MarginsChangedEvent"/>.
        /// </summary>
        public delegate void MarginsChangedEventHandler(MarginControl aMarginControlElement);

        /// <summary>
        /// Raised when the user changed a margin.
        /// </summary>
        public event MarginsChangedEventHandler MarginsChangedEvent;

        #endregion Delegates and events

        #region Fields

        private const int EditWidth = 60;

        private readonly DoubleEdit _left = new DoubleEdit();
        private readonly DoubleEdit _top = new DoubleEdit();
        private readonly DoubleEdit _right = new DoubleEdit();
        private readonly DoubleEdit _bottom = new DoubleEdit();
        private readonly Label[] _unitLabels = new Label[4];
        private readonly Color _editBackColor;

        private MarginConstrainStrategy _constrainStrategy = MarginConstrainStrategy.None;
        private double _minValue = double.MinValue;
        private double _maxValue = double.MaxValue;
        private double _defaultMarginValue;
        private bool _marginsConnected;
        private string _unitString = string.Empty;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MarginControl"/> class.
        /// </summary>
        public MarginControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            SuspendLayout();
            DoubleEdit[] edits = { _left, _top, _right, _bottom };
            for (int i = 0; i < edits.Length; i++)
            {
                edits[i].Width = EditWidth;
                edits[i].TextAlign = HorizontalAlignment.Right;
                edits[i].DoubleChanged += new DoubleEdit.ValueChanged(EditDoubleChanged);
                Controls.Add(edits[i]);

                _unitLabels[i] = new Label();
                _unitLabels[i].AutoSize = true;
                _unitLabels[i].BackColor = Color.Transparent;
                Controls.Add(_unitLabels[i]);
            }
            _editBackColor = _left.InnerBackColor;
            Size = new Size(270, 79);
            ResumeLayout();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets how the margins entered are limited.
        /// </summary>
        [DefaultValue(MarginConstrainStrategy.None)]
        public MarginConstrainStrategy aMarginConstrainStrategy
        {
            get { return _constrainStrategy; }
            set
            {
                _constrainStrategy = value;
                ApplyLimits();
            }
        }

        /// <summary>
        /// Gets or sets the smallest margin when the margins are limited.
        /// </summary>
        public double MinValue
        {
            get { return _minValue; }
            set
            {
                _minValue = value;
                ApplyLimits();
            }
        }

        /// <summary>
        /// Gets or sets the largest margin when the margins are limited.
        /// </summary>
        public double MaxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                ApplyLimits();
            }
        }

        /// <summary>
        /// Gets or sets the margin all four sides start with; setting it shows it on every side.
        /// </summary>
        public double DefaultMarginValue
        {
            get { return _defaultMarginValue; }
            set
            {
                _defaultMarginValue = value;
                setMargins(value, value, value, value);
            }
        }

        /// <summary>
        /// Gets or sets whether a margin changed by the user is taken over by all four sides.
        /// </summary>
        [DefaultValue(false)]
        public bool MarginsConnected
        {
            get { return _marginsConnected; }
            set { _marginsConnected = value; }
        }

        /// <summary>
        /// Gets or sets the unit shown after each margin.
        /// </summary>
        public string UnitString
        {
            get { return _unitString; }
            set
            {
                _unitString = value ?? string.Empty;
                foreach (Label label in _unitLabels)
                    label.Text = _unitString;
                PerformLayout();
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Gets the four margins.
        /// </summary>
        public void getMargins(ref double left, ref double top, ref double right, ref double bottom)
        {
            left = _left.Value;
            top = _top.Value;
            right = _right.Value;
            bottom = _bottom.Value;
        }

        /// <summary>
        /// Shows the four margins (limited as set), without raising <see cref="MarginsChangedEvent"/>.
        /// </summary>
        public void setMargins(double left, double top, double right, double bottom)
        {
            _left.Value = Limit(left);
            _top.Value = Limit(top);
            _right.Value = Limit(right);
            _bottom.Value = Limit(bottom);
        }

        /// <summary>
        /// Colours the left margin box; Color.Empty brings back its normal colour.
        /// </summary>
        public void HighlightLeft(Color color)
        {
            Highlight(_left, color);
        }

        /// <summary>
        /// Colours the right margin box; Color.Empty brings back its normal colour.
        /// </summary>
        public void HighlightRight(Color color)
        {
            Highlight(_right, color);
        }

        /// <summary>
        /// Colours the top margin box; Color.Empty brings back its normal colour.
        /// </summary>
        public void HighlightTop(Color color)
        {
            Highlight(_top, color);
        }

        /// <summary>
        /// Colours the bottom margin box; Color.Empty brings back its normal colour.
        /// </summary>
        public void HighlightBottom(Color color)
        {
            Highlight(_bottom, color);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int editHeight = _left.Height;
            int labelWidth = _unitLabels[0].PreferredWidth + 2;
            int middleY = (ClientSize.Height - editHeight) / 2;
            int centerX = (ClientSize.Width - EditWidth - labelWidth) / 2;

            Place(0, _left, 2, middleY);
            Place(1, _top, centerX, 2);
            Place(2, _right, ClientSize.Width - EditWidth - labelWidth - 2, middleY);
            Place(3, _bottom, centerX, ClientSize.Height - editHeight - 2);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The page sketch sits between the four edit boxes.
            Rectangle page = Rectangle.FromLTRB(_left.Right + _unitLabels[0].Width + 8, _top.Bottom + 4,
                _right.Left - 8, _bottom.Top - 4);
            if (page.Width > 0 && page.Height > 0)
            {
                e.Graphics.FillRectangle(Brushes.White, page);
                e.Graphics.DrawRectangle(Enabled ? Pens.Gray : Pens.LightGray, page);
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Invalidate();
        }

        private void Place(int index, DoubleEdit edit, int x, int y)
        {
            edit.Location = new Point(x, y);
            _unitLabels[index].Location = new Point(x + EditWidth + 1, y + (edit.Height - _unitLabels[index].Height) / 2);
        }

        private void Highlight(DoubleEdit edit, Color color)
        {
            edit.InnerBackColor = color.IsEmpty ? _editBackColor : color;
        }

        private void ApplyLimits()
        {
            bool limited = _constrainStrategy == MarginConstrainStrategy.MinMaxValue;
            foreach (DoubleEdit edit in new[] { _left, _top, _right, _bottom })
            {
                edit.MinVal = limited ? _minValue : double.MinValue;
                edit.MaxVal = limited ? _maxValue : double.MaxValue;
                edit.Value = Limit(edit.Value);
            }
        }

        private double Limit(double value)
        {
            if (_constrainStrategy == MarginConstrainStrategy.MinMaxValue)
                value = Math.Max(_minValue, Math.Min(_maxValue, value));
            return value;
        }

        private void EditDoubleChanged(object sender, EventArgsDoubleValue e)
        {
            if (_marginsConnected)
                setMargins(e.val, e.val, e.val, e.val);

            if (MarginsChangedEvent != null)
                MarginsChangedEvent(this);
        }

        #endregion Methods
    }
}
