/*
 * Pop-up form that shows the calibration's calculated values in a column-oriented table and sorts
 * them in its own way. The constructor first applies the designer resources, then InitData builds
 * the table from the given source and column groups and attaches the sort handler. When a sort is
 * requested, the handler copies every row, orders the rows by the clicked column and writes the
 * rows back into the same source in the new order. Dispose calls CleanUp to detach the source from
 * the table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ValleTro.Controls.Table;
using ValleTro.Controls.Table.Elements;
using ValleTro.Controls.Table.Events;

namespace QUARORIO.Dialogs.CaliWizard
{
    /// <summary>
    /// Table showing all calculated values associated with the current calibration
    /// </summary>
    public class QuarorioCaliWizardDetailsForm : Form
    {
        Table _table;
        private System.ComponentModel.IContainer components;

        public QuarorioCaliWizardDetailsForm(ITableSource tableSource, GroupCollection tableColumns)
        {
            // Runs first so the resource-applied size is in place before InitData reads
            // ClientRectangle.
            InitializeComponent();
            InitData(tableSource, tableColumns);
            QUARORIO.Tools.ControlUtilties.QATools.Namer.ApplyTo(this);
        }

        /// <summary>
        /// Detaches the data source so the table drops its reference to it; Dispose calls this only
        /// on the disposing path.
        /// </summary>
        protected void CleanUp()
        {
            if (_table != null)
            {
                _table.DataSource = null;
            }
        }

        #region DONGLEFREE

        private void InitData(ITableSource tableSource, GroupCollection tableColumns)
        {
            this.Text = QuarorioCaliWizardResources.QuarorioCaliWizardDetailsForm_Caption_Text;

            this._table = new Table();

            this._table.Location = new Point(0, 0);
            this._table.Size = new Size(this.ClientRectangle.Width, this.ClientRectangle.Height);
            // Fill docking overrides the location and size set just above whenever the layout
            // runs.
            this._table.Dock = DockStyle.Fill;

            this._table.ForeSelectedColor = Color.Empty;
            this._table.BackSelectedColor = SystemColors.InactiveCaption;

            this._table.BackColor = Color.White;
            this._table.CellFont = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this._table.Commands = null;
            this._table.Orientation = TableOrientation.Columns;
            this._table.Sortable = true;
            this._table.SortableGroupColumns = false;
            this._table.TabIndex = 0;
            this._table.ShowRowHeaders = false;
            this._table.Columns = tableColumns;

            // With a null source the table is configured but never added to the form and gets no
            // sort handler, so the form stays empty.
            if (tableSource == null) return;
            
            this._table.Rows = tableSource.GetRowHeaders();
            this._table.DataSource = tableSource;
            // Starts at row 0; int[1] holds a single zero, so the first position is the one
            // selected.
            this._table.Position = new object[] { 0 };
            this._table.SelectedPositionIndexes = new int[1];
            this._table.DisplayData();

            this._table.OnSorted += new Table.OnSortedEventHandler(_table_OnSorted);
            this.Controls.Add(this._table);
        }

        /// <summary>
        ///     Custom sorting applied for every cells in a column
        ///     Both columns and rows are kept in their initial place, only cell values are sorted
        /// </summary>
        private void _table_OnSorted(object sender, SortedChangingEventArgs e)
        {
            // Only the None sort type is handled here; any other type is left to the table.
            if (e.Type == SortingType.None)
            {
                var source = this._table.DataSource;
                if (source != null)
                {
                    // Cells are addressed by a flat column index, so the count sums the columns
                    // across all groups.
                    int nrColumns = 0;
                    foreach (Group column in this._table.Columns)
                    {
                        nrColumns += column.Columns.Count;
                    }

                    // Rows are snapshotted before any write, because SetTableData overwrites
                    // positions that later rows still need to be read from.
                    Dictionary<int, Object[]> rowValues = new Dictionary<int, Object[]>();
                    Dictionary<int, Object> columnValues = new Dictionary<int, Object>();

                    for (int i = 0; i < this._table.Rows.Count; i++)
                    {
                        Object[] position = new Object[1];
                        position[0] = i;
                        // e.ID is used directly as the flat column index of the clicked column.
                        Cell cell = source.GetTableData(position, e.ID);

                        // A row with no cell in the sorted column keeps a null key, so it sorts as
                        // empty, while its other cells are still copied.
                        columnValues.Add(i, cell != null ? cell.Value : null);

                        Object[] singleRow = new Object[nrColumns];

                        for (int j = 0; j < nrColumns; j++)
                        {
                            Cell c = source.GetTableData(position, j);
                            singleRow[j] = c != null ? c.Value : null;
                        }

                        rowValues.Add(i, singleRow);
                    }

                    //excecute the actual sorting
                    List<KeyValuePair<int, Object>> sortedValues = new List<KeyValuePair<int, Object>>(columnValues);
                    // Non-null keys are unboxed as Double, so each non-null value in the column
                    // must be a boxed double. List.Sort is not stable, so rows with equal values
                    // may swap places.
                    sortedValues.Sort
                    (
                        delegate(KeyValuePair<int, Object> thisPair, KeyValuePair<int, Object> nextPair)
                        {
                            if (thisPair.Value != null && nextPair.Value != null)
                                return ((Double)thisPair.Value).CompareTo((Double)nextPair.Value);
                            // Reaching this check means at least one key is null, so equality
                            // holds only when both are null.
                            if (thisPair.Value == nextPair.Value)
                                return 0;
                            else if (thisPair.Value == null && e.Order == SortingOrder.Descending ||
                                    nextPair.Value == null && e.Order == SortingOrder.Ascending)
                                return -1;
                            else
                                return 1;
                        }
                    );

                    // Descending reuses the ascending order but fills positions from the bottom.
                    // For keys {2.0, null, 1.0}, ascending gives 1.0, 2.0, null; descending sorts
                    // them as null, 1.0, 2.0 and writes them to positions 2, 1 and 0, showing 2.0,
                    // 1.0, null. Either way, nulls end up last.
                    int order = e.Order == SortingOrder.Descending ? sortedValues.Count - 1 : 0;
                    foreach (KeyValuePair<int, Object> sortedKeyPair in sortedValues)
                    {
                        Object[] position = new Object[1];
                        position[0] = order;

                        Object[] values = rowValues[sortedKeyPair.Key];

                        // The whole row is written back at its new position, so all cells move
                        // together with the sorted cell.
                        source.SetTableData(position, values);

                        if (e.Order == SortingOrder.Descending)
                            order--;
                        else
                            order++;
                    }
                    // Redraws the table so the rewritten source is shown.
                    this._table.DisplayData();
                }
            }
        }

        #endregion

        private void QuarorioCaliWizardDetailsForm_VisibleChanged(object sender, EventArgs e)
        {
            // Every visibility change, whether showing or hiding, widens the form by one pixel,
            // which makes the form resize each time.
            this.Size = new Size(this.Size.Width + 1, this.Size.Height);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only when Dispose is called explicitly, not during
            // finalization.
            if (disposing)
            {   
                CleanUp();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioCaliWizardDetailsForm));
			this.SuspendLayout();
			// 
			// $this
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Name = "QuarorioCaliWizardDetailsForm";
			this.VisibleChanged += new System.EventHandler(this.QuarorioCaliWizardDetailsForm_VisibleChanged);
			this.ResumeLayout(false);
        }
        #endregion
    }
}
