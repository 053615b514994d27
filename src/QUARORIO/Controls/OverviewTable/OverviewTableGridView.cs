using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls.OverviewTable
{
    /// <summary>
    /// Grid of the overview table: one row per input (hot folder), one column per output. The
    /// rows (<see cref="OverviewTableGridViewRow"/>) and the header row
    /// (<see cref="OverviewTableGridViewHeader"/>) paint themselves with the colours and images
    /// held here; the grid tracks the cell under the mouse (<see cref="HoveredCell"/>).
    /// </summary>
    public class OverviewTableGridView : DataGridView
    {
        #region Fields

        private DataGridViewCell _hoveredCell;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OverviewTableGridView"/> class.
        /// </summary>
        public OverviewTableGridView()
        {
            DoubleBuffered = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            RowHeadersVisible = false;
            ColumnHeadersVisible = false;
            ReadOnly = true;
            BorderStyle = BorderStyle.None;
            BackgroundColor = Color.White;
            SelectionMode = DataGridViewSelectionMode.CellSelect;
            MultiSelect = false;

            TextFont = new Font("Arial", 8F);
            RowColor = Color.White;
            AlternatingRowColor = Color.FromArgb(240, 245, 250);
            RowEmptyCellColor = Color.White;
            AlternatingRowEmptyCellColor = Color.FromArgb(240, 245, 250);
            RegularRowInactiveOutputColor = Color.FromArgb(230, 230, 230);
            AlternatingRowInactiveOutputColor = Color.FromArgb(220, 220, 220);
            GroupRowColor = QuarorioControlConstants.OverviewTableHeaderDefaultBackColor;
            HeaderBackColor = QuarorioControlConstants.OverviewTableHeaderDefaultBackColor;
            HoverBackColor = Color.FromArgb(236, 242, 247);
            SelectedCellBackColor = Color.FromArgb(209, 224, 239);
            SelectedCellBorderColor = QuarorioControlConstants.OverviewTableSelectionRectangleColor;
            SelectedCellBorderWidth = 2;
            DisabledRowForeColor = SystemColors.GrayText;
        }

        #endregion Constructors

        #region Properties

        /// <summary>Gets the cell under the mouse, or null.</summary>
        [Browsable(false)]
        public DataGridViewCell HoveredCell
        {
            get { return _hoveredCell; }
        }

        /// <summary>Gets or sets the font of the cell texts.</summary>
        public Font TextFont { get; set; }

        /// <summary>Gets or sets the back colour of the regular rows.</summary>
        public Color RowColor { get; set; }

        /// <summary>Gets or sets the back colour of every second row.</summary>
        public Color AlternatingRowColor { get; set; }

        /// <summary>Gets or sets the back colour of empty cells of the regular rows.</summary>
        public Color RowEmptyCellColor { get; set; }

        /// <summary>Gets or sets the back colour of empty cells of every second row.</summary>
        public Color AlternatingRowEmptyCellColor { get; set; }

        /// <summary>Gets or sets the back colour of a deactivated output in a regular row.</summary>
        public Color RegularRowInactiveOutputColor { get; set; }

        /// <summary>Gets or sets the back colour of a deactivated output in every second row.</summary>
        public Color AlternatingRowInactiveOutputColor { get; set; }

        /// <summary>Gets or sets the back colour of the group rows.</summary>
        public Color GroupRowColor { get; set; }

        /// <summary>Gets or sets the back colour of the header row.</summary>
        public Color HeaderBackColor { get; set; }

        /// <summary>Gets or sets the back colour of the cell under the mouse.</summary>
        public Color HoverBackColor { get; set; }

        /// <summary>Gets or sets the back colour of the selected cell.</summary>
        public Color SelectedCellBackColor { get; set; }

        /// <summary>Gets or sets the colour of the frame around the selected cell.</summary>
        public Color SelectedCellBorderColor { get; set; }

        /// <summary>Gets or sets the width of the frame around the selected cell.</summary>
        public int SelectedCellBorderWidth { get; set; }

        /// <summary>Gets or sets the text colour of deactivated rows.</summary>
        public Color DisabledRowForeColor { get; set; }

        /// <summary>Gets or sets the image of rows with an error.</summary>
        public Image RowErrorImage { get; set; }

        /// <summary>Gets or sets the image of held rows.</summary>
        public Image RowHoldedImage { get; set; }

        /// <summary>Gets or sets the image of rows in process.</summary>
        public Image RowInProcessImage { get; set; }

        /// <summary>Gets or sets the image of rows with a warning.</summary>
        public Image RowWarningImage { get; set; }

        /// <summary>Gets or sets the image of output columns with an error.</summary>
        public Image OutputColumnErrorImage { get; set; }

        /// <summary>Gets or sets the image of held output columns.</summary>
        public Image OutputColumnHoldedImage { get; set; }

        /// <summary>Gets or sets the image of output columns in process.</summary>
        public Image OutputColumnInProcessImage { get; set; }

        /// <summary>Gets or sets the image of output columns with a warning.</summary>
        public Image OutputColumnWarningImage { get; set; }

        /// <summary>Gets or sets the image of output columns whose printer needs a calibration.</summary>
        public Image OutputColumnNotCalibratedImage { get; set; }

        #endregion Properties

        #region Overrides

        /// <summary>
        /// The cell the mouse enters becomes the <see cref="HoveredCell"/>; the cells it leaves and
        /// enters are repainted.
        /// </summary>
        protected override void OnCellMouseEnter(DataGridViewCellEventArgs e)
        {
            base.OnCellMouseEnter(e);
            DataGridViewCell old = _hoveredCell;
            _hoveredCell = e.RowIndex >= 0 && e.ColumnIndex >= 0 && e.RowIndex < Rows.Count && e.ColumnIndex < Columns.Count
                ? Rows[e.RowIndex].Cells[e.ColumnIndex]
                : null;
            InvalidateHovered(old);
            InvalidateHovered(_hoveredCell);
        }

        /// <summary>
        /// Leaving the grid leaves no <see cref="HoveredCell"/>.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            DataGridViewCell old = _hoveredCell;
            _hoveredCell = null;
            InvalidateHovered(old);
        }

        #endregion Overrides

        #region Methods

        private void InvalidateHovered(DataGridViewCell cell)
        {
            if (cell != null && cell.DataGridView == this && cell.RowIndex >= 0)
                InvalidateRow(cell.RowIndex);
        }

        #endregion Methods
    }
}
