/*
 * Builds the recognized-files row that sits under a hotfolder: a caption cell, an empty
 * standard-column cell and a cell holding the file count, all tagged with the hotfolder id. The
 * row's own ID is empty and HFID is the hotfolder id. Overriding Total keeps the count cell equal
 * to every value assigned after construction.
 */
using System;
using System.Windows.Forms;
using QUARORIO.Controls.WorkflowView.Enums;

namespace QUARORIO.Controls.WorkflowView.ControlParts
{
    /// <summary>
    /// Represents 2 first columns of Place Table.
    /// This row is used to draw Recognized Files row under Hotfolders
    /// </summary>
    public class HotfolderRecognizedRow : DataGridViewBaseRow
    {
        #region Variables

        private DataGridViewBaseCell _nameCell;
        private DataGridViewBaseCell _filesNumberCell;

        private DataGridViewBaseCell _emptyCell;

        #endregion

        #region Constructor

        public HotfolderRecognizedRow(Guid hfId, int total)
            : base(Guid.Empty, hfId, RowType.Recognized, total, 0, null, null)
        {
            _nameCell = new DataGridViewBaseCell(CellBackgroundStyle.Default, CellDragBorderPart.Recognized,
                                                        CellDrawStringStyle.FirstColumn, CellType.RecognisedFiles, hfId);

            _nameCell.Value = QuarorioControlResources.OverviewTable_RecognizedFilesInputRowCaption;

            Cells.Add(_nameCell);

            // No value is set; this cell only carries its drop border part and drawing style in
            // the standard column.
            _emptyCell = new DataGridViewBaseCell(CellBackgroundStyle.Default, CellDragBorderPart.RecognizedStandard,
                                                        CellDrawStringStyle.StandardColumn, CellType.RecognisedFiles, hfId);

            Cells.Add(_emptyCell);

            _filesNumberCell = new DataGridViewBaseCell(CellBackgroundStyle.Default, CellDragBorderPart.NotDropArea,
                                                        CellDrawStringStyle.Default, CellType.RecognisedFiles, hfId);
            // The base constructor writes the count field directly rather than through Total, so
            // the count cell is filled here; it holds the int, not a string.
            _filesNumberCell.Value = total;

            Cells.Add(_filesNumberCell);
        }

        #endregion

        #region Properties

        public override int Total
        {
            get
            {
                return base.Total;
            }
            set
            {
                // Stores first, then copies the stored value into the count cell; Total = 7 makes
                // the cell value 7.
                base.Total = value;
                ChangeRecognizedFilesNumberText();
            }
        }

        #endregion

        #region Methods

        private void ChangeRecognizedFilesNumberText()
        {
            _filesNumberCell.Value = Total;
        }

        #endregion
    }
}
