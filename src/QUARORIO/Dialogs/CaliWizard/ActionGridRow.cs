using System;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Shared.Measurement;

namespace QUARORIO.Dialogs.CaliWizard
{
	/// <summary>
	/// Summary description for ActionGridRow.
	/// </summary>
	public class ActionGridRow : DataGridViewRow
	{
		#region Private members 

        private IMeasureAction _measureAction;
        private bool _calibrationOk; 
        private bool _mouseOver;

        #endregion

        #region Public Methods


        /// <summary>
        /// To check whether cursor exits inside any rows of grid view.
        /// </summary>

        public bool MouseOver
        {
            get { return _mouseOver; }
            set { _mouseOver = value; }
        }

        /// <summary>
        /// To check whether calibration is valid for the row
        /// </summary>
        public bool CalibrationOk
        {
            get { return _calibrationOk; }
            set { _calibrationOk = value; }
        }

        /// <summary>
        /// IMeasureAction instance
        /// </summary>
        [System.CLSCompliant(false)]
        public IMeasureAction MeasureAction
        {
            get { return _measureAction; }
            set { _measureAction = value; }
        }

        #endregion

        #region Constructors


        /// <summary>
        /// Constructor of ActionGridRow
        /// </summary>
        public ActionGridRow()
        { 
            // A row counts as calibrated until told otherwise, and its text stays black whether or
            // not the row is selected.
            _calibrationOk = true;
            DefaultCellStyle.SelectionForeColor = Color.Black;
            DefaultCellStyle.ForeColor = Color.Black;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Method to paint cells
        /// </summary>
        /// <param name="graphics">graphics object</param>
        /// <param name="clipBounds">clip Bounds</param>
        /// <param name="rowBounds">rowBounds</param>
        /// <param name="rowIndex">rowIndex</param>
        /// <param name="rowState">rowState</param>
        /// <param name="isFirstDisplayedRow">isFirstDisplayedRow</param>
        /// <param name="isLastVisibleRow">isLastVisibleRow</param>
        public void PaintRow(
            Graphics graphics,
            Rectangle clipBounds,
            Rectangle rowBounds,
            int rowIndex,
            DataGridViewElementStates rowState,
            bool isFirstDisplayedRow,
            bool isLastVisibleRow)
        {
            if (graphics != null)
            {
                float iconOffset;

                // Row is not selected   
                if (rowState != (DataGridViewElementStates.Displayed | DataGridViewElementStates.Selected | DataGridViewElementStates.Visible))
                {
                    // Hover shading is suppressed while the grid reports its scroll bar as
                    // selected, so dragging the scroll bar does not light up the row under the
                    // cursor.
                    if (!(((ActionGridView)DataGridView).ScrollBarSelected) && _mouseOver)
                    {
                        //Row is not selected But the cursor is hovering through the particular row

                        Brush mouseOverColor = new SolidBrush(QuarorioCaliWizardConstants.ActionGridViewRowMouseOverColor);
                        Brush mouseOverColorBorder = new SolidBrush(QuarorioCaliWizardConstants.ActionGridViewRowMouseOverBorderColor);

                        // Fills use the grid's full Width rather than rowBounds.Width, so the
                        // shading runs under any area to the right of the row.
                        graphics.FillRectangle(mouseOverColor, rowBounds.X, rowBounds.Y, DataGridView.Width, rowBounds.Height);
                        graphics.FillRectangle(mouseOverColorBorder, rowBounds.X, rowBounds.Y, 2, rowBounds.Height);
                        graphics.FillRectangle(mouseOverColorBorder, rowBounds.X, rowBounds.Bottom - 2, DataGridView.Width, 2);
                        graphics.FillRectangle(mouseOverColorBorder, rowBounds.X, rowBounds.Top, DataGridView.Width, 2);

                        // When the grid hosts more than two child controls, the right border is
                        // drawn 20 pixels in from the row end instead of 2, so it sits left of the
                        // controls there.
                        if (((ActionGridView)DataGridView).Controls.Count > 2)
                        {
                            graphics.FillRectangle(mouseOverColorBorder, rowBounds.Width - 20,
                                                           rowBounds.Top, 2, rowBounds.Height);
                        }
                        else
                        {
                            graphics.FillRectangle(mouseOverColorBorder, rowBounds.Width - 2, rowBounds.Top, 2, rowBounds.Height);
                        }

                        //change the font of the cell which contains the action name 
                        Cells[0].Style.Font = QuarorioCaliWizardConstants.ActionGridViewValueRowFont;

                        //Release the resources used to draw the rows           
                        mouseOverColor.Dispose();
                        mouseOverColorBorder.Dispose();
                    }
                    else
                    {
                        //Row is not selected and Cursor is not hovering through the particular row
                        Brush headerRowColor = new SolidBrush(QuarorioCaliWizardConstants.ActionGridViewHeaderRowColor);

                        //draw the rows alternately - even rows with one color and odd rows with another color 
                        Brush rowColor;

                        // Rows alternate by rowIndex, so 0, 2, 4 get the even colour and 1, 3, 5
                        // the odd colour, and the bands move when rows are inserted or removed.
                        if (rowIndex % 2 == 0)
                        {
                            //Even rows color 
                            rowColor = new SolidBrush(QuarorioCaliWizardConstants.ActionGridViewEvenRowsColor);
                        }
                        else
                        {
                            //Odd rows color
                            rowColor = new SolidBrush(QuarorioCaliWizardConstants.ActionGridViewOddRowsColor);
                        }

                        //Draw the Rows
                        graphics.FillRectangle(rowColor, rowBounds.X, rowBounds.Y, DataGridView.Width, rowBounds.Height);

                        //change the font of the cell which contains the action name 
                        Cells[0].Style.Font = QuarorioCaliWizardConstants.ActionGridViewValueRowFont;

                        //Release the resources used to draw the rows                    
                        rowColor.Dispose();
                        // headerRowColor is created and disposed here but never used for drawing.
                        headerRowColor.Dispose();
                    }
                }
                else
                {
                    //Row is selected

                    Brush selectedColor = new SolidBrush(QuarorioCaliWizardConstants.ActionGridViewSelectedRowColor);
                    Brush selectedColorBorder = new SolidBrush(QuarorioCaliWizardConstants.ActionGridViewSelectedRowBorder);

                    graphics.FillRectangle(selectedColor, rowBounds.X, rowBounds.Y, DataGridView.Width, rowBounds.Height);
                    graphics.FillRectangle(selectedColorBorder, rowBounds.X, rowBounds.Y, 2, rowBounds.Height);
                    graphics.FillRectangle(selectedColorBorder, rowBounds.X, rowBounds.Bottom - 2, DataGridView.Width, 2);
                    graphics.FillRectangle(selectedColorBorder, rowBounds.X, rowBounds.Top, DataGridView.Width, 2);

                    if (((ActionGridView)DataGridView).Controls.Count > 2)
                    {
                        graphics.FillRectangle(selectedColorBorder, rowBounds.Width - 20,
                                               rowBounds.Top, 2, rowBounds.Height);
                    }
                    else
                    {
                        graphics.FillRectangle(selectedColorBorder, rowBounds.Width - 2, rowBounds.Top, 2, rowBounds.Height);
                    }

                    //change the font of the cell which contains the action name 
                    Cells[0].Style.Font = QuarorioCaliWizardConstants.ActionGridViewValueRowBoldFont;

                    //Release the resources used to draw the rows                    
                    selectedColor.Dispose();
                    selectedColorBorder.Dispose();

                }

                // Draw the Signal Light icon to show the action is calibrated or not                
                iconOffset = Cells[this.Cells.Count - 1].Size.Width / 2f + QuarorioCaliWizardResources.Green_Enabled.Width / 2;

                // A new row starts with CalibrationOk set to true, so it shows green until the
                // flag is cleared.
                if (_calibrationOk)
                {
                    graphics.DrawImage(QuarorioCaliWizardResources.Green_Enabled, rowBounds.Right - iconOffset,
                                    rowBounds.Y + rowBounds.Height / 2 - QuarorioCaliWizardResources.Green_Enabled.Height / 2);
                }
                else
                {
                    graphics.DrawImage(QuarorioCaliWizardResources.Red_Enabled, rowBounds.Right - iconOffset,
                                        rowBounds.Y + rowBounds.Height / 2 - QuarorioCaliWizardResources.Red_Enabled.Height / 2);
                }

                //Paint rows and the content in grid
                base.Paint(graphics, clipBounds, rowBounds, rowIndex, rowState, isFirstDisplayedRow, isLastVisibleRow);

            }//if (graphics != null)		
        }//public void PaintRow

        /// <summary>
        /// Overrided the method to enable the Show through option for the grid
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="clipBounds"></param>
        /// <param name="rowBounds"></param>
        /// <param name="rowIndex"></param>
        /// <param name="rowState"></param>
        /// <param name="isFirstDisplayedRow"></param>
        /// <param name="isLastVisibleRow"></param>
        /// <param name="paintParts"></param>
        protected override void PaintCells(
           Graphics graphics,
           Rectangle clipBounds,
           Rectangle rowBounds,
           int rowIndex,
           DataGridViewElementStates rowState,
           bool isFirstDisplayedRow,
           bool isLastVisibleRow,
           DataGridViewPaintParts paintParts)
        {
            // Whatever parts the caller asks for, only the cell content foreground is painted.
            // This stops cell backgrounds, borders and selection fills from covering the custom
            // row shading.
            paintParts = DataGridViewPaintParts.ContentForeground;
            base.PaintCells(graphics, clipBounds, rowBounds, rowIndex, rowState,
                               isFirstDisplayedRow, isLastVisibleRow, paintParts);
        }//protected override void PaintCells

        #endregion 
    }
}
