using QUARORIO.Controls.WorkflowView.Enums;
using System;
using System.Windows.Forms;

namespace QUARORIO.Controls.WorkflowView.ControlParts
{
    /// <summary>
    /// Represents the last row of the table. Contains the data for the "UnRecognized Row".
    /// </summary>
    public class HotfolderUnrecognizedRow : DataGridViewBaseRow
    {
        private DataGridViewBaseCell _nameCell;
        private DataGridViewBaseCell _filesNumberCell;
        private DataGridViewBaseCell _emptyCell;

        /// <summary>
        /// Unrecognized files belong to no workflow, so the row id is Guid.Empty and no cell values
        /// or inactive outputs are passed. The constructor does not go through the Total setter, so
        /// total is also written to the count cell directly.
        /// </summary>
        public HotfolderUnrecognizedRow(Guid hfId, int total)
            : base(Guid.Empty, hfId, RowType.Unrecognized, total, 0, null, null)
        {
            _nameCell = new DataGridViewBaseCell(CellBackgroundStyle.Default, CellDragBorderPart.Unrecognized, CellDrawStringStyle.FirstColumn, CellType.UnrecognisedFiles, hfId);
            _nameCell.Value = QuarorioControlResources.OverviewTable_NotRecognizedFilesInputRowCaption;
            Cells.Add(_nameCell);

            // This cell gets no value. It keeps the row aligned with the standard column of the
            // workflow rows.
            _emptyCell = new DataGridViewBaseCell(CellBackgroundStyle.Default, CellDragBorderPart.UnrecognizedStandard, CellDrawStringStyle.StandardColumn, CellType.UnrecognisedFiles, hfId);
            Cells.Add(_emptyCell);

            _filesNumberCell = new DataGridViewBaseCell(CellBackgroundStyle.Default, CellDragBorderPart.NotDropArea, CellDrawStringStyle.Default, CellType.UnrecognisedFiles, hfId);
            // The count is stored as an int and zero is shown as-is, unlike workflow rows, which
            // blank it.
            _filesNumberCell.Value = total;
            Cells.Add(_filesNumberCell);
        }

        /// <summary>
        /// Gets or sets the total number of "Unrecognized Files"
        /// </summary>
        public override int Total
        {
            get
            {
                return base.Total;
            }
            set
            {
                base.Total = value;
                ChangeUnrecognizedFilesNumberText();
            }
        }

        /// <summary>
        /// Changes the Cell that shows the number of "Unrecognized Files"
        /// </summary>
        private void ChangeUnrecognizedFilesNumberText()
        {
            _filesNumberCell.Value = Total;
        }
    }
}
