/*
 * Draws and hit-tests a margin line whose Position is scaled by both zoom and pixelPerUnit, then
 * shifted by minus the scroll step and plus the paper offset to get a screen coordinate. Draw and
 * IsMyPoint use that same mapping, so the dotted line and its clickable band match. MarginType is
 * stored for callers and is not read in this class. The list methods forward to base helpers,
 * passing the ref coordinate through so any change made there reaches the caller, and cast each
 * element to MarginLine.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace QUARORIO.Controls.ImageLayout
{
	public class MarginLine : BaseMagnetLine
	{
		private ImageLayoutConstants.MarginType _marginType;

		public ImageLayoutConstants.MarginType MarginType
		{
			get
			{
				return this._marginType;
			}
			set
			{
				this._marginType = value;
			}
		}
		public void Draw(Graphics g, float zoomIndex, float scrollStepX, float scrollStepY, float length, bool hover, float paperOffset, float pixelPerUnit)
		{
			// Color and dash style are forced on every draw and stay set on the object afterwards,
			// so values assigned elsewhere are overwritten.
			this.LineColor = Color.BlueViolet;
			this.DashStyle = DashStyle.Dot;
			float currentPixelXPosition;
			float epsilon;
			if ((this.Orientation == ImageLayoutConstants.Orientation.Vertical))
			{
				// Example: Position 10, zoom 2, pixelPerUnit 4, scrollStepX 30 and paperOffset 5
				// give X 55, and the line runs from 25 to length at that X.
				currentPixelXPosition = (((this.Position * zoomIndex) * pixelPerUnit) - scrollStepX + paperOffset);
				DrawLine(g, currentPixelXPosition, ((float)(25f)), currentPixelXPosition, length, hover);
			}
			else
			{
				epsilon = (((this.Position * zoomIndex) * pixelPerUnit) - scrollStepY + paperOffset);
				DrawLine(g, ((float)(25f)), epsilon, length, epsilon, hover);
			}
		}
		public override bool IsMyPoint(float zoomIndex, float scrollStepX, float scrollStepY, Point point, float paperOffset, float pixelPerUnit)
		{
			bool isMyPoint = false;
			float epsilon = ((float)(0f));
			float currentPixelXPosition = ((float)(0f));
			if ((this.Orientation == ImageLayoutConstants.Orientation.Horizontal))
			{
				epsilon = (((this.Position * zoomIndex) * pixelPerUnit) - scrollStepY + paperOffset);
				currentPixelXPosition = ((float)(point.Y));
			}
			else
			{
				epsilon = (((this.Position * zoomIndex) * pixelPerUnit) - scrollStepX + paperOffset);
				currentPixelXPosition = ((float)(point.X));
			}
			// Strict comparisons make the band exclusive: with a mapped value of 55, points 51 to
			// 59 hit while 50 and 60 miss.
			if ((currentPixelXPosition > (epsilon - 5f) && currentPixelXPosition < (epsilon + 5f)))
			{
				isMyPoint = true;
			}
			return isMyPoint;
		}
		public ICollection<MarginLine> AddVerticalLines(decimal zoomIndex, decimal pixelsPerUnit, ref decimal calcCoordinatesX, decimal magnetisePixel, decimal calcCoordinatesWidth, decimal mgPosition, bool useMagnetOnRight, bool useMagnetOnLeft, bool useMagnetOnMiddleCenter)
		{
			// Throws InvalidCastException if the base result is not a List at runtime or holds an
			// element that is not a MarginLine; a null element casts through as null.
			return ((List<BaseMagnetLine>)GetLines(zoomIndex, pixelsPerUnit, ref calcCoordinatesX, magnetisePixel, calcCoordinatesWidth, mgPosition, useMagnetOnRight, useMagnetOnLeft, useMagnetOnMiddleCenter)).ConvertAll(ConvertFromBaseMagnetLine);
		}
		public ICollection<MarginLine> AddHorizontalLines(decimal zoomIndex, decimal pixelsPerUnit, ref decimal calcCoordinatesY, decimal magnetisePixel, decimal calcCoordinatesHeight, decimal mgPosition, bool useMagnetOnBottom, bool useMagnetOnTop, bool useMagnetOnMiddleCenter)
		{
			return ((List<BaseMagnetLine>)GetLines(zoomIndex, pixelsPerUnit, ref calcCoordinatesY, magnetisePixel, calcCoordinatesHeight, mgPosition, useMagnetOnBottom, useMagnetOnTop, useMagnetOnMiddleCenter)).ConvertAll(ConvertFromBaseMagnetLine);
		}
		public ICollection<MarginLine> GetTopLines(decimal zoomIndex, decimal pixelsPerUnit, ref decimal calcCoordinatesPoint, decimal magnetisePixel, decimal mgPosition)
		{
			return ((List<BaseMagnetLine>)GetTopLine(zoomIndex, pixelsPerUnit, ref calcCoordinatesPoint, magnetisePixel, mgPosition)).ConvertAll(ConvertFromBaseMagnetLine);
		}
		public ICollection<MarginLine> GetBottomLines(decimal zoomIndex, decimal pixelsPerUnit, ref decimal calcCoordinatesPoint, decimal magnetisePixel, decimal calcCoordinateSize, decimal mgPosition)
		{
			return ((List<BaseMagnetLine>)GetBottomLine(zoomIndex, pixelsPerUnit, ref calcCoordinatesPoint, magnetisePixel, calcCoordinateSize, mgPosition)).ConvertAll(ConvertFromBaseMagnetLine);
		}
		public ICollection<MarginLine> GetMiddleLines(decimal zoomIndex, decimal pixelsPerUnit, ref decimal calcCoordinatesPoint, decimal magnetisePixel, decimal calcCoordinateSize, decimal mgPosition)
		{
			return ((List<BaseMagnetLine>)GetMiddleLine(zoomIndex, pixelsPerUnit, ref calcCoordinatesPoint, magnetisePixel, calcCoordinateSize, mgPosition)).ConvertAll(ConvertFromBaseMagnetLine);
		}
		private static MarginLine ConvertFromBaseMagnetLine(BaseMagnetLine baseMagnetLine)
		{
			// Used by ConvertAll; it is a plain cast, so a line of another type makes the
			// conversion fail rather than being skipped.
			return (MarginLine)baseMagnetLine;
		}
	}
}
