/*
 * Draws a chart's patches as a grid of squares, with a row number beside each row and a vertical
 * scroll bar when the rows do not fit. Assigning Chart2Display and each resize run RecalcLayout,
 * which sizes the squares from the control width and sets up the scroll bar. The scroll bar's
 * value becomes firstRow, and OnPaint draws rows from there. SetCurRow and MarkPatch scroll a row
 * toward the middle, and MarkPatch also makes OnPaint overlay a marker on one patch.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MeasureBase
{
	[ToolboxItem(true)]
	public class ChartControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components;
		private const int marginLeft=25;
		private const int marginRight=20;
		private const int marginTop=20;
		private const int marginBottom=10;
		private int patchSize;
		private int visibleRows;
		private int firstRow;
		private int currentRow = -1;
		private Chart chart;
        private VScrollBar vScrollBar;
		protected bool markPatch = false;
		protected int markRow;
		protected int markCol;

		public ChartControl()
		{
			InitializeComponent();
			SetStyle(ControlStyles.UserPaint|ControlStyles.AllPaintingInWmPaint|ControlStyles.DoubleBuffer, true);
		}
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		public Chart Chart2Display
		{
			get
			{
				return chart;
			}
			set
			{
				chart = value;
				RecalcLayout();
			}
		}
		public void NextRow()
		{
			// currentRow may reach NoOfRows, one past the last row index, because SetCurRow
			// accepts values up to NoOfRows.
			if( currentRow < chart.NoOfRows)
			{
				SetCurRow(currentRow+1);
			}
		}
		public void SetCurRow(int nRow)
		{
			if(nRow < 0)
			{
				return;
			}
			if(nRow > chart.NoOfRows)
			{
				return;
			}
			if(currentRow != nRow)
			{
				Invalidate();
			}
			currentRow = nRow;
			if(vScrollBar.Visible)
			{
				// Puts the row in the middle: with 5 visible rows and row 12, the first shown row
				// becomes 10. It is then clamped to the scroll bar's range.
				int newFirstRow = currentRow -  visibleRows /2;
				if( newFirstRow > vScrollBar.Maximum - visibleRows)
				{
					newFirstRow = vScrollBar.Maximum - visibleRows;
				}
				if( newFirstRow < vScrollBar.Minimum)
				{
					newFirstRow = vScrollBar.Minimum;
				}
				vScrollBar.Value = newFirstRow;
			}
		}
		public void Reset()
		{
			currentRow = -1;
			Invalidate();
		}
		public void MarkPatch(int row, int col)
		{
			if(row<0)
			{
				row = 0;
			}
			if(col<0)
			{
				col = 0;
			}
			if(row>chart.NoOfRows-1)
			{
				row = chart.NoOfRows-1;
			}
			if(col>chart.NoOfColumns-1)
			{
				col = chart.NoOfColumns-1;
			}
			markPatch = true;
			markRow = row;
			markCol = col;
			SetCurRow(row);
			Invalidate();
		}
		public void DisablePatchMark()
		{
			markPatch = false;
			markRow=0;
			markCol=0;
			Invalidate();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.SuspendLayout();
            // 
            // vScrollBar
            // 
            this.vScrollBar.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Right)));
            this.vScrollBar.Location = new System.Drawing.Point(132, 1);
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.Size = new System.Drawing.Size(17, 148);
            this.vScrollBar.TabIndex = 1;
            this.vScrollBar.TabStop = true;
            this.vScrollBar.ValueChanged += new System.EventHandler(this.vScrollBar_ValueChanged);
            // 
            // ChartControl
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.vScrollBar);
            this.ForeColor = System.Drawing.SystemColors.Highlight;
            this.Name = "ChartControl";
            this.Resize += new System.EventHandler(this.OnResize);
            this.ResumeLayout(false);

		}
		#endregion
		protected void RecalcLayout()
		{
			if(chart == null)
			{
				return;
			}
			if(chart.NoOfColumns == 0)
			{
				return;
			}
			if(Size.Width == 0)
			{
				return;
			}
			// Each cell is patchSize plus 2 pixels of spacing. A width of 245 with 10 columns
			// gives (245-25-20)/10-2 = 18, and a height of 230 then shows (230-20-10)/20 = 10
			// rows. The early returns keep the previous layout.
			patchSize = (Size.Width-marginLeft-marginRight)/chart.NoOfColumns-2;

			if(patchSize<0)
			{
				return;
			}

			visibleRows = (Size.Height-marginTop-marginBottom)/(patchSize+2);
			if( visibleRows <=1 )
			{
				visibleRows = 1;
			}

			vScrollBar.Minimum = 0;
			// Maximum is the row count and LargeChange the number of visible rows. When all rows
			// fit, the bar is hidden and reset to the top.
			vScrollBar.Maximum = chart.NoOfRows;
			vScrollBar.SmallChange = 1;
			vScrollBar.LargeChange = visibleRows;
			if(chart.NoOfRows > visibleRows)
			{
				vScrollBar.Visible = true;
			}
			else
			{
				vScrollBar.Visible = false;
				vScrollBar.Value = 0;
			}
		}
		protected void DrawPatch(Graphics myGraphics, int row, int col)
		{
			if (chart[row,col]==null)
			{
				return;
			}
			bool bMeasured = ((chart[row,col]).IsMeasured);
			bool bToMeasure = ((chart[row,col]).ToMeasure);
			Color PatchColor = (chart[row,col]).ColorOnMonitor;
			int x = marginLeft + col*(patchSize+2);
			int y = marginTop + (row - firstRow)*(patchSize+2);
			myGraphics.DrawRectangle(SystemPens.ControlLight,x,y,patchSize,patchSize);
			// The brush is disposed after whichever fill runs. Measured patches cover the outline;
			// unmeasured ones are filled inside it, so the light frame stays visible.
			using(SolidBrush patchBrush = new SolidBrush(PatchColor))
			if(bMeasured)
			{
				myGraphics.FillRectangle(patchBrush,x,y,patchSize+1,patchSize+1);
			}
			else
			{
				myGraphics.FillRectangle(patchBrush,x+1,y+1,patchSize-1,patchSize-1);
			}			
		}
		protected void DrawMarker(Graphics myGraphics,int row,int col)
		{
			int x = marginLeft + col*(patchSize+2);
			int y = marginTop + (row - firstRow)*(patchSize+2);
			int centerX = patchSize/2;
			int centerY = patchSize/2;
			int x0 = x+centerX;
			int y0 = y+centerY;

			// Pen widths scale with the patch but never drop below one pixel. The cross lines
			// reach past the patch, and the circle has a radius of (patchSize-9)/2.
			int penSize1 = patchSize/12;
			if(penSize1 <=0)
			{
				penSize1 = 1;
			}
			int penSize2 = patchSize/6;
			if(penSize2 <=0)
			{
				penSize2 = 1;
			}
			int ellipseSize2=(patchSize-9)/2;
			using(Pen penMarker1 = new Pen(Color.LightSalmon,penSize1))
			using(Pen penMarker2 = new Pen(Color.OrangeRed,penSize2))
			{
				myGraphics.DrawLine(penMarker1,new Point(x0,y-2),new Point(x0,y+patchSize+4));
				myGraphics.DrawLine(penMarker1,new Point(x-2,y0),new Point(x+patchSize+4,y0));

				myGraphics.DrawEllipse(penMarker2,x0-ellipseSize2,y0-ellipseSize2,2*ellipseSize2,2*ellipseSize2);
			}
		}
		protected override void OnPaint(PaintEventArgs pe)
		{
			Rectangle Rect = ClientRectangle;
			// Shrinking by one pixel keeps the frame's right and bottom edges inside the client
			// area.
			Rect.Width -=1;
			Rect.Height -=1;			
			pe.Graphics.FillRectangle(SystemBrushes.Window, Rect);
			if(chart != null)
			using(Font font = new Font(System.Drawing.FontFamily.GenericSansSerif,8))
			using(Brush RowBrush = new SolidBrush(ForeColor))
			{
				StringFormat Format = StringFormat.GenericDefault;
				Format.Alignment = StringAlignment.Far;
				Size rowSize= new Size((int)(font.Size*2),(int)(font.GetHeight(pe.Graphics)));
				int offset = (patchSize+2-(int)font.GetHeight(pe.Graphics))/2;
				// Draws one row beyond the visible count so that a partly visible last row is
				// shown, stopping at the chart's last row.
				for(int i=firstRow, lastRow=firstRow+visibleRows;  i<chart.NoOfRows && i<=lastRow;i++ )
				{
					pe.Graphics.DrawString( Convert.ToString(i+1),font, RowBrush, new Rectangle(new Point(marginLeft-22,marginTop+offset+(i-firstRow)*(patchSize+2)),rowSize));
					for(int j=0;j<chart.NoOfColumns;j++)
					{
						DrawPatch(pe.Graphics, i, j);
					}
				}
				if(markPatch)
				{
					DrawMarker(pe.Graphics,markRow,markCol);
				}
			}
			// Repaints the bottom margin with the window color to hide what the extra row drew
			// there, before the frame is drawn.
			Rectangle bottom = new Rectangle(1,Rect.Height-marginBottom,Rect.Width-2, Rect.Height-2);
			pe.Graphics.FillRectangle( SystemBrushes.Window, bottom);
			using(Pen framePen = new Pen(ForeColor))
			pe.Graphics.DrawRectangle(framePen,Rect);
		}
		private void OnResize(object sender, System.EventArgs e)
		{
			RecalcLayout();
		}
		private void vScrollBar_ValueChanged(object sender, System.EventArgs e)
		{
			
			// firstRow sets the vertical offset in DrawPatch and DrawMarker, so changing it and
			// repainting scrolls the grid.
			firstRow = ((VScrollBar)sender).Value;
			Invalidate();
		}
	}
}
