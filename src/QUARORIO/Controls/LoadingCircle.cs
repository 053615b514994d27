using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Busy indicator: a circle of spokes whose brightness runs round while
    /// <see cref="Active"/> is set.
    /// </summary>
    public class LoadingCircle : Control
    {
        private readonly Timer _timer;
        private Color _color = Color.DarkGray;
        private int _innerCircleRadius = 8;
        private int _outerCircleRadius = 10;
        private int _numberSpoke = 10;
        private int _spokeThickness = 4;
        private int _progress;

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadingCircle"/> class.
        /// </summary>
        public LoadingCircle()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            _timer = new Timer();
            _timer.Interval = 100;
            _timer.Tick += new EventHandler(TimerTick);
        }

        /// <summary>Gets or sets whether the spokes turn.</summary>
        [DefaultValue(false)]
        public bool Active
        {
            get { return _timer.Enabled; }
            set
            {
                _timer.Enabled = value;
                Invalidate();
            }
        }

        /// <summary>Gets or sets the colour of the spokes.</summary>
        public Color Color { get { return _color; } set { _color = value; Invalidate(); } }

        /// <summary>Gets or sets the radius where the spokes start.</summary>
        [DefaultValue(8)]
        public int InnerCircleRadius { get { return _innerCircleRadius; } set { _innerCircleRadius = value; Invalidate(); } }

        /// <summary>Gets or sets the radius where the spokes end.</summary>
        [DefaultValue(10)]
        public int OuterCircleRadius { get { return _outerCircleRadius; } set { _outerCircleRadius = value; Invalidate(); } }

        /// <summary>Gets or sets the number of spokes.</summary>
        [DefaultValue(10)]
        public int NumberSpoke { get { return _numberSpoke; } set { _numberSpoke = Math.Max(1, value); Invalidate(); } }

        /// <summary>Gets or sets the thickness of the spokes.</summary>
        [DefaultValue(4)]
        public int SpokeThickness { get { return _spokeThickness; } set { _spokeThickness = Math.Max(1, value); Invalidate(); } }

        /// <summary>Gets or sets the time in milliseconds between two steps.</summary>
        [DefaultValue(100)]
        public int RotationSpeed
        {
            get { return _timer.Interval; }
            set { _timer.Interval = Math.Max(1, value); }
        }

        private void TimerTick(object sender, EventArgs e)
        {
            _progress = (_progress + 1) % _numberSpoke;
            Invalidate();
        }

        /// <summary>
        /// Draws the spokes; the one at the current step is the darkest.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            PointF center = new PointF(Width / 2f, Height / 2f);

            for (int i = 0; i < _numberSpoke; i++)
            {
                double angle = 2 * Math.PI * i / _numberSpoke;
                int age = (_progress - i + _numberSpoke) % _numberSpoke;
                int alpha = Active ? Math.Max(40, 255 - age * 215 / _numberSpoke) : 80;
                PointF inner = new PointF(center.X + (float)(_innerCircleRadius * Math.Cos(angle)), center.Y + (float)(_innerCircleRadius * Math.Sin(angle)));
                PointF outer = new PointF(center.X + (float)(_outerCircleRadius * Math.Cos(angle)), center.Y + (float)(_outerCircleRadius * Math.Sin(angle)));
                using (Pen pen = new Pen(Color.FromArgb(alpha, _color), _spokeThickness))
                {
                    pen.StartCap = LineCap.Round;
                    pen.EndCap = LineCap.Round;
                    g.DrawLine(pen, inner, outer);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
