/*
 * Draws progress as a row of small filled blocks inside a one-pixel border, with corner pixels
 * recoloured to soften both the border and each block. Setting Minimum, Maximum or Value, or
 * resizing the control, refreshes the filled width and block height through SetBlockSize and then
 * repaints. The Paint handler only reads those cached values, drawing the blocks first and the
 * border over them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    public class QuarorioProgressBarControl : QuarorioBaseControl, IProgressBarControl
    {
        #region Fields

        private double _minimum;
        private double _maximum;
        private double _value;
        /// <summary>
        /// Filled width in pixels and the height of each block, both set by SetBlockSize.
        /// </summary>
        private double _blocksWidth;
        private double _blocksHeight;
        private Color _borderColor;
        /// <summary>
        /// Colour put on the border's four corner pixels, as _blocksCornersColor is on each
        /// block's, to round them.
        /// </summary>
        private Color _cornersColor;
        private Color _blocksColor;
        private Color _blocksCornersColor;

        #endregion

        #region Properties

        [DefaultValue(0d)]
        public double Minimum
        {
            get
            {
                return _minimum;
            }

            set
            {
                // Minimum is clamped to at most Maximum, and Maximum to at least Minimum, so
                // Minimum <= Maximum always holds. Value is re-clamped and block sizes are
                // recomputed here.
                _minimum = Math.Min(value, _maximum);
                // Assigning Value again clamps it into the new range and refreshes the block size.
                Value = _value;
            }
        }
        [DefaultValue(100d)]
        public double Maximum
        {
            get
            {
                return _maximum;
            }

            set
            {
                _maximum = Math.Max(value, _minimum);
                Value = _value;
            }
        }
        [DefaultValue(0d)]
        public double Value
        {
            get
            {
                return _value;
            }

            set
            {
                // The block size is cached and computed only on Value, Minimum or Maximum changes and on Resize.
                _value = GetValueInRange(value);
                SetBlockSize();
                Invalidate();
            }
        }
        public Color BorderColor
        {
            get { return _borderColor; }
            // Takes effect on the next repaint; the setter does not invalidate.
            set { _borderColor = value; }
        }
        public Color BlocksColor
        {
            get { return _blocksColor; }
            set { _blocksColor = value; }
        }

        #endregion

        public QuarorioProgressBarControl()
        {
            InitData();
            InitializeComponent();
        }

        #region Methods

        #region Private Methods

        private void InitData()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            _minimum = 0;
            _maximum = 100;
            _value = 0;
            // At this minimum height of 22 the blocks are 18 pixels tall.
            MinimumSize = new Size(12, 22);
            BackColor = Color.White;
            _borderColor = QuarorioControlConstants.ProgressBarBorderColor;
            _cornersColor = QuarorioControlConstants.ProgressBarCornerColor;
            _blocksColor = QuarorioControlConstants.ProgressBarBlockColor;
            _blocksCornersColor = QuarorioControlConstants.ProgressBarBlockCornerColor;
            SetBlockSize();

        }

        private double GetValueInRange(double value)
        {
            // Clamps into the range: with 0 to 100, 150 becomes 100 and -5 becomes 0; NaN fails
            // both comparisons and becomes _minimum.
            return value >= _minimum ? (value <= _maximum ? value : _maximum) : _minimum;
        }

        private void SetBlockSize()
        {
            // Equal bounds would divide by zero, and a value at the minimum draws nothing.
            // Example: range 0 to 100, Value 25 and Width 200 give a filled width of 25 * 200 /
            // 100 = 50; Height 22 gives blocks 18 tall, leaving 2 pixels above and below.
            if (_minimum != _maximum && _value > _minimum)
            {
                _blocksWidth = (_value - _minimum) * Width / (_maximum - _minimum);
                _blocksHeight = Height - 2 - 2;
            }
            else
            {
                _blocksWidth = 0;
                _blocksHeight = 0;
            }
        }

        private void DrawBorder(Graphics g)
        {
            // DrawRectangle's outline covers the pixel at x + width, so Width - 1 and Height - 1
            // keep the border inside the control.
            Rectangle r = new Rectangle(0, 0, Width - 1, Height - 1);
            using (Pen p = new Pen(_borderColor))
            {
                g.DrawRectangle(p, r);
            }
            // Run after the outline so the corner pixels replace the outline's corners.
            DrawRoundingSquares(g, new Rectangle(0, 0, Width, Height), _cornersColor);
        }
        
        private void DrawBlocks(Graphics g)
        {
            if (_blocksWidth > 0 && _blocksHeight > 0)
            {
                int blockHeigthOffset = 2;
                int blocksDiff = 8;
                int blockWidth = 6;
                int n = 1;
                using (SolidBrush brush = new SolidBrush(_blocksColor))
                {
                    // Block n spans x = 8n - 5 to 8n + 1, so blocks are 6 wide with 2-pixel gaps,
                    // and a block is drawn whole only if its right edge fits the filled width; for
                    // width 54, blocks 1 to 6 are whole, with right edges 9 to 49.
                    for (; 1 + n * blocksDiff <= _blocksWidth; n++)
                    {
                        Rectangle r = new Rectangle(1 + n * blocksDiff - blockWidth, blockHeigthOffset, blockWidth, Convert.ToInt32(Math.Round(_blocksHeight)));
                        g.FillRectangle(brush, r);
                        DrawRoundingSquares(g, r, _blocksCornersColor);
                    }
                    // A next block that starts inside the filled width but runs past it gets a
                    // height in proportion to its covered part: for width 54 it starts at 51,
                    // covers 3 of 6 pixels and is 3 * 18 / 6 = 9 pixels tall, anchored at the top.
                    int x = 1 + n * blocksDiff - blockWidth;
                    if (x < _blocksWidth && x + blockWidth > _blocksWidth)
                    {
                        double blockHeight = ((_blocksWidth - x) * _blocksHeight) / blockWidth;
                        // At the maximum the last block is drawn at full height, so a complete bar
                        // ends without a short block.
                        if (_value == _maximum)
                        {
                            blockHeight = _blocksHeight;
                        }
                        Rectangle r = new Rectangle(x, blockHeigthOffset, blockWidth, Convert.ToInt32(Math.Round(blockHeight)));
                        g.FillRectangle(brush, r);
                        DrawRoundingSquares(g, r, _blocksCornersColor);
                    }
                }
            }
        }

        /// <summary>
        /// Recolours the rectangle's four corner pixels, which makes its corners look rounded
        /// against the background.
        /// </summary>
        private static void DrawRoundingSquares(Graphics g, Rectangle roundedRect, Color squareColor)
        {
            using (SolidBrush brush = new SolidBrush(squareColor))
            {
                Rectangle[] filledSquares = null;
                filledSquares = new Rectangle[]{
                    new Rectangle(roundedRect.X, roundedRect.Y, 1, 1),
                    new Rectangle(roundedRect.X + roundedRect.Width - 1, roundedRect.Y, 1, 1),
                    new Rectangle(roundedRect.X, roundedRect.Y + roundedRect.Height - 1, 1, 1),
                    new Rectangle(roundedRect.X + roundedRect.Width - 1, roundedRect.Y + roundedRect.Height - 1, 1, 1)
                    };
                g.FillRectangles(brush, filledSquares);
            }
        }

        #endregion Private Methods

        #region Methods

        private void QuarorioProgressBarControl_Paint(object sender, PaintEventArgs e)
        {
            // Blocks are drawn before the border so the border and its corner pixels stay on top.
            if (Width > 0 && Height > 0)
            {
                DrawBlocks(e.Graphics);
                DrawBorder(e.Graphics);
            }
        }

        private void QuarorioProgressBarControl_Resize(object sender, EventArgs e)
        {
            // The filled width scales with Width and the block height with Height, so both are
            // recomputed before the repaint.
            SetBlockSize();
            Invalidate();
        }

        #endregion

        #endregion Methods

        #region Windows Forms Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // QuarorioProgressBarControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "QuarorioProgressBarControl";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.QuarorioProgressBarControl_Paint);
            this.Resize += new System.EventHandler(this.QuarorioProgressBarControl_Resize);
            this.ResumeLayout(false);

        }
        #endregion     



        #endregion
    }
}
