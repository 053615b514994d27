/*
 * Paints each grid row according to the job item it stands for: a job header row, a user-message
 * row or a sub-item row. Paint looks up the owning JobGridView and the item for the row index,
 * fills the row background, then hands off by item type. Header and sub-item rows finish with the
 * base row paint for their cells, while message rows draw their own text. Colors, icons and status
 * images all come from the owning grid. Most shapes are placed in a rectangle that spans every
 * visible column and is shifted by the horizontal scroll offset, so hover and selection borders
 * join up across the rows of one job.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.ColorProof.JobGridView
{
    public class JobGridViewTemplateRow : DataGridViewRow
    {
        /// <summary>
        /// One progress bar per row instance, reused on every header paint; each call sets its
        /// colors, size, bounds and value again before drawing it into the row's Graphics.
        /// </summary>
        private readonly CP.JobGridView.JobGridViewProgressBar _progressBar = new CP.JobGridView.JobGridViewProgressBar();
        public JobGridViewTemplateRow()
        {            
            // Fixed row height; the fixed offsets used below (the 12-pixel bar at y+4, the message
            // text at Height / 4) are laid out for this height.
            Height = 20;            
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Any exception raised while painting is caught and traced, so a bad item or image makes
        /// only this row fail to draw rather than breaking the grid's paint.
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle rowBounds, int rowIndex,
            DataGridViewElementStates rowState, bool isFirstDisplayedRow,
            bool isLastVisibleRow)
        {
            try
            {
                // A row hosted in any other grid type paints nothing at all, not even its base
                // cells.
                JobGridView jobGridView = DataGridView as JobGridView;
                if (jobGridView == null)
                {
                    return;
                }

                // While the grid reports SuspendLayout, the row is only blanked in white and no
                // item lookup is made.
                if (jobGridView.SuspendLayout)
                {
                    PaintEmptyRow(graphics, rowBounds);
                    return;
                }

                // Maps the row index to its job item; with no item the row is left unpainted.
                IJobItem currentItem = jobGridView.GetJobByIndex(rowIndex);

                if (currentItem == null)
                {
                    return;
                }

                // The background goes first so that borders, icons, text and the base cells land
                // on top of it.
                PaintRowBackground(graphics, rowBounds, currentItem, jobGridView);

                // An item type not listed here gets only the background.
                switch (currentItem.ItemType)
                {
                    case JobItemType.Header:

                        PaintHeaderRow(graphics, clipBounds, rowBounds, rowIndex, currentItem, rowState,
                            isFirstDisplayedRow,
                            isLastVisibleRow, jobGridView);
                        break;
                    case JobItemType.UserMessage:

                        PaintUserMessageRow(graphics, rowBounds, currentItem, jobGridView);
                        break;
                    case JobItemType.SubItem:

                        PaintSubItemRow(graphics, clipBounds, rowBounds, rowIndex, currentItem, rowState,
                            isFirstDisplayedRow,
                            isLastVisibleRow, jobGridView);
                        break;
                }
            }
            catch(Exception exc)
            {
                Trace.TraceError("{0}", exc.ToString());
            }
        }

        private void PaintEmptyRow(Graphics graphics, Rectangle rowBounds)
        {
            graphics.FillRectangle(Brushes.White, rowBounds);
        }

        private void PaintUserMessageRow(Graphics graphics, Rectangle rowBounds, IJobItem item, JobGridView jobGridView)
        {
            // Hover and selection borders are drawn only for an expanded job. When the job is
            // selected, the hover border is skipped, so the selection border wins.
            if (!item.ParentJob.Collapsed)
            {
                if (item.ParentJob.IsHovered && !item.ParentJob.Selected)
                {
                    PaintUserMessageRowHoverRectangle(graphics, GetRowPaintRectangle(rowBounds), item, jobGridView);
                }

                if (item.ParentJob.Selected)
                {
                    PaintUserMessageRowSelectionRectangle(graphics, GetRowPaintRectangle(rowBounds), item, jobGridView);
                }
            }
            PaintUserMessageString(graphics, rowBounds, item);

            // A state of -1 means no proof-control evaluation. A collapsed job shows this icon on
            // its header row instead (see PaintStatusIcons).
            if (item.ParentJob.ProofControlledJobEvaluationState != -1 && !item.ParentJob.Collapsed)
            {
                PaintProofControlAddOnStatusIcon(graphics, GetRowPaintRectangle(rowBounds), item, jobGridView);
            } 
        }

        /// <summary>
        /// Draws the first line of the job's header message in bold. The text spans every column
        /// except column 0 and starts just right of that column.
        /// </summary>
        private void PaintUserMessageString(Graphics graphics, Rectangle rowBounds, IJobItem item)
        {
            using (Font stringFont = new Font(DataGridView.DefaultCellStyle.Font, FontStyle.Bold))
            {
                RectangleF stringRectangle = new RectangleF();

                int rowWidth = 0;
                // Starts at index 1, so column 0's width is left out. It is the same width by
                // which the text's X is moved right below.
                for (int i = 1; i < DataGridView.Columns.Count; i++)
                {
                    rowWidth += DataGridView.Columns[i].Width;
                }

                Rectangle paintRowBounds = GetRowPaintRectangle(rowBounds);
                stringRectangle.Width = rowWidth;
                stringRectangle.Height = Height;
                // With a 20-pixel row this puts the text 5 pixels below the row top.
                stringRectangle.Y = paintRowBounds.Y + Height / 4;
                stringRectangle.X = paintRowBounds.X + DataGridView.Columns[0].Width;

                string drawingString = string.Empty;

                if (!string.IsNullOrEmpty(item.ParentJob.HeaderMessage))
                {
                    // Only the text before the first newline is shown. Because empty entries are
                    // removed, leading newlines are skipped: "\nFailed\nPage 3" shows "Failed".
                    drawingString = item.ParentJob.HeaderMessage.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries)[0];
                }
                
                // Long messages are cut back by whole words to fit rowWidth and marked with a
                // trailing " ...".
                drawingString = HarmonizeStringWidthWithRowWidth(graphics, drawingString, rowWidth, stringFont);
                
                graphics.DrawString(drawingString, stringFont, Brushes.Black, stringRectangle);
            }
        }

        /// <summary>
        /// Shortens text word by word until it fits rowWidth. It drops everything from the last
        /// space onward, measures again and recurses while the text is still too wide. Example: if
        /// "Proof failed on page 3" is too wide but "Proof failed on page" fits, the result is
        /// "Proof failed on page ...". The measurement does not include the appended " ...".
        /// </summary>
        private string HarmonizeStringWidthWithRowWidth(Graphics graphics, string text, int rowWidth, Font fnt)
        {
            string drawingString = text;

            if (graphics.MeasureString(drawingString, fnt).Width > rowWidth)
            {
                // Text with no space left cannot be shortened by words; it is returned as is and
                // the drawing rectangle clips it.
                int lastSpace = drawingString.LastIndexOf(" ");
                if (lastSpace < 0)
                {
                    return drawingString;
                }
                drawingString = drawingString.Remove(lastSpace);

                if (graphics.MeasureString(drawingString, fnt).Width > rowWidth)
                {
                    drawingString = HarmonizeStringWidthWithRowWidth(graphics, drawingString, rowWidth, fnt);
                }
            }
            // The EndsWith check stops a second ellipsis. An inner recursive call has already
            // appended " ..." by the time its result comes back here.
            if (!string.Equals(drawingString, text) && !drawingString.EndsWith("..."))
            {
                drawingString = string.Format("{0} ...", drawingString);
            }
            return drawingString;
        }

        /// <summary>
        /// Hover border for a message row. It draws only the left and right edges, because the
        /// header row above draws the top. A bottom edge is added only when the job has no
        /// sub-items, since the message row is then the last row of the job's group.
        /// </summary>
        private void PaintUserMessageRowHoverRectangle(Graphics graphics, Rectangle rowBounds, IJobItem item, JobGridView jobGridView)
        {
            Point leftBottom = new Point(rowBounds.X + 1, rowBounds.Y + rowBounds.Height);
            Point leftTop = new Point(rowBounds.X + 1, rowBounds.Y);
            Point rightTop = new Point(rowBounds.X + rowBounds.Width - 1, rowBounds.Y);
            Point rightBottom = new Point(rowBounds.X + rowBounds.Width - 1, rowBounds.Y + rowBounds.Height);

            using (SolidBrush rectBrush = new SolidBrush(jobGridView.JobHoverBorderColor))
            {
                using (Pen rectPen = new Pen(rectBrush, 2))
                {
                    graphics.DrawLine(rectPen, leftBottom, leftTop);
                    graphics.DrawLine(rectPen, rightBottom, rightTop);
                    
                    if (GetJobSubItemsCount(item) == 0)
                    {
                        // The bottom edge is set one pixel above the row's bottom boundary, so it
                        // is drawn in this row rather than on the boundary with the next row.
                        graphics.DrawLine(rectPen, new PointF(leftBottom.X, leftBottom.Y - 1), new PointF(rightBottom.X, rightBottom.Y - 1));
                    }
                }
            }
        }

        /// <summary>
        /// Same shape as the hover border, in the selection color. The caller draws this one only
        /// when the job is selected.
        /// </summary>
        private void PaintUserMessageRowSelectionRectangle(Graphics graphics, Rectangle rowBounds, IJobItem item, JobGridView jobGridView)
        {
            Point leftBottom = new Point(rowBounds.X + 1, rowBounds.Y + rowBounds.Height);
            Point leftTop = new Point(rowBounds.X + 1, rowBounds.Y);
            Point rightTop = new Point(rowBounds.X + rowBounds.Width - 1, rowBounds.Y);
            Point rightBottom = new Point(rowBounds.X + rowBounds.Width - 1, rowBounds.Y + rowBounds.Height);
            // Zero sub-items means this message row closes the job's group, so it also gets the
            // bottom edge.
            int numberOfSubItems = GetJobSubItemsCount(item);
            using (Pen rectPen = new Pen(jobGridView.JobSelectionBorderColor, 2F))
            {
                graphics.DrawLine(rectPen, leftBottom, leftTop);
                graphics.DrawLine(rectPen, rightBottom, rightTop);

                if (numberOfSubItems == 0)
                {
                    graphics.DrawLine(rectPen, new PointF(leftBottom.X, leftBottom.Y - 1), new PointF(rightBottom.X, rightBottom.Y - 1));
                }
            }
        }

        /// <summary>
        /// Header row drawing order: item selection fill, then the job border, expand/collapse
        /// button, progress bar, status icons and job type icon, then the base row paint for the
        /// cells. Item.Selected (the header item itself) controls the fill, and ParentJob.Selected
        /// (the whole job) controls the border.
        /// </summary>
        private void PaintHeaderRow(Graphics graphics, Rectangle clipBounds, Rectangle rowBounds, int rowIndex, IJobItem item, DataGridViewElementStates rowState,
                    bool isFirstDisplayedRow,
                    bool isLastVisibleRow, JobGridView jobGridView)
        {
            // Returns early when the row index is past the grid's row count.
            if (DataGridView.Rows.Count < rowIndex)
            {
                return;
            }

            if (item.Selected)
            {
                PaintHeaderRowSelectionBackground(graphics, rowBounds, jobGridView);
            }

            if (item.ParentJob.Selected)
            {
                PaintHeaderRowSelectionRectangle(graphics, GetRowPaintRectangle(rowBounds), item, jobGridView);
            }

            if (item.ParentJob.IsHovered && !item.ParentJob.Selected)
            {
                PaintHeaderRowHoverRectangle(graphics, GetRowPaintRectangle(rowBounds), item, jobGridView);
            }

            PaintCollapseExpandButton(graphics, jobGridView, rowBounds, item.ParentJob.Collapsed);
            
            PaintProgressBar(graphics, rowBounds, item);

            PaintStatusIcons(graphics, rowBounds, item, jobGridView);

            PaintJobTypeIcon(graphics, jobGridView, rowIndex, item);
            base.Paint(graphics, clipBounds, rowBounds, rowIndex, rowState, isFirstDisplayedRow, isLastVisibleRow);
        }

        /// <summary>
        /// When a job is both imported and exported, the import icon is shown.
        /// </summary>
        private void PaintJobTypeIcon(Graphics graphics, JobGridView jobGridView, int rowIndex, IJobItem item)
        {
            if (item.ParentJob.IsExported || item.ParentJob.IsImported)
            {
                Bitmap jobTypeIcon = null;
                if (item.ParentJob.IsImported)
                {
                    jobTypeIcon = jobGridView.ImportJobTypeIcon;
                }
                else if (item.ParentJob.IsExported)
                {
                    jobTypeIcon = jobGridView.ExportJobTypeIcon;
                }

                if (jobTypeIcon != null)
                {
                    // The icon is right-aligned in the column-3 cell, 2 pixels in from its right
                    // edge and 2 pixels below its top padding. Passing false for cutOverflow
                    // returns the whole cell rectangle, even when part of the cell is scrolled out
                    // of view.
                    Rectangle nameCellRect = jobGridView.GetCellDisplayRectangle(3, rowIndex, false);
                    DataGridViewCellStyle nameCellStyle = jobGridView.Columns[3].DefaultCellStyle;
                    Point iconLocation = new Point(nameCellRect.Right - jobTypeIcon.Width - 2, nameCellRect.Top + nameCellStyle.Padding.Top + 2);
                    graphics.DrawImage(jobTypeIcon, iconLocation);
                }
            }
        }

        /// <summary>
        /// A collapsed job is a single row, so it gets a closed rectangle. An expanded job gets an
        /// open-bottom outline (left, top, right) that the message and sub-item rows below carry on
        /// down.
        /// </summary>
        private void PaintHeaderRowHoverRectangle(Graphics graphics, Rectangle rowBounds, IJobItem item, JobGridView jobGridView)
        {
            using (SolidBrush rectBrush = new SolidBrush(jobGridView.JobHoverBorderColor))
            {
                using (Pen rectPen = new Pen(rectBrush, 2))
                {
                    if (item.ParentJob.Collapsed)
                    {
                        // Inset by one pixel on each side, so the 2-pixel pen stays inside the
                        // row.
                        Rectangle rect = new Rectangle(rowBounds.X + 1, rowBounds.Y + 1, rowBounds.Width - 2, rowBounds.Height - 2);
                        graphics.DrawRectangle(rectPen, rect);
                    }
                    else
                    {
                        Point leftBottom = new Point(rowBounds.X + 1, rowBounds.Y + rowBounds.Height);
                        Point leftTop = new Point(rowBounds.X + 1, rowBounds.Y + 1);
                        Point rightTop = new Point(rowBounds.X + rowBounds.Width - 1, rowBounds.Y + 1);
                        Point rightBottom = new Point(rowBounds.X + rowBounds.Width - 1, rowBounds.Y + rowBounds.Height);
                        Point[] rectLinesPoints =
                        {
                            leftBottom, leftTop, rightTop, rightBottom
                        };
                        graphics.DrawLines(rectPen, rectLinesPoints);
                    }
                }
            }
        }
        /// <summary>
        /// Same outline logic as the hover border, in the selection color.
        /// </summary>
        private void PaintHeaderRowSelectionRectangle(Graphics graphics, Rectangle rowBounds, IJobItem item, JobGridView jobGridView)
        {
            using (Pen rectPen = new Pen(jobGridView.JobSelectionBorderColor, 2))
            {
                if (item.ParentJob.Collapsed)
                {
                    Rectangle rect = new Rectangle(rowBounds.X + 1, rowBounds.Y + 1, rowBounds.Width - 2, rowBounds.Height - 2); 
                    graphics.DrawRectangle(rectPen, rect);
                }
                else
                {
                    Point leftBottom = new Point(rowBounds.X + 1, rowBounds.Y + rowBounds.Height);
                    Point leftTop = new Point(rowBounds.X + 1, rowBounds.Y + 1);
                    Point rightTop = new Point(rowBounds.X + rowBounds.Width - 1, rowBounds.Y + 1);
                    Point rightBottom = new Point(rowBounds.X + rowBounds.Width - 1, rowBounds.Y + rowBounds.Height);
                    Point[] rectLinesPoints =
                    {
                        leftBottom, leftTop, rightTop, rightBottom
                    };
                    graphics.DrawLines(rectPen, rectLinesPoints);
                }
            }
        }

        /// <summary>
        /// Fills an inset box behind the selected header item. It starts 15 pixels past column 0
        /// and leaves 4 pixels above and below. Because the width is reduced by column 0 plus 19,
        /// it also ends 4 pixels before the right edge. Example: paint width 600 and column 0 width
        /// 40 give X + 55 and width 541.
        /// </summary>
        private void PaintHeaderRowSelectionBackground(Graphics graphics, Rectangle rowBounds, JobGridView jobGridView)
        {
            RectangleF selectionRect = new RectangleF();
            
            Rectangle paintRowBounds = GetRowPaintRectangle(rowBounds);
            selectionRect.X = paintRowBounds.X + DataGridView.Columns[0].Width + 15;
            selectionRect.Y = paintRowBounds.Y + 4;
            selectionRect.Height = paintRowBounds.Height - 8;
            selectionRect.Width = paintRowBounds.Width - DataGridView.Columns[0].Width - 19;

            using (SolidBrush selectedItemBrush = new SolidBrush(jobGridView.SelectedItemBackColor))
            {
                graphics.FillRectangle(selectedItemBrush, selectionRect);
            }
        }

        private void PaintProgressBar(Graphics graphics, Rectangle rowBounds, IJobItem item)
        {
            // No bar for these failure statuses. PaintStatusIcons checks the same three statuses
            // when placing its icon.
            if (item.ParentJob.HeaderStatus == (int)JobStatus.JobPreflight_Failed ||
                item.ParentJob.HeaderStatus == (int)JobStatus.JobPreparation_Failed ||
                item.ParentJob.HeaderStatus == (int)JobStatus.JobPreflight_ProcessingPages_with_errors)
            {
                return;
            }
            
            // With zero progress no bar is drawn, and the status icon moves left into the bar's
            // space.
            if (item.ParentJob.HeaderProgress > 0)
            {
                // The bar is 30×12 pixels at row X + 3 and Y + 4. The scroll offset is subtracted
                // because rowBounds is not scroll-adjusted here.
                Point pgbLocation = new Point(rowBounds.X + 2 - DataGridView.HorizontalScrollingOffset + 1,
                    rowBounds.Y + 4);
                Rectangle pgbRect = new Rectangle(pgbLocation, new Size(30, 12));
                // Self-painting is turned off so the control is only drawn into the Graphics
                // passed in, through ForcePaintProgressBar.
                _progressBar.DisableSelfPaint = true;
                _progressBar.StartColor = Color.FromArgb(0, 211, 40);
                _progressBar.EndColor = Color.Green;
                _progressBar.Width = 30;
                _progressBar.Height = 12;
                _progressBar.ClientRectangle = pgbRect;
                _progressBar.Value = item.ParentJob.HeaderProgress;
                _progressBar.ForcePaintProgressBar(graphics);
            }
        }
        
        /// <summary>
        /// Places the job status icon after the progress bar when a bar was drawn (X + 33, just
        /// past the bar's 3..33 span). Otherwise it goes at X + 19. When a collapsed job has a
        /// proof-control state, the status icon moves 7 pixels left to X + 12, and the
        /// proof-control icon goes at X + 19 + 7 + 3 = X + 29.
        /// </summary>
        private void PaintStatusIcons(Graphics graphics, Rectangle rowBounds, IJobItem item, JobGridView jobGridView)
        {
            Image statusImage = GetJobStatusImage(item.ParentJob.HeaderStatus, jobGridView);
            if (statusImage != null)
            {
                PointF statusImageLocation = new PointF();

                float imageWidth = 0;
                if (item.ParentJob.ProofControlledJobEvaluationState != -1 && item.ParentJob.Collapsed)
                {
                    imageWidth = 7;
                }

                // These conditions match PaintProgressBar's, so the icon follows the bar exactly
                // when the bar is drawn.
                if (item.ParentJob.HeaderProgress > 0 && item.ParentJob.HeaderStatus != (int)JobStatus.JobPreflight_Failed &&
                   item.ParentJob.HeaderStatus != (int)JobStatus.JobPreflight_ProcessingPages_with_errors && item.ParentJob.HeaderStatus != (int)JobStatus.JobPreparation_Failed)
                {
                    statusImageLocation.X = rowBounds.X + 32 - DataGridView.HorizontalScrollingOffset + 1;
                }
                else
                {
                    statusImageLocation.X = rowBounds.X + 18 - DataGridView.HorizontalScrollingOffset + 1 - imageWidth;
                }

                statusImageLocation.Y = rowBounds.Y + 2;
                graphics.DrawImage(statusImage, statusImageLocation);

                if (item.ParentJob.ProofControlledJobEvaluationState != -1 && item.ParentJob.Collapsed)
                {
                    Image proofControlStatusImage = GetProofControlledJobStatusImage(
                        item.ParentJob.ProofControlledJobEvaluationState, jobGridView);
                    if (proofControlStatusImage != null)
                    {
                        float offSet = 3;
                        statusImageLocation.X = rowBounds.X + 18 - DataGridView.HorizontalScrollingOffset + 1 +
                                                imageWidth + offSet;
                        statusImageLocation.Y = rowBounds.Y + 2;
                        graphics.DrawImage(proofControlStatusImage, statusImageLocation);
                    }
                }
            }
        }

        /// <summary>
        /// Used for expanded jobs on the message row. rowBounds here is already the scroll-adjusted
        /// paint rectangle, so no offset is subtracted; the icon sits 20 pixels right and 5 down
        /// from its corner.
        /// </summary>
        private void PaintProofControlAddOnStatusIcon(Graphics graphics, Rectangle rowBounds, IJobItem item, JobGridView jobGridView)
        {
            Image proofControlStatusImage = GetProofControlledJobStatusImage(
                item.ParentJob.ProofControlledJobEvaluationState, jobGridView);
            if (proofControlStatusImage != null)
            {
                PointF statusImageLocation = new PointF();
                statusImageLocation.X = rowBounds.X + 3 + 17;
                statusImageLocation.Y = rowBounds.Y + 5;
                graphics.DrawImage(proofControlStatusImage, statusImageLocation);
            }
        }

        /// <summary>
        /// The icon sits just right of column 0, scroll-adjusted. A collapsed job shows the expand
        /// icon, and an expanded job shows the collapse icon.
        /// </summary>
        private void PaintCollapseExpandButton(Graphics graphics, JobGridView jobGridView, Rectangle rowBounds, bool collapsed)
        {
            PointF imageLocation = new PointF(rowBounds.X + DataGridView.Columns[0].Width - DataGridView.HorizontalScrollingOffset + 1, rowBounds.Y + 4);

            if (collapsed)
            {
                graphics.DrawImage(jobGridView.ExpandIcon, imageLocation);
            }
            else
            {
                graphics.DrawImage(jobGridView.CollapseIcon, imageLocation);
            }
        }

        /// <summary>
        /// Sub-item rows carry the job border on down. Middle rows get only side edges, and the
        /// last displayed item also closes the bottom. The border color depends on job selection,
        /// and the fill depends on the sub-item's own selection.
        /// </summary>
        private void PaintSubItemRow(Graphics graphics, Rectangle clipBounds, Rectangle rowBounds, int rowIndex, IJobItem item, 
            DataGridViewElementStates rowState,
                    bool isFirstDisplayedRow,
                    bool isLastVisibleRow, JobGridView jobGridView)
        {
            bool isSelection = item.ParentJob.Selected;
            bool isLastItem = item.IsLastDisplayedItem;

            if (item.ParentJob.IsHovered || isSelection)
            {
                if (isLastItem)
                {
                    PaintSubItemRectangle(graphics, GetRowPaintRectangle(rowBounds), isSelection, jobGridView);
                }
                else
                {
                    PaintSubItemRectangleMiddleParts(graphics, GetRowPaintRectangle(rowBounds), isSelection, jobGridView);
                }
            }

            if (item.Selected)
            {
                PaintSubItemRowSelectionBackground(graphics, rowBounds, jobGridView);
            }

            base.Paint(graphics, clipBounds, rowBounds, rowIndex, rowState, isFirstDisplayedRow, isLastVisibleRow);
        }

        private void PaintSubItemRectangleMiddleParts(Graphics graphics, Rectangle rowBounds, bool isSelection, JobGridView jobGridView)
        {
            Point leftBottom = new Point(rowBounds.X + 1, rowBounds.Y + rowBounds.Height);
            Point leftTop = new Point(rowBounds.X + 1, rowBounds.Y);
            Point rightTop = new Point(rowBounds.X + rowBounds.Width - 1, rowBounds.Y);
            Point rightBottom = new Point(rowBounds.X + rowBounds.Width - 1, rowBounds.Y + rowBounds.Height);
            // Selection takes precedence over hover when choosing the edge color.
            using (SolidBrush rectBrush = new SolidBrush(isSelection ? jobGridView.JobSelectionBorderColor : jobGridView.JobHoverBorderColor))
            {
                using (Pen rectPen = new Pen(rectBrush, 2))
                {
                    graphics.DrawLine(rectPen, leftBottom, leftTop);
                    graphics.DrawLine(rectPen, rightBottom, rightTop);
                }
            }
        }

        /// <summary>
        /// Closing outline for the job's last displayed row, drawn as left, bottom and right edges.
        /// The bottom points are raised one pixel (Height - 1) to keep the line inside the row.
        /// </summary>
        private void PaintSubItemRectangle(Graphics graphics, Rectangle rowBounds, bool isSelection, JobGridView jobGridView)
        {
            Point leftBottom = new Point(rowBounds.X + 1, rowBounds.Y + rowBounds.Height - 1);
            Point leftTop = new Point(rowBounds.X + 1, rowBounds.Y);
            Point rightTop = new Point(rowBounds.X + rowBounds.Width - 1, rowBounds.Y);
            Point rightBottom = new Point(rowBounds.X + rowBounds.Width - 1, rowBounds.Y + rowBounds.Height - 1);
            Point[] rectLinesPoints =
                        {
                            leftTop, leftBottom, rightBottom, rightTop
                        };
            using (SolidBrush rectBrush = new SolidBrush(isSelection ? jobGridView.JobSelectionBorderColor : jobGridView.JobHoverBorderColor))
            {
                using (Pen rectPen = new Pen(rectBrush, 2))
                {
                    graphics.DrawLines(rectPen, rectLinesPoints);
                }
            }
        }

        /// <summary>
        /// Inset fill behind a selected sub-item. It starts at column 0's right edge, with 2 pixels
        /// above, 3 below and 5 on the right.
        /// </summary>
        private void PaintSubItemRowSelectionBackground(Graphics graphics, Rectangle rowBounds, JobGridView jobGridView)
        {
            RectangleF selectionRect = new RectangleF();

            Rectangle paintRowBounds = GetRowPaintRectangle(rowBounds);
            selectionRect.X = paintRowBounds.X + DataGridView.Columns[0].Width;
            selectionRect.Y = paintRowBounds.Y + 2;
            selectionRect.Height = paintRowBounds.Height - 5;
            selectionRect.Width = paintRowBounds.Width - DataGridView.Columns[0].Width - 5;

            using (SolidBrush selectedItemBrush = new SolidBrush(jobGridView.SelectedItemBackColor))
            {
                graphics.FillRectangle(selectedItemBrush, selectionRect);
            }
        }

        /// <summary>
        /// Color precedence: a selected job overrides hover, and hover overrides the alternating
        /// job colors.
        /// </summary>
        private void PaintRowBackground(Graphics graphics, Rectangle rowBounds, IJobItem item, JobGridView jobGridView)
        {
            Color rowBackColor = item.ParentJob.IsAlternate ? jobGridView.JobBackColor : jobGridView.AlternateJobBackColor;

            if (item.ParentJob.IsHovered)
            {
                rowBackColor = jobGridView.HoverBackColor;
            }

            if (item.ParentJob.Selected)
            {
                rowBackColor = jobGridView.SelectedJobBackColor;
            }

            using(SolidBrush rowBackColorBrush = new SolidBrush(rowBackColor))
            {
                graphics.FillRectangle(rowBackColorBrush, GetRowPaintRectangle(rowBounds));
            }
        }

        /// <summary>
        /// Gives the rectangle the job decorations are drawn in. It starts at the row X minus the
        /// scroll offset and is as wide as all visible columns together, so shapes scroll with the
        /// content. Example: X 0, offset 100 and columns totalling 800 give X -100, width 800.
        /// </summary>
        private Rectangle GetRowPaintRectangle(Rectangle rowBounds)
        {
            return new Rectangle(rowBounds.X - DataGridView.HorizontalScrollingOffset, rowBounds.Top, DataGridView.Columns.GetColumnsWidth(DataGridViewElementStates.Visible), rowBounds.Height);
        }

        /// <summary>
        /// Counts every SubItem entry in the parent job, whether or not it is displayed.
        /// </summary>
        private int GetJobSubItemsCount(IJobItem item)
        {
            int itemsCount = 0;
            for (int i = 0; i < item.ParentJob.JobItems.Count; i++)
            {
                if (item.ParentJob.JobItems[i].ItemType == JobItemType.SubItem)
                {
                    itemsCount ++;
                }
            }
            return itemsCount;
        }
        private Image GetJobStatusImage(int statusID, JobGridView jobGridView)
        {
            return jobGridView.StatusImages[statusID];
        }

        /// <summary>
        /// Out-of-range ids, including -1 for no state, return null, and callers then skip the
        /// icon.
        /// </summary>
        private Image GetProofControlledJobStatusImage(int statusID, JobGridView jobGridView)
        {
            Image statusImage = null;
            if (statusID >=0 && statusID < jobGridView.ProofControlledJobStatusImages.Count)
            {
                statusImage = jobGridView.ProofControlledJobStatusImages[statusID];  
            }
            return statusImage;
        }
    }
}
