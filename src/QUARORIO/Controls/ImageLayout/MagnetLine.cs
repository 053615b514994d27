/*
 * Draws and hit-tests a magnet line whose Position is scaled by zoom alone, with no pixelPerUnit
 * factor, and re-types the line lists built by base class helpers. Draw and IsMyPoint share one
 * mapping, Position times zoom minus the scroll step plus the paper offset, so the drawn line and
 * its clickable band stay aligned. Each list method forwards its arguments, including the ref
 * coordinate, to a base method and casts every element to MagnetLine.
 */
using System.Collections.Generic;
using System.Drawing;
namespace QUARORIO.Controls.ImageLayout
{
	public class MagnetLine : BaseMagnetLine
	{
		/// <summary>
		/// Declared with new, so this hides the base Draw, and a call through a BaseMagnetLine
		/// reference runs the base version instead. A vertical line runs at the mapped X from 25 to
		/// length, and a horizontal one runs at the mapped Y from 25 to length.
		/// </summary>
		public new void Draw(Graphics g, float zoomIndex, float scrollStepX, float scrollStepY, float length, bool hover, float paperOffset)
		{
			float currentPixelXPosition;
			float epsilon;
			if ((this.Orientation == ImageLayoutConstants.Orientation.Vertical))
			{
				currentPixelXPosition = ((this.Position * zoomIndex) - scrollStepX + paperOffset);
				DrawLine(g, currentPixelXPosition, ((float)(25f)), currentPixelXPosition, length, hover);
			}
			else
			{
				epsilon = ((this.Position * zoomIndex) - scrollStepY + paperOffset);
				DrawLine(g, ((float)(25f)), epsilon, length, epsilon, hover);
			}
		}
		/// <summary>
		/// pixelPerUnit is unused here, unlike in MarginLine. The hit band is 5 pixels either side
		/// and exclusive: Position 100, zoom 1.5, scrollStepX 20 and paperOffset 10 give X 140, so
		/// X 136 hits and X 145 misses.
		/// </summary>
		public override bool IsMyPoint(float zoomIndex, float scrollStepX, float scrollStepY, Point point, float paperOffset, float pixelPerUnit)
		{
			bool isMyPoint = false;
			float epsilon = ((float)(0f));
			float currentPixelXPosition = ((float)(0f));
			if ((this.Orientation == ImageLayoutConstants.Orientation.Horizontal))
			{
				epsilon = ((this.Position * zoomIndex) - scrollStepY + paperOffset);
				currentPixelXPosition = ((float)(point.Y));
			}
			else
			{
				epsilon = ((this.Position * zoomIndex) - scrollStepX + paperOffset);
				currentPixelXPosition = ((float)(point.X));
			}
			if ((currentPixelXPosition > (epsilon - 5f) && currentPixelXPosition < (epsilon + 5f)))
			{
				isMyPoint = true;
			}
			return isMyPoint;
		}
		public ICollection<MagnetLine> AddVerticalLines(decimal zoomIndex, decimal pixelsPerUnit, ref decimal calcCoordinatesX, decimal magnetisePixel, decimal calcCoordinatesWidth, decimal mgPosition, bool useMagnetOnRight, bool useMagnetOnLeft, bool useMagnetOnMiddleCenter)
		{
			// The cast throws InvalidCastException unless the base returns a List at runtime, and
			// ConvertAll throws if any element is not a MagnetLine.
			return ((List<BaseMagnetLine>)GetLines(zoomIndex, pixelsPerUnit, ref calcCoordinatesX, magnetisePixel, calcCoordinatesWidth, mgPosition, useMagnetOnRight, useMagnetOnLeft, useMagnetOnMiddleCenter)).ConvertAll(ConvertFromBaseMagnetLine);
		}
		public ICollection<MagnetLine> AddHorizontalLines(decimal zoomIndex, decimal pixelsPerUnit, ref decimal calcCoordinatesY, decimal magnetisePixel, decimal calcCoordinatesHeight, decimal mgPosition, bool useMagnetOnBottom, bool useMagnetOnTop, bool useMagnetOnMiddleCenter)
		{
			return ((List<BaseMagnetLine>)GetLines(zoomIndex, pixelsPerUnit, ref calcCoordinatesY, magnetisePixel, calcCoordinatesHeight, mgPosition, useMagnetOnBottom, useMagnetOnTop, useMagnetOnMiddleCenter)).ConvertAll(ConvertFromBaseMagnetLine);
		}
		public ICollection<MagnetLine> GetTopLines(decimal zoomIndex, decimal pixelsPerUnit, ref decimal calcCoordinatesPoint, decimal magnetisePixel, decimal mgPosition)
		{
			return ((List<BaseMagnetLine>)GetTopLine(zoomIndex, pixelsPerUnit, ref calcCoordinatesPoint, magnetisePixel, mgPosition)).ConvertAll(ConvertFromBaseMagnetLine);
		}
		public ICollection<MagnetLine> GetBottomLines(decimal zoomIndex, decimal pixelsPerUnit, ref decimal calcCoordinatesPoint, decimal magnetisePixel, decimal calcCoordinateSize, decimal mgPosition)
		{
			return ((List<BaseMagnetLine>)GetBottomLine(zoomIndex, pixelsPerUnit, ref calcCoordinatesPoint, magnetisePixel, calcCoordinateSize, mgPosition)).ConvertAll(ConvertFromBaseMagnetLine);
		}
		public ICollection<MagnetLine> GetMiddleLines(decimal zoomIndex, decimal pixelsPerUnit, ref decimal calcCoordinatesPoint, decimal magnetisePixel, decimal calcCoordinateSize, decimal mgPosition)
		{
			return ((List<BaseMagnetLine>)GetMiddleLine(zoomIndex, pixelsPerUnit, ref calcCoordinatesPoint, magnetisePixel, calcCoordinateSize, mgPosition)).ConvertAll(ConvertFromBaseMagnetLine);
		}
		private static MagnetLine ConvertFromBaseMagnetLine(BaseMagnetLine baseMagnetLine)
		{
			return (MagnetLine)baseMagnetLine;
		}
	}
}
