/*
 * Draws a ruler along one edge of an image view, with numbered unit divisions, finer tick marks
 * between them and a line that follows the mouse cursor. CreateBackground renders the divisions,
 * ticks, labels and axis line into a cached bitmap. It runs at construction, on resize and when
 * the scale or shift setters change. The spacing is chosen so that labelled divisions land roughly
 * 145 pixels apart. Each paint copies that bitmap and overlays a cursor line, so mouse movement
 * costs one image blit rather than a full redraw. Orientation and DivisionType decide which edge
 * the ticks hang from and whether x or y carries the scale.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;

namespace QUARORIO.Controls.ImageLayout
{
    public partial class RulerControl : System.Windows.Forms.UserControl
    {
        #region Variables
        #region private variables
        /// <summary>
        /// Together with _labelDistance, this gives the target on-screen gap between labelled
        /// divisions: 45 + 100 = 145 pixels.
        /// </summary>
        private float _labelFontSpace;
        private float _labelDistance; // distance between 2 division lines

        // Control settings
        private float _pixelPerUnit;
        /// <summary>
        /// Selects whether the scale runs along the width (Horizontal) or the height; all drawing
        /// methods branch on it.
        /// </summary>
        private ImageLayoutConstants.Orientation _orientation;
        private float _zoomFactor;
        /// <summary>
        /// Pixel offset of the ruler's zero point. Negative values move zero before the visible
        /// start, so the first labels shown are greater than zero.
        /// </summary>
        private float _pixelShift;
        /// <summary>
        /// Controls whether label text is drawn normally or with vertical text direction; it is
        /// read only by DrawLabel.
        /// </summary>
        private ImageLayoutConstants.Orientation _numbersOrientation;

        // Division settings
        private float _unitDivisionHeight;
        /// <summary>
        /// The tick-image height for horizontal rulers (its width for vertical ones) and the length
        /// of the halfway tick.
        /// </summary>
        private float _middleDivisionHeight;
        private float _smallDivisionHeight;
        /// <summary>
        /// BottomAligned hangs ticks from the far edge (bottom or right); TopAligned hangs them
        /// from the near edge (top or left).
        /// </summary>
        private ImageLayoutConstants.DivisionType _divisionType;
        /// <summary>
        /// Gap in pixels between the control edge and the axis line; every tick and label position
        /// is offset by it.
        /// </summary>
        private float _rulerLineSpace;

        // other settings
        private float _penWidth;

        // Refresh data
        private System.Drawing.Point _mousePoint;

        // Buffering images
        private System.Drawing.Bitmap _processingBackground;
        #endregion
        #endregion

        #region Constructors and destructors
        // Constructors
        public RulerControl() : base()
        {
            // InitData must run before the explicit CreateBackground, because it sets the
            // pixel-per-unit and zoom values that the spacing calculation divides by.
            this.InitializeComponent();
            this.InitData();
            this.CreateBackground();
        }
        #endregion
        private void InitData()
        {
            // With UserPaint, AllPaintingInWmPaint and DoubleBuffer set, all drawing goes through
            // the Paint handler into an off-screen buffer, so the per-paint cursor line does not
            // flicker.
            this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint |
                System.Windows.Forms.ControlStyles.DoubleBuffer, true);
            _penWidth = 1.0F;
            _pixelShift = 0.0F;
            // At 20 pixels per unit and zoom 1, CreateBackground picks a division every 5 units
            // (100 px); see the trace there.
            _pixelPerUnit = 20.0F;
            _unitDivisionHeight = 30.0F;
            _zoomFactor = 1.0F;

            _smallDivisionHeight = 10.0F;
            _middleDivisionHeight = 20.0F;
            _rulerLineSpace = 4.0F;

            _divisionType = ImageLayoutConstants.DivisionType.BottomAligned;
            _orientation = ImageLayoutConstants.Orientation.Horizontal;
            _numbersOrientation = ImageLayoutConstants.Orientation.Horizontal;
            _labelFontSpace = 45;
            _labelDistance = 100;
        }

        /// <summary>
        /// Releases only the cached background; the tick bitmaps made in DrawDivisions are already
        /// disposed when each rebuild ends.
        /// </summary>
        private void DisposePrivate()
        {
            if (_processingBackground != null)
            {
                _processingBackground.Dispose();
            }
        }

        [CategoryAttribute("Ruler Misc"), Description("Quantity of pixels per unit.")]
        public float PixelPerUnit
        {
            get { return _pixelPerUnit; }
            // Rebuilds the cached background right away and requests a repaint, so the new scale
            // shows at once.
            set
            {
                _pixelPerUnit = value;
                this.CreateBackground();
                Invalidate();
            }
        }

        [CategoryAttribute("Ruler Orientations"), Description("Horizontal or vertical ruler orientation.")]
        public ImageLayoutConstants.Orientation Orientation
        {
            get { return _orientation; }
            // Only stores the value. The new orientation shows after the next CreateBackground
            // call, from a resize or from the PixelPerUnit, ZoomFactor or PixelShift setters.
            set { _orientation = value; }
        }

        [CategoryAttribute("Ruler Orientations"), Description("Horizontal or vertical numbers orientation.")]
        public ImageLayoutConstants.Orientation NumbersOrientation
        {
            get { return _numbersOrientation; }
            set { _numbersOrientation = value; }
        }


        [CategoryAttribute("Ruler Misc"), Description("Zoom factor.")]
        public float ZoomFactor
        {
            get { return _zoomFactor; }
            set
            {
                // The zoom multiplies _pixelPerUnit wherever a unit is turned into pixels, so zoom
                // 2 gives the same spacing as doubling PixelPerUnit.
                _zoomFactor = value;
                this.CreateBackground();
                Invalidate();
            }
        }

        [CategoryAttribute("Ruler Misc"), Description("Number of pixels that ruler will be shifted from.")]
        public float PixelShift
        {
            get { return _pixelShift; }
            set
            {
                // Moving the shift rebuilds the whole background, because DrawDivisions works out
                // the first visible division and its label from it.
                _pixelShift = value;
                this.CreateBackground();
                Invalidate();
            }
        }

        [CategoryAttribute("Ruler Division dimensions"), Description("Length of unit division line.")]
        public float UnitDivisionHeight
        {
            get { return _unitDivisionHeight; }
            // Like the other division heights and DivisionType, this is only stored and takes
            // effect at the next background rebuild.
            set { _unitDivisionHeight = value; }
        }
        [CategoryAttribute("Ruler Division dimensions"), Description("Length of middle division line.")]
        public float MiddleDivisionHeight
        {
            get { return _middleDivisionHeight; }
            set { _middleDivisionHeight = value; }
        }
        [CategoryAttribute("Ruler Division dimensions"), Description("Length of small division line.")]
        public float SmallDivisionHeight
        {
            get { return _smallDivisionHeight; }
            set { _smallDivisionHeight = value; }
        }

        [CategoryAttribute("Ruler Misc"), Description("Division type is a property which describes positions of division lines.")]
        public ImageLayoutConstants.DivisionType DivisionType
        {
            get { return _divisionType; }
            set { _divisionType = value; }
        }

        #region Standard Drawing functions
        /// <summary>
        /// Hands painting to Draw, which blits the cached background and then adds the cursor line.
        /// </summary>
        private void RulerControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            this.Draw(e.Graphics);
        }
        /// <summary>
        /// Rebuilds the cached bitmap at the new size; a zero width or height leaves the previous
        /// bitmap in place.
        /// </summary>
        private void RulerControl_Resize(object sender, System.EventArgs e)
        {
            this.CreateBackground();
        }
        #endregion

        #region Calculating all categories
        /// <summary>
        /// Format value greater than one:
        /// for example, for 253 return: 200,
        /// for example, for 800 return: 500.
        /// </summary>
        private static int GetGreaterThanOneCategory(decimal numberD)
        {
            // Rounds to a whole number first, so the leading digit reflects the rounded value:
            // 7.25 becomes 7, which maps to 5.
            int categoryNumberInteger = Convert.ToInt32(System.Math.Round(numberD), NumberFormatInfo.InvariantInfo); // convert to integer
            //scientific notation ]0,1] -> {5,2,1}
            string strNumberValue = categoryNumberInteger.ToString(NumberFormatInfo.InvariantInfo);
            //integer part 
            int wholeNumberPart = int.Parse(strNumberValue.Substring(0, 1), NumberFormatInfo.InvariantInfo);
            // The leading digit snaps down to the nearest of 5, 2 or 1. Callers pass at least 1,
            // so the rounded value never starts with 0.
            int result1 = wholeNumberPart;
            if (wholeNumberPart >= 5)
            {
                result1 = 5;
            }
            else if (wholeNumberPart >= 2)
            {
                result1 = 2;
            }
            else if (wholeNumberPart >= 1)
            {
                result1 = 1;
            }


            // The number of digits after the leading one sets the power of ten: 253 has length 3,
            // so the result is 2 × 10² = 200.
            double decimalPartIndex = strNumberValue.Length - 1;
            categoryNumberInteger = result1 * Convert.ToInt32(System.Math.Pow(10, decimalPartIndex));
            return categoryNumberInteger;
        }

        /// <summary>
        /// Snaps a value in the open range (0,1) down to 1, 2 or 5 times a power of ten. It expects
        /// invariant text starting with "0.": for 0.034, the digits "034" yield 0.02.
        /// </summary>
        private static decimal GetLessThanOneCategory(decimal numberD)
        {
            decimal a = numberD;
            string strNumberValue = a.ToString(NumberFormatInfo.InvariantInfo);
            // Drops the leading "0." so only the fractional digits are scanned.
            string strNumberValuePart = strNumberValue.Substring(2, strNumberValue.Length - 2);
            //  scientific notation ]0,1] -> {5,2,1}
            decimal scientificPart = new decimal(1, 0, 0, false, 1);
            // scientificPart starts at 0.1 and shrinks tenfold for each leading zero. For "034",
            // one zero gives 0.01; then '3' becomes the mantissa and the scan stops.
            for (int i = 0; i < strNumberValuePart.Length; i++)
            {
                if (!(strNumberValuePart[i].Equals('0')))
                {
                    a = decimal.Parse(strNumberValuePart[i].ToString(), NumberFormatInfo.InvariantInfo);
                    break;
                }
                else
                {
                    scientificPart = scientificPart * new decimal(1, 0, 0, false, 1);
                }
            }
            // Snaps the first significant digit down to 5, 2 or 1. In the 0.034 example, 3 becomes
            // 2, giving 2 × 0.01 = 0.02.
            if (a >= new decimal(5))
            {
                a = new decimal(5);
            }
            else if (a >= new decimal(2))
            {
                a = new decimal(2);
            }
            else if (a >= decimal.One)
            {
                a = decimal.One;
            }
            return a * scientificPart;
        }
        #endregion

        #region Create and draw images
        /// <summary>
        /// Builds the whole static ruler image into a new bitmap. It then swaps that bitmap in and
        /// disposes the old one, so _processingBackground never refers to a disposed image.
        /// </summary>
        private void CreateBackground()
        {
            // A zero-sized control gets no rebuild, because Bitmap cannot be created with a zero
            // dimension.
            if (this.Width != 0 && this.Height != 0)
            {
                // Get new background image
                Bitmap newBackground = new Bitmap(this.Width, this.Height);
                using (Graphics g = Graphics.FromImage(newBackground))
                {
                    // The scaled length is the width for horizontal rulers and the height
                    // otherwise.
                    float distance = this.Height;
                    decimal divisionProportion = default(decimal);
                    if (_orientation == ImageLayoutConstants.Orientation.Horizontal)
                    {
                        distance = this.Width;
                    }
                    // grouping in Groups depending on distance...
                    decimal distanceInUnits = Convert.ToDecimal(distance / (_pixelPerUnit * _zoomFactor));
                    // This is the number of 145-pixel label slots that fit along the ruler.
                    // Dividing the length in units by it cancels the length, leaving units per
                    // slot = 145 / (pixelPerUnit × zoom).
                    divisionProportion = Convert.ToDecimal(distance / (_labelFontSpace + _labelDistance)); // _labelFontSpace + _labelDistance - length of 1 unit division
                    // At 20 px per unit and zoom 1 this gives 7.25 units per slot, which snaps to
                    // 5 units (100 px). At zoom 10 it gives 0.725, which snaps to 0.5 units (again
                    // 100 px).
                    decimal groupNumberProportion = distanceInUnits / divisionProportion;
                    if (groupNumberProportion >= 1)
                    {
                        int GreaterThanOneCategoryNumber = GetGreaterThanOneCategory(groupNumberProportion);
                        // Drawing base divisions(units) without any regrouping...
                        this.DrawDivisions(g, GreaterThanOneCategoryNumber);
                    }
                    else
                    {
                        // Sub-unit spacings take the fractional path, so labels advance in steps
                        // such as 0.5, 0.2 or 0.1.
                        groupNumberProportion = GetLessThanOneCategory(groupNumberProportion);
                        // Drawing base divisions(units) without any regrouping...
                        this.DrawDivisions(g, groupNumberProportion);
                    }
                    // The axis line is drawn last so it sits over the tick images.
                    this.DrawRulerLine(g);
                }
                // Keeps the old bitmap in a local until the field points to the new one, then
                // disposes the old one.
                Bitmap temporaryBackground = _processingBackground;
                _processingBackground = newBackground;
                if (temporaryBackground != null)
                {
                    temporaryBackground.Dispose();
                }
            }
        }

        private void Draw(Graphics g)
        {
            // Paints the cached image first, so the cursor line drawn after it is always on top.
            g.DrawImage(_processingBackground, 0.0F, 0.0F);
            // Reads the cursor's current screen position and converts it to control coordinates at
            // paint time.
            _mousePoint = this.PointToClient(Control.MousePosition);
            this.DrawMouseLine(g);
        }

        #endregion

        #region Draw lines and labels
        /// <summary>
        /// Function <c>DrawRulerLine</c> draws ruler line which also can be represented as X-axis, Y axis
        /// function drawed the line which depended to orientation property
        /// </summary>
        private void DrawRulerLine(Graphics g)
        {
            // For horizontal rulers the axis runs the full width at y = Height − _rulerLineSpace
            // (bottom-aligned) or y = _rulerLineSpace (top-aligned).
            float endOfDrawingPosition = this.Width;
            float constRulerLineEndpoint = this.Height - _rulerLineSpace;
            if (_orientation == ImageLayoutConstants.Orientation.Horizontal)
            {
                // drawing horizontal ruler line
                if (this.DivisionType == ImageLayoutConstants.DivisionType.TopAligned)
                {
                    constRulerLineEndpoint = _rulerLineSpace;
                }
                DrawLine(g, 0.0F, constRulerLineEndpoint, endOfDrawingPosition, constRulerLineEndpoint);
            }
            else
            {
                // drawing vertical ruler line
                constRulerLineEndpoint = this.Height;
                // For vertical rulers the axis runs the full height, at x = _rulerLineSpace or x =
                // Width − _rulerLineSpace.
                if (this.DivisionType == ImageLayoutConstants.DivisionType.TopAligned)
                {
                    endOfDrawingPosition = _rulerLineSpace;
                }
                else
                {
                    endOfDrawingPosition = this.Width - _rulerLineSpace;
                }
                DrawLine(g, endOfDrawingPosition, 0.0F, endOfDrawingPosition, constRulerLineEndpoint);
            }
        }

        /// <c>DrawDivisions</c> draws all divisions including sub-division,division lines, division
        /// labels
        private void DrawDivisions(Graphics g, decimal unit)
        {
            // This is the far end along the scaled axis; the division loop keeps going until a
            // division reaches or passes it.
            float endOfDrawingPosition = this.Height; //  used for Height only
            if (_orientation == ImageLayoutConstants.Orientation.Horizontal)
            {
                endOfDrawingPosition = this.Width;
            }
            // Converts the division spacing to whole pixels: 5 units × 20 px × zoom 1 gives 100
            // px, which becomes the tick-image length.
            int divisionDistanceInPixel = Convert.ToInt32(System.Math.Round((float)unit * _pixelPerUnit * _zoomFactor));
            Bitmap bitmap = null;
            if (_orientation == ImageLayoutConstants.Orientation.Horizontal)
            {
                // The tick image is one division long and _middleDivisionHeight deep. Its
                // dimensions are swapped for vertical rulers, so the same image method serves both
                // orientations.
                bitmap = this.GetSmallLinesImage(divisionDistanceInPixel, (int)_middleDivisionHeight);
            }
            else
            {
                bitmap = this.GetSmallLinesImage((int)_middleDivisionHeight, divisionDistanceInPixel);
            }
            // A using block on a null reference is allowed and skips disposal. A null tick image
            // (spacing rounded to 0) then just means no small ticks are drawn.
            using (bitmap)
            {
                // This is the offset, in units, from the first drawn division. It grows by one
                // division per loop pass.
                decimal _position = default(decimal);
                float position = 0.0F;
                // Index of the last division at or before pixel 0. With shift −250, 20 px per unit
                // and a 5-unit division: 250 / 20 / 5 = 2.5, which floors to 2.
                decimal timesToDivisionShiftedPos = decimal.Floor(Convert.ToDecimal(-_pixelShift) / (Convert.ToDecimal(_pixelPerUnit) * Convert.ToDecimal(_zoomFactor)) / unit);
                decimal shiftToDivisionBegin = timesToDivisionShiftedPos * Convert.ToDecimal(_pixelPerUnit) * Convert.ToDecimal(_zoomFactor) * unit;
                // Pixel position of that first division: −250 + 2 × 100 = −50. It is drawn partly
                // off-screen, so ticks fill the ruler from the very edge.
                decimal beginningShiftedPos = Convert.ToDecimal(_pixelShift) + shiftToDivisionBegin;
                int i = 0;
                // Because this is a do-while loop, at least one division is drawn. The last pass
                // draws the first division at or past the far edge, so the final partial interval
                // also gets ticks.
                do
                {
                    i += 1;
                    position = (float)beginningShiftedPos + (float)_position * _pixelPerUnit * _zoomFactor;
                    if (bitmap != null)
                    {
                        // draw units between back-marks
                        if (_orientation == ImageLayoutConstants.Orientation.Horizontal)
                        {
                            if (this._divisionType == ImageLayoutConstants.DivisionType.BottomAligned)
                            {
                                // The tick image sits flush against the axis line: its bottom edge
                                // lies _rulerLineSpace above the control's bottom.
                                g.DrawImage(bitmap, (int)System.Math.Round((double)position), (int)(System.Math.Round((double)(this.Height - _rulerLineSpace - bitmap.Height))));
                            }
                            else
                            {
                                g.DrawImage(bitmap, (int)System.Math.Round((double)position), _rulerLineSpace);
                            }
                        }
                        else
                        {
                            if (this._divisionType == ImageLayoutConstants.DivisionType.BottomAligned)
                            {
                                g.DrawImage(bitmap, (int)(System.Math.Round((double)(this.Width - _rulerLineSpace - bitmap.Width))), (int)System.Math.Round((double)position));
                            }
                            else
                            {
                                g.DrawImage(bitmap, _rulerLineSpace, (int)System.Math.Round((double)position));
                            }
                        }
                    }
                    // The label value is the first division's unit value plus the running offset:
                    // 2 × 5 + 0 = 10 at −50 px, then 15 at 50 px.
                    this.DrawDivisionLineAndLabel(g, position, timesToDivisionShiftedPos * unit + _position);
                    _position += unit;
                }
                while (position < endOfDrawingPosition);// while loop for drawing from back mark positions after shift
            }
        }

        /// <summary>
        /// <c>GetSmallLinesImage</c> is a function which gets image with small lines between large divisions
        /// in case if height of bitmap 0, then function returns null, in other cases function returns
        /// a Bitmap 
        /// </summary>
        private Bitmap GetSmallLinesImage(int width, int height)
        {
            // Returns null when either dimension is not positive; DrawDivisions checks for that
            // before blitting.
            Bitmap result = null;
            if (width > 0 && height > 0)
            {
                result = new Bitmap(width, height);
                using (Graphics graphic = Graphics.FromImage(result))
                {
                    float imageLength = 0.0F;
                    float withoutRmainder = 0.0F;
                    if (_orientation == ImageLayoutConstants.Orientation.Horizontal)
                    {
                        imageLength = width;
                        // Splits the division into ten equal steps. For a 100 px division, ticks
                        // fall at 10, 20, … 90; the edge positions 0 and 100 are left to the unit
                        // division lines.
                        withoutRmainder = width / (float)10;
                    }
                    else
                    {
                        imageLength = height;
                        withoutRmainder = height / (float)10;
                    }

                    int step = 1;
                    // Positions accumulate in float, starting one step in and stopping before the
                    // image length.
                    for (float position1 = withoutRmainder; position1 < imageLength; position1 += withoutRmainder)
                    {
                        float drawingDivHeight = _smallDivisionHeight;
                        // The fifth tick (halfway, at 50 of 100) uses the middle length; all other
                        // ticks use the small length.
                        if (step == 5)
                        {
                            drawingDivHeight = _middleDivisionHeight;
                        }
                        if (_orientation == ImageLayoutConstants.Orientation.Horizontal)
                        {
                            if (this._divisionType == ImageLayoutConstants.DivisionType.BottomAligned)
                            {
                                // Bottom-aligned ticks grow upward from the image's bottom edge,
                                // which DrawDivisions places against the axis line.
                                DrawLine(graphic, position1, height, position1, height - drawingDivHeight);
                            }
                            else
                            {
                                DrawLine(graphic, position1, 0.0F, position1, drawingDivHeight);
                            }
                        }
                        else if (this._divisionType == ImageLayoutConstants.DivisionType.BottomAligned)
                        {
                            DrawLine(graphic, width, position1, width - drawingDivHeight, position1);
                        }
                        else
                        {
                            DrawLine(graphic, 0.0F, position1, drawingDivHeight, position1);
                        }
                        step += 1;
                    }
                }
            }
            return result;
        }

        /// <c>DrawDivisionLineAndLabel</c> draws division line which can be either big or small, it draws depending
        /// on the _ orientation property and draws labels, which are set up from LabelAlign orientation
        /// * property.
        private void DrawDivisionLineAndLabel(Graphics g, float position, decimal positionLabel)
        {
            // Draws the long unit line from the axis outward by _unitDivisionHeight, then places
            // the label from that line's end.
            if (_orientation == ImageLayoutConstants.Orientation.Horizontal)
            {
                // drawing division line
                if (_divisionType == ImageLayoutConstants.DivisionType.BottomAligned)
                {
                    DrawLine(g, position, this.Height - _rulerLineSpace, position, this.Height - _rulerLineSpace - _unitDivisionHeight);
                }
                else
                {
                    DrawLine(g, position, _rulerLineSpace, position, _rulerLineSpace + _unitDivisionHeight);
                }
                // drawing labels
                if (_divisionType == ImageLayoutConstants.DivisionType.BottomAligned)
                {
                    // For bottom-aligned horizontal rulers the label anchor is the top of the unit
                    // line; DrawLabel then applies its own offsets.
                    DrawLabel(g, positionLabel, new System.Drawing.PointF(position, this.Height - _rulerLineSpace - _unitDivisionHeight));
                }
                else
                {
                    DrawLabel(g, positionLabel, new System.Drawing.PointF(position, _unitDivisionHeight));
                }
            }
            else
            {
                // drawing division line
                if (_divisionType == ImageLayoutConstants.DivisionType.BottomAligned)
                {
                    DrawLine(g, this.Width - _rulerLineSpace, position, this.Width - _rulerLineSpace - _unitDivisionHeight, position);
                }
                else
                {
                    DrawLine(g, _rulerLineSpace, position, _rulerLineSpace + _unitDivisionHeight, position);
                }
                // drawing labels
                if (_divisionType == ImageLayoutConstants.DivisionType.BottomAligned)
                {
                    // Vertical labels are anchored at _smallDivisionHeight from the axis side
                    // rather than at the end of the unit line.
                    DrawLabel(g, positionLabel, new System.Drawing.PointF(this.Width - _rulerLineSpace - _smallDivisionHeight, position));
                }
                else
                {
                    DrawLabel(g, positionLabel, new System.Drawing.PointF(_smallDivisionHeight + _rulerLineSpace, position));
                }
            }
        }

        /// <summary>
        /// Function <c>DrawLine</c> Draws ruler line and small(large) division lines function gets brush
        /// color
        /// initialized by property custom property
        /// </summary>
        private void DrawLine(Graphics g, float x1, float y1, float x2, float y2)
        {
            // A new brush and pen are made from the current ForeColor and _penWidth on each call
            // and disposed right away.
            using (SolidBrush brush = new SolidBrush(this.ForeColor))
            {
                // Create pens
                using (Pen pen = new Pen(brush))
                {
                    pen.Width = _penWidth;
                    g.DrawLine(pen, x1, y1, x2, y2);
                }
            }
        }

        /// <summary>
        /// Function <c>DrawLabel</c> Draws division labels on position, which is set up from drawingPoint
        /// variable
        /// and with LabelAlign orientation property
        /// </summary>
        private void DrawLabel(Graphics g, decimal value, System.Drawing.PointF drawingPoint)
        {
            // MeasureTrailingSpaces is a base flag; the vertical-text flag and alignment are added
            // below depending on orientation and alignment.
            using (StringFormat stringFormat = new StringFormat(StringFormatFlags.MeasureTrailingSpaces))
            {
                if (_orientation == ImageLayoutConstants.Orientation.Horizontal)
                {
                    if (_numbersOrientation == ImageLayoutConstants.Orientation.Horizontal)
                    {
                        if (_divisionType == ImageLayoutConstants.DivisionType.TopAligned)
                        {
                            drawingPoint.Y = drawingPoint.Y - _rulerLineSpace;
                        }
                    }
                    else if (_numbersOrientation == ImageLayoutConstants.Orientation.Vertical)
                    {
                        // With vertical numbers, the text is rotated, and the anchor is moved back
                        // along y past the axis gap and unit-line length so the label sits beside
                        // the tick.
                        stringFormat.FormatFlags |= StringFormatFlags.DirectionVertical;
                        if (_divisionType == ImageLayoutConstants.DivisionType.BottomAligned)
                        {
                            drawingPoint.Y =
                                drawingPoint.Y + _rulerLineSpace + _unitDivisionHeight - _smallDivisionHeight -
                                this.Font.Size / 2.0F;
                            stringFormat.Alignment |= StringAlignment.Far;
                        }
                        else if (_divisionType == ImageLayoutConstants.DivisionType.TopAligned)
                        {
                            drawingPoint.Y =
                                drawingPoint.Y - _unitDivisionHeight + _smallDivisionHeight +
                                _rulerLineSpace;
                            stringFormat.Alignment |= StringAlignment.Near;
                        }
                    }
                    // These fixed pixel nudges apply to every horizontal-ruler label after any
                    // alignment adjustment.
                    drawingPoint.Y += 7.0F;
                    drawingPoint.X += 2.0F;
                }
                else
                {

                    if (_numbersOrientation == ImageLayoutConstants.Orientation.Horizontal)
                    {
                        if (_divisionType == ImageLayoutConstants.DivisionType.TopAligned)
                        {
                            stringFormat.Alignment |= StringAlignment.Near;
                        }
                        else if (_divisionType == ImageLayoutConstants.DivisionType.BottomAligned)
                        {
                            stringFormat.Alignment |= StringAlignment.Far;
                        }
                        // On vertical rulers with horizontal numbers, the text starts 10 px to the
                        // right of the anchor.
                        drawingPoint.X += 10;
                    }
                    else
                    {
                        stringFormat.FormatFlags |= StringFormatFlags.DirectionVertical;
                        stringFormat.Alignment |= StringAlignment.Near;
                        if (_divisionType == ImageLayoutConstants.DivisionType.BottomAligned)
                        {
                            drawingPoint.X = drawingPoint.X - _unitDivisionHeight + this.Font.Height / 2;
                        }
                    }
                }

                // Labels use invariant formatting, so the decimal separator is always '.'. Only
                // text longer than six characters switches to exponent form.
                string strValue = value.ToString(NumberFormatInfo.InvariantInfo);
                if (strValue.Length > 6)
                {
                    // The exponent format depends on range: 10000 or more, (0, 0.001], other
                    // positive values, and zero or below each get their own pattern.
                    if (value >= new decimal(10000))
                    {
                        strValue = value.ToString("#0e0", NumberFormatInfo.InvariantInfo);
                    }
                    else if (value <= new decimal(1, 0, 0, false, 3) & value > decimal.Zero)
                    {
                        strValue = value.ToString("#e-0", NumberFormatInfo.InvariantInfo);
                    }
                    else if (value > decimal.Zero)
                    {
                        strValue = value.ToString("#00e0", NumberFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        strValue = value.ToString("#e-0", NumberFormatInfo.InvariantInfo);
                    }
                }
                using (SolidBrush brush = new SolidBrush(this.ForeColor))
                {
                    g.DrawString(strValue, this.Font, brush, drawingPoint, stringFormat);
                }
            }
        }

        /// <summary>
        /// <c>DrawMouseLine</c> Draws mouse line which means dark line on mouse cursor position
        /// </summary>
        private void DrawMouseLine(Graphics g)
        {
            // The cursor line spans the ruler across the scaled axis, at the mouse x (horizontal)
            // or y (vertical) taken in Draw.
            if (_orientation == ImageLayoutConstants.Orientation.Horizontal)
            {
                float X1 = _mousePoint.X;
                float Y1 = 0.0F;
                float X2 = X1;
                float Y2 = this.Height;
                DrawLine(g, X1, Y1, X2, Y2);
            }
            else
            {
                float X1 = 0.0F;
                float Y1 = _mousePoint.Y;
                float X2 = this.Width;
                float Y2 = Y1;
                DrawLine(g, X1, Y1, X2, Y2);
            }
        }

        #endregion

        #region Dispose
        /// Overrides dispose to clean up the component list.

        delegate void DisposeDelegate(bool disposing);

        protected override void Dispose(bool disposing)
        {
            // When Dispose is called from a thread that does not own the control, Invoke runs the
            // disposal synchronously on the owning thread and then returns.
            if (InvokeRequired)
            {
                Invoke(new DisposeDelegate(DisposeInvoked), disposing);
                return;
            }
            DisposeInvoked(disposing);
        }
        /// <summary>
        /// With disposing true, the cached background and the designer container are released
        /// before the base control is disposed.
        /// </summary>
        private void DisposeInvoked(bool disposing)
        {
            if (disposing)
            {
                this.DisposePrivate();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

    }
}
