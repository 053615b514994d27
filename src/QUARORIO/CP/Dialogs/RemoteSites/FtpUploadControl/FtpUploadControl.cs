/*
 * Lists upload tasks in a five-column grid: progress, file name, size, target address and upload
 * time. Callers on any thread pass the full current task list to RefreshFtpUploadTasks, which
 * queues RefreshTasksInternal on the UI thread. That method finds rows by the task ID kept in the
 * file name cell's Tag. It updates rows it finds, adds new ones through FtpUploadTaskRowFactory,
 * deletes rows whose IDs are no longer listed, and re-stripes the row colors. Each row's Tag holds
 * the task message, which RowPostPaint draws under the file name, and that handler also outlines
 * selected rows. Cells are read by position, so the column order in CreateColumns must match the
 * cell order the factory builds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.ProductInfo;
using CPTools.ProductInfo.Boundaries;

namespace QUARORIO.CP.Dialogs.RemoteSites.FtpUploadControl
{
    public partial class FtpUploadControl : UserControl
    {
        #region Fields
        /// <summary>
        /// Has the same signature as RefreshTasksInternal, so BeginInvoke can call that method with
        /// the two boxed arguments.
        /// </summary>
        public delegate void RefreshTaskDelegate(List<IUploadTask> ftpUploadTaskList, bool doClearList);
        #endregion


        #region Constructors
        public FtpUploadControl()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because it adds columns to and styles the grid
            // that call creates.
            Init();
        }
        #endregion


        #region Methods

        #region Internal

        /// <summary>
        /// Returns the ids of the selected FtpUploadTasks
        /// </summary>
        /// <returns></returns>
        public List<Guid> GetSelectedFtpUploadTasks()
        {
            List<Guid> selectedItems = new List<Guid>();

            if (_dataGridView.Rows.Count > 0)
            {
                for (int i = 0; i < _dataGridView.Rows.Count; i++)
                {
                    if (_dataGridView.Rows[i].Selected)
                    {
                        // Cell 1's Tag is the task ID set by the factory; unboxing it requires
                        // that every selected row carries a Guid there.
                        selectedItems.Add(((Guid)_dataGridView.Rows[i].Cells[1].Tag));
                    }
                }
            }

            return selectedItems;
        }

        /// <summary>
        /// DataGridView thread-safe update content
        /// </summary>
        /// <param name="ftpUploadTaskList"></param>
        /// <param name="doClearList"></param>
        public void RefreshFtpUploadTasks(List<IUploadTask> ftpUploadTaskList, bool doClearList)
        {
            // BeginInvoke returns at once without waiting. The list itself is passed by reference
            // and read later on the UI thread, so it should not be changed in the meantime.
            BeginInvoke(new RefreshTaskDelegate(RefreshTasksInternal), new object[] { ftpUploadTaskList, doClearList });
        }
        #endregion


        #region Private

        private void _dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Only rows whose status cell carries an upload status in its Tag get the custom
            // outline and message drawing.
            if (_dataGridView.Rows[e.RowIndex].Cells[0].Tag != null)
            {
                DataGridViewRow row = _dataGridView.Rows[e.RowIndex];
                string message = string.Empty;

                if (row.Tag != null)
                {
                    message = row.Tag.ToString();
                }

                if (row.Selected)
                {
                    row.DefaultCellStyle.SelectionBackColor = ProductPalette.Current.GetColor(ProductColors.RemoteBorderColor);
                    row.DefaultCellStyle.SelectionForeColor = _dataGridView.ForeColor;
                    using (Pen pen = new Pen(Color.FromArgb(0, 70, 185)))
                    {
                        // Example: for row bounds Left 0, Top 40, Width 500, Height 40, the lines
                        // run at x 1 and x 500, from y 41 to y 79 (41 + 40 - 2).
                        int penWidth = 2;
                        int adjust = 1;

                        pen.Width = penWidth;
                        int x = e.RowBounds.Left + adjust;
                        int y = e.RowBounds.Top + adjust;
                        int width = e.RowBounds.Width;
                        int height = e.RowBounds.Height - penWidth;

                        Point topLeft = new Point(x, y);
                        // The right edge uses the row width as its x coordinate, not Left plus
                        // Width.
                        Point topRight = new Point(width, y);
                        Point bottomLeft = new Point(x, y + height);
                        Point bottomRight = new Point(width, y + height);

                        // Draw lines around the selected row
                        e.Graphics.DrawLine(pen, topLeft, bottomLeft);
                        e.Graphics.DrawLine(pen, topLeft, topRight);
                        e.Graphics.DrawLine(pen, topRight, bottomRight);
                        e.Graphics.DrawLine(pen, bottomLeft, bottomRight);
                    }
                }

                if (!string.IsNullOrEmpty(message))
                {
                    // The message goes in the lower half of the file name cell, which leaves the
                    // upper half for the name. For a 40-pixel cell it starts 22 pixels down and is
                    // 20 pixels high.
                    Rectangle cellRectangle = _dataGridView.GetCellDisplayRectangle(1, e.RowIndex, true);
                    Rectangle messageRectangle = new Rectangle(cellRectangle.X, cellRectangle.Y + cellRectangle.Height / 2 + 2, cellRectangle.Width, cellRectangle.Height / 2);
                    SizeF size = e.Graphics.MeasureString(message, _dataGridView.Font);
                    string wmessage = string.Empty;

                    if (size.Width > messageRectangle.Width)
                    {
                        // Truncation adds "..." and then removes the character just before it
                        // until the text fits. For example, "abcdef..." becomes "abcde...". The
                        // loop stops at three characters, so the shortest result is "...".
                        wmessage = message + "...";

                        while (size.Width >= messageRectangle.Width && wmessage.Length > 3)
                        {
                            wmessage = wmessage.Remove(wmessage.Length - 4, 1);
                            size = e.Graphics.MeasureString(wmessage, _dataGridView.Font);
                        }
                    }
                    else
                    {
                        wmessage = message;
                    }

                    e.Graphics.DrawString(wmessage, _dataGridView.Font, Brushes.Black, messageRectangle);
                }
            }
        }

        private void RefreshTasksInternal(List<IUploadTask> ftpUploadTaskList, bool doClearList)
        {
            if (doClearList)
            {
                // Clearing first means every task in the list is then added as a new row rather
                // than updated.
                _dataGridView.Rows.Clear();
            }

            // An empty list always empties the grid, whatever doClearList says.
            if (ftpUploadTaskList.Count > 0)
            {
                foreach (IUploadTask task in ftpUploadTaskList)
                {
                    if (CheckIfUploadTaskIsDisplayedInDataGridView(task))
                    {
                        UpdateFtpUploadTask(task);
                    }
                    else
                    {
                        AddFtpUploadTaskToDataGridView(task);
                    }
                }
                // Removal and re-striping run after every add and update, because both depend on
                // the final set and order of rows.
                RemoveUnnecessaryFtpUploadTasks(ftpUploadTaskList);
                SetRowBackgroundColor();
            }
            else
            {
                _dataGridView.Rows.Clear();
            }
        }

        /// <summary>
        /// Remove rows from dataGridView for items that are not in ftpUploadTaskList
        /// </summary>
        /// <param name="ftpUploadTasks"></param>
        private void RemoveUnnecessaryFtpUploadTasks(List<IUploadTask> ftpUploadTasks)
        {
            // Every ID in the incoming list is struck from the displayed IDs, and the IDs left
            // over are the rows to delete. List.Remove takes only the first match, so a duplicated
            // displayed ID would keep one copy in the list.
            List<Guid> displayedFtpUploadTasks = GetAllDisplayedFtpUploadTasks();

            foreach (IUploadTask task in ftpUploadTasks)
            {
                displayedFtpUploadTasks.Remove(task.ID);
            }

            if (_dataGridView.Rows.Count > 0)
            {
                foreach (Guid task in displayedFtpUploadTasks)
                {
                    for (int j = 0; j < _dataGridView.Rows.Count; j++)
                    {
                        if (_dataGridView.Rows[j].Cells[1].Tag != null && (Guid)_dataGridView.Rows[j].Cells[1].Tag == task)
                        {
                            _dataGridView.Rows.RemoveAt(j);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a list with all displayed ftp upload tasks in the dataGridView
        /// </summary>
        /// <returns></returns>
        private List<Guid> GetAllDisplayedFtpUploadTasks()
        {
            List<Guid> ftpUploadTasks = new List<Guid>();

            for (int i = 0; i < _dataGridView.Rows.Count; i++)
            {
                if (_dataGridView.Rows[i].Cells[1].Tag != null)
                {
                    // Rows without an ID in cell 1 are left out, so they are never chosen for
                    // removal.
                    ftpUploadTasks.Add((Guid)_dataGridView.Rows[i].Cells[1].Tag);
                }
            }

            return ftpUploadTasks;
        }

        /// <summary>
        /// Add a new IUploadTask to dataGridView
        /// </summary>
        /// <param name="ftpUploadTask"></param>
        private void AddFtpUploadTaskToDataGridView(IUploadTask ftpUploadTask)
        {
            DataGridViewRow row = FtpUploadTaskRowFactory.CreateFtpUploadTaskRow(ftpUploadTask);
            _dataGridView.Rows.Add(row);
        }

        private void Init()
        {
            _dataGridView.BackgroundColor = ProductPalette.Current.GetColor(ProductColors.RemoteTabPageBackColor);
            CreateColumns();
            // Comes after the columns are built; it only flips the grid's protected DoubleBuffered
            // property.
            DoubleBufferHelper.SetDoubleBuffered(_dataGridView);
        }

        private void CreateColumns()
        {
            //Progress column
            DataGridViewProgressColumn progressColumn = new DataGridViewProgressColumn();
            progressColumn.ReadOnly = true;
            progressColumn.Width = 70;
            progressColumn.Resizable = DataGridViewTriState.False;
            progressColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            progressColumn.DataPropertyName = "FtpUploadStatus";
            progressColumn.HeaderCell = new DataGridViewColumnHeaderCell();
            progressColumn.HeaderText = Resources.FtpUploadControl_HeaderStatus;
            progressColumn.ToolTipText = progressColumn.HeaderText;
            _dataGridView.Columns.Add(progressColumn);

            //Filename column
            DataGridViewTextBoxColumn filenameColumn = new DataGridViewTextBoxColumn();
            filenameColumn.ReadOnly = true;
            filenameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            filenameColumn.MinimumWidth = 220;
            filenameColumn.Resizable = DataGridViewTriState.True;
            filenameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            filenameColumn.DataPropertyName = "FilePath";
            filenameColumn.HeaderCell = new DataGridViewColumnHeaderCell();
            filenameColumn.HeaderText = Resources.FtpUploadControl_HeaderFileName;
            filenameColumn.ToolTipText = filenameColumn.HeaderText;
            filenameColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
            _dataGridView.Columns.Add(filenameColumn);

            //Size column
            DataGridViewTextBoxColumn filesizeColumn = new DataGridViewTextBoxColumn();
            filesizeColumn.ReadOnly = true;
            filesizeColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            filesizeColumn.MinimumWidth = 40;
            filesizeColumn.Resizable = DataGridViewTriState.True;
            filesizeColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            filesizeColumn.DataPropertyName = "FileSize";
            filesizeColumn.HeaderCell = new DataGridViewColumnHeaderCell();
            filesizeColumn.HeaderText = Resources.FtpUploadControl_HeaderFileSize;
            filesizeColumn.ToolTipText = filesizeColumn.HeaderText;
            filesizeColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
            _dataGridView.Columns.Add(filesizeColumn);

            //TargetAddress column
            DataGridViewTextBoxColumn targetAddressColumn = new DataGridViewTextBoxColumn();
            targetAddressColumn.ReadOnly = true;
            targetAddressColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            targetAddressColumn.MinimumWidth = 150;
            targetAddressColumn.Resizable = DataGridViewTriState.True;
            targetAddressColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            targetAddressColumn.DataPropertyName = "TargetAddress";
            targetAddressColumn.HeaderCell = new DataGridViewColumnHeaderCell();
            targetAddressColumn.HeaderText = Resources.FtpUploadControl_HeaderTargetAddress;
            targetAddressColumn.ToolTipText = targetAddressColumn.HeaderText;
            targetAddressColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
            _dataGridView.Columns.Add(targetAddressColumn);

            //Uploaded date
            DataGridViewTextBoxColumn uploadedDateColumn = new DataGridViewTextBoxColumn();
            uploadedDateColumn.ReadOnly = true;
            uploadedDateColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            uploadedDateColumn.MinimumWidth = 100;
            uploadedDateColumn.Resizable = DataGridViewTriState.True;
            uploadedDateColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            uploadedDateColumn.DataPropertyName = "CompletedTime";
            uploadedDateColumn.HeaderCell = new DataGridViewColumnHeaderCell();
            uploadedDateColumn.HeaderText = Resources.FtpUploadControl_HeaderUploadedDate;
            uploadedDateColumn.ToolTipText = uploadedDateColumn.HeaderText;
            uploadedDateColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
            _dataGridView.Columns.Add(uploadedDateColumn);
        }

        private void SetRowBackgroundColor()
        {
            for (int i = 0; i < _dataGridView.Rows.Count; i++)
            {
                // Row 0 and every other even-indexed row get the palette's interlace color, and
                // odd rows are white. The pattern follows the current row positions, so it has to
                // be reapplied after rows are added or removed.
                if (i % 2 == 0)
                {
                    _dataGridView.Rows[i].DefaultCellStyle.BackColor = ProductPalette.Current.GetColor(ProductColors.RemoteInterlaceRowsColor);
                }
                else
                {
                    _dataGridView.Rows[i].DefaultCellStyle.BackColor = Color.FromArgb(255, 255, 255);
                }
            }
        }

        /// <summary>
        /// If a row with ftpUploadTask.ID exists in dataGridView returns true
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        private bool CheckIfUploadTaskIsDisplayedInDataGridView(IUploadTask task)
        {
            bool exists = false;

            if (_dataGridView.Rows.Count > 0)
            {
                // Linear scan that stops at the first row whose cell 1 ID equals the task's ID.
                for (int i = 0; i < _dataGridView.Rows.Count; i++)
                {
                    if (_dataGridView.Rows[i].Cells[1].Tag != null && (Guid)_dataGridView.Rows[i].Cells[1].Tag == task.ID)
                    {
                        exists = true;
                        break;
                    }
                }
            }

            return exists;
        }

        /// <summary>
        /// Updates a specified row if it exists in dataGridView with the values from the ftpUploadTask parameter
        /// </summary>
        /// <param name="task"></param>
        private void UpdateFtpUploadTask(IUploadTask task)
        {
            if (_dataGridView.Rows.Count > 0)
            {
                for (int i = 0; i < _dataGridView.Rows.Count; i++)
                {
                    if (_dataGridView.Rows[i].Cells[1].Tag != null && (Guid)_dataGridView.Rows[i].Cells[1].Tag == task.ID)
                    {
                        // Cell 3, the target address, is not touched here, so it keeps the value
                        // set when the row was created.
                        _dataGridView.Rows[i].Cells[0].Value = task.ProgressPercent;
                        _dataGridView.Rows[i].Cells[0].Tag = task.UploadStatus;
                        // Only the last path segment is shown. The FileInfo constructor throws for
                        // a null or malformed path.
                        _dataGridView.Rows[i].Cells[1].Value = new FileInfo(task.FilePath).Name;
                        // The size is FileSize divided by 1024, formatted with two decimals and an
                        // "MB" suffix. A size of zero leaves the cell blank.
                        _dataGridView.Rows[i].Cells[2].Value = task.FileSize != 0 ? string.Format("{0:0.00} MB", (task.FileSize / 1024)) : string.Empty;
                        _dataGridView.Rows[i].Tag = task.Message;
                        // Here the time is shown only for Completed status, whereas the factory
                        // shows it whenever CompletedTime is not DateTime.MaxValue.
                        if (task.UploadStatus == UploadStatus.Completed)
                        {                            
                            _dataGridView.Rows[i].Cells[4].Value = task.CompletedTime;
                        }
                        else
                        {
                            _dataGridView.Rows[i].Cells[4].Value = string.Empty;
                        }
                        // The message from the row Tag is painted over cell 1 by RowPostPaint, so
                        // cells 0 and 1 are repainted explicitly to show the new progress and
                        // message.
                        _dataGridView.InvalidateCell(_dataGridView.Rows[i].Cells[0]);
                        _dataGridView.InvalidateCell(_dataGridView.Rows[i].Cells[1]);
                        break;
                    }
                }
            }
        }
        #endregion

        #endregion
    }

    /// <summary>
    /// Turns on double buffering for any control, which Control exposes only as a protected
    /// property.
    /// </summary>
    public static class DoubleBufferHelper
    {
        #region Methods

        #region Static
        public static void SetDoubleBuffered(Control control)
        {
            // Running on a terminal server session like Citrix doesn't support that flag and has worse performance then without.
            if (SystemInformation.TerminalServerSession)
            {
                return;
            }

            // DoubleBuffered is protected on Control, so it is set through reflection with
            // NonPublic and Instance binding flags.
            typeof(Control)
                .GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(control, true, null);
        }
        #endregion

        #endregion
    }
}
