/*
 * Models a straight snapping guide line at one coordinate, horizontal or vertical, that layout
 * elements align to when they come near it. Subclasses supply the hit test and call DrawLine to
 * render the line with its color, width and dash style, switching to aqua while hovered. There are
 * two snapping paths. GetLayoutDistance works in float layout units with a fixed tolerance and
 * reports an offset. GetLines works in decimal, converts to pixels with zoom times
 * pixels-per-unit, and moves the caller's coordinate in place through a ref parameter.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace QUARORIO.Controls.ImageLayout
{
    public abstract class BaseMagnetLine
    {
        private bool _isHovered;

        private bool _isMovable;

        /// <summary>
        /// Coordinate of the line on the axis it crosses: GetLayoutDistance compares it with X
        /// edges when the orientation is Vertical and with Y edges otherwise.
        /// </summary>
        private float _position;

        private ImageLayoutConstants.Orientation _orientation;

        private bool _magnetized;

        private Color _lineColor;

        private float _lineWidth;

        private DashStyle _dashStyle;

        public bool IsHovered
        {
            get
            {
                return this._isHovered;
            }
            set
            {
                this._isHovered = value;
            }
        }

        public bool IsMovable
        {
            get
            {
                return this._isMovable;
            }
            set
            {
                this._isMovable = value;
            }
        }

        public float Position
        {
            get
            {
                return this._position;
            }
            set
            {
                this._position = value;
            }
        }

        public ImageLayoutConstants.Orientation Orientation
        {
            get
            {
                return this._orientation;
            }
            set
            {
                this._orientation = value;
            }
        }

        public bool Magnetized
        {
            get
            {
                return this._magnetized;
            }
            set
            {
                this._magnetized = value;
            }
        }

        public Color LineColor
        {
            get
            {
                return this._lineColor;
            }
            set
            {
                this._lineColor = value;
            }
        }

        public float LineWidth
        {
            get
            {
                return this._lineWidth;
            }
            set
            {
                this._lineWidth = value;
            }
        }

        public DashStyle DashStyle
        {
            get
            {
                return this._dashStyle;
            }
            set
            {
                this._dashStyle = value;
            }
        }

        protected BaseMagnetLine()
        {
            this.InitData();
        }

        /// <summary>
        /// Defaults set by the constructor: opaque blue (alpha 255, green 100, blue 255), solid,
        /// one unit wide, horizontal, magnetized and movable.
        /// </summary>
        private void InitData()
        {
            this._lineColor = Color.FromArgb(255, 0, 100, 255);
            this._dashStyle = DashStyle.Solid;
            this._lineWidth = 1f;
            this._orientation = ImageLayoutConstants.Orientation.Horizontal;
            this._magnetized = true;
            this._isMovable = true;
        }

        /// <summary>
        /// Draws one segment between the given points with a pen built from the current line
        /// settings; a null Graphics draws nothing. The brush and pen are disposed at the end of
        /// each call, so no GDI objects are kept between paints.
        /// </summary>
        protected void DrawLine(Graphics g, float x1, float y1, float x2, float y2, bool hover)
        {
            if (g != null)
            {
                Color lineColor = this._lineColor;
                // Hover replaces only the color; width and dash style still come from the line
                // settings.
                if (hover)
                    lineColor = Color.Aqua;
                using (SolidBrush brush = new SolidBrush(lineColor))
                {
                    using (Pen pen = new Pen(brush))
                    {
                        pen.Width = this._lineWidth;
                        pen.DashStyle = this._dashStyle;
                        g.DrawLine(pen, x1, y1, x2, y2);
                    }
                    
                }
            }
        }

        /// <summary>
        /// Each concrete line supplies its own test of whether the given point, under the given
        /// view parameters, belongs to it.
        /// </summary>
        public abstract bool IsMyPoint(float zoomIndex, float scrollStepX, float scrollStepY, Point point, float paperOffset, float pixelPerUnit);

        /// <summary>
        /// Checks whether an edge of layoutRect lies within 15 units of the line on either side,
        /// bounds inclusive. On a match it returns true with distance set to position minus that
        /// edge, the shift that puts the edge on the line. Only the first match counts: left,
        /// right, center for a vertical line; top, bottom, middle otherwise. Example: vertical line
        /// at 100, rect X 90 width 40 gives a left gap of -10, so distance is 10; with left off,
        /// right 130 is 30 away and center 110 gives -10.
        /// </summary>
        public bool GetLayoutDistance(RectangleF layoutRect, 
                                      out float distance,
                                      bool useMagnetOnBottom, 
                                      bool useMagnetOnLeft, 
                                      bool useMagnetOnMiddleCenter, 
                                      bool useMagnetOnRight, 
                                      bool useMagnetOnTop)
        {
            bool result = false;
            // distance stays 0 when nothing matches, so callers must check the return value.
            distance = 0f;
            float tolerance = 15f;
            // A vertical line that matches no X edge returns false without trying the Y edges.
            if (this._orientation == ImageLayoutConstants.Orientation.Vertical)
            {
                if (useMagnetOnLeft && layoutRect.X - this._position <= tolerance && 
                                       layoutRect.X - this._position >= -(tolerance))
                {
                    distance = this._position - layoutRect.X;
                    result = true;
                }
                else if (useMagnetOnRight && 
                        this._position - layoutRect.Right <= tolerance &&
                        this._position - layoutRect.Right >= -(tolerance))
                {
                    distance = this._position - layoutRect.Right;
                    result = true;
                }
                else if (useMagnetOnMiddleCenter && 
                        layoutRect.X + layoutRect.Width / 2f - this._position <= tolerance && 
                        layoutRect.X + layoutRect.Width / 2f - this._position >= -(tolerance))
                {
                    distance = this._position - (layoutRect.X + layoutRect.Width / 2f);
                    result = true;
                }
            }
            else if (useMagnetOnTop && 
                    layoutRect.Y - this._position <= tolerance && 
                    layoutRect.Y - this._position >= -(tolerance))
            {
                distance = this._position - layoutRect.Y;
                result = true;
            }
            else if (useMagnetOnBottom && 
                    this._position - layoutRect.Bottom <= tolerance && 
                    this._position - layoutRect.Bottom >= -(tolerance))
            {
                distance = this._position - layoutRect.Bottom;
                result = true;
            }
            else if (useMagnetOnMiddleCenter && 
                    layoutRect.Y + layoutRect.Height / 2f - this._position <= tolerance && 
                    layoutRect.Y + layoutRect.Height / 2f - this._position >= -(tolerance))
            {
                distance = this._position - (layoutRect.Y + layoutRect.Height / 2f);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Snaps on the leading edge. Both coordinates are scaled by zoom times pixels-per-unit so
        /// the test runs in pixels against magnetisePixel. On a hit, calcCoordinatesPoint becomes
        /// mgPosition and the list holds this line; otherwise the list is empty and the point is
        /// unchanged.
        /// </summary>
        protected ICollection<BaseMagnetLine> GetTopLine(decimal zoomIndex, decimal pixelsPerUnit, 
                                                    ref decimal calcCoordinatesPoint, 
                                                    decimal magnetisePixel, decimal mgPosition)
        {
            List<BaseMagnetLine> list = new List<BaseMagnetLine>();
            decimal scale = zoomIndex * pixelsPerUnit;
            decimal scaledPoint = scale * calcCoordinatesPoint;
            decimal min = scale * mgPosition - magnetisePixel;
            decimal max = scale * mgPosition + magnetisePixel;
            if (this.IsInRange(scaledPoint, min, max))
            {
                if (calcCoordinatesPoint != mgPosition)
                    list = new List<BaseMagnetLine>();
                calcCoordinatesPoint = mgPosition;
                list.Add(this);
            }
            return list;
        }

        protected ICollection<BaseMagnetLine> GetBottomLine(decimal zoomIndex, decimal pixelsPerUnit,
                                                        ref decimal calcCoordinatesPoint,
                                                        decimal magnetisePixel, decimal calcCoordinatesSize, decimal mgPosition)
        {
            List<BaseMagnetLine> list = new List<BaseMagnetLine>();
            decimal scale = zoomIndex * pixelsPerUnit;
            decimal scaledPoint = scale * (calcCoordinatesPoint + calcCoordinatesSize);
            decimal min = scale * mgPosition - magnetisePixel;
            decimal max = scale * mgPosition + magnetisePixel;
            if (this.IsInRange(scaledPoint, min, max))
            {
                if (calcCoordinatesPoint != mgPosition)
                    list = new List<BaseMagnetLine>();
                calcCoordinatesPoint = mgPosition - calcCoordinatesSize;
                list.Add(this);
            }
            return list;
        }

        /// <summary>
        /// Tests the center, point plus half the size, and on a hit moves the point so the center
        /// sits exactly on mgPosition.
        /// </summary>
        protected ICollection<BaseMagnetLine> GetMiddleLine(decimal zoomIndex, decimal pixelsPerUnit,
                                                            ref decimal calcCoordinatesPoint,
                                                            decimal magnetisePixel, decimal calcCoordinatesSize, decimal mgPosition)
        {
            List<BaseMagnetLine> list = new List<BaseMagnetLine>();
            decimal scale = zoomIndex * pixelsPerUnit;
            decimal scaledPoint = scale * (calcCoordinatesPoint + calcCoordinatesSize / 2m);
            decimal min = scale * mgPosition - magnetisePixel;
            decimal max = scale * mgPosition + magnetisePixel;
            if (this.IsInRange(scaledPoint, min, max))
            {
                if (calcCoordinatesPoint != mgPosition)
                    list = new List<BaseMagnetLine>();
                calcCoordinatesPoint = mgPosition - calcCoordinatesSize / 2m;
                list.Add(this);
            }
            return list;
        }

        public ICollection<BaseMagnetLine> GetLines(decimal zoomIndex, decimal pixelsPerUnit, 
                                                    ref decimal calcCoordinatesPoint, 
                                                    decimal magnetisePixel,  decimal calcCoordinatesSize,
                                                    decimal mgPosition, 
                                                    bool useMagnetOnBottomRight, 
                                                    bool useMagnetOnTopLeft, 
                                                    bool useMagnetOnMiddleCenter)
        {
            List<BaseMagnetLine> list = new List<BaseMagnetLine>();
            if (useMagnetOnTopLeft)
            {
                list.AddRange(this.GetTopLine(zoomIndex, pixelsPerUnit, ref calcCoordinatesPoint, magnetisePixel, mgPosition));
            }
            if (useMagnetOnBottomRight)
            {
                list.AddRange(this.GetBottomLine(zoomIndex, pixelsPerUnit, ref calcCoordinatesPoint, magnetisePixel, calcCoordinatesSize, mgPosition));
            }
            if (useMagnetOnMiddleCenter)
            {
                list.AddRange(this.GetMiddleLine(zoomIndex, pixelsPerUnit, ref calcCoordinatesPoint, magnetisePixel, calcCoordinatesSize, mgPosition));
            }
            return list;
        }

        /// <summary>
        /// Exclusive on both ends: a point exactly magnetisePixel away does not snap, unlike the
        /// inclusive tolerance in GetLayoutDistance.
        /// </summary>
        private bool IsInRange(decimal point, decimal min, decimal max)
        {
            bool result;
            if (point > min && point < max)
                result = true;
            else
                result = false;
            return result;
        }
    }
}
