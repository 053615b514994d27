/*
 * One table row for a workflow. It is made of three cells: a name cell that also draws a status
 * image, a standard cell, and a files-count cell. The constructor builds the cells first and then
 * assigns the name, standard and status through their properties, whose setters copy each change
 * into the matching cell. Setting Status to Deactivated marks every cell deactivated, any other
 * state clears that mark, and the status is also handed to the name cell. Total writes the count
 * into the files cell.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.Controls.WorkflowView.Enums;

namespace QUARORIO.Controls.WorkflowView.ControlParts
{
    public class WorkflowRow : DataGridViewBaseRow
    {
        #region Fields

        private WorkflowNameCell _wfNameCell;
        private DataGridViewBaseCell _wfStandardCell;
        private DataGridViewBaseCell _filesCell;
        /// <summary>
        /// Only stored. No cell shows it, and no other member of this class reads it.
        /// </summary>
        private int _sequenceNumber;
        /// <summary>
        /// Starts at the enum's default value, which the Status setter compares against on the
        /// first assignment.
        /// </summary>
        private QuarorioControlConstants.OverviewWorkFlowState _status;
        private string _wfName;
        private string _wfStandard;

        #endregion

        #region Constructor

        /// <summary>
        /// The base receives RowType.Workflow, 0 for both numeric arguments, and the cell-value
        /// dictionary and inactive-output list as passed.
        /// </summary>
        public WorkflowRow(string wfName, string standardName, Guid id, Guid hfId, QuarorioControlConstants.OverviewWorkFlowState status, Dictionary<Guid, string> cellValues, List<Guid> inactiveOutputIds, bool isSmartHotFolder) :
            base(id, hfId, RowType.Workflow, 0, 0, cellValues, inactiveOutputIds)
        {
            _wfNameCell = new WorkflowNameCell(hfId);
            // The order in which cells are added fixes each cell's position in the row: name,
            // standard, then files.
            Cells.Add(_wfNameCell);

            // The two branches differ only in the draw style. Smart hot folders draw the standard
            // cell as ProofStandardLinkCell.
            if (!isSmartHotFolder)
            {
                _wfStandardCell = new DataGridViewBaseCell(CellBackgroundStyle.Default, CellDragBorderPart.WorkflowStandard, CellDrawStringStyle.StandardColumn, CellType.WorkFlow, hfId);
            }
            else
            {
                _wfStandardCell = new DataGridViewBaseCell(CellBackgroundStyle.Default, CellDragBorderPart.WorkflowStandard, CellDrawStringStyle.ProofStandardLinkCell, CellType.WorkFlow, hfId);
            }

            Cells.Add(_wfStandardCell);

            // Unlike the other two cells, the files cell is typed CellType.Cell and marked
            // NotDropArea.
            _filesCell = new DataGridViewBaseCell(CellBackgroundStyle.Default, CellDragBorderPart.NotDropArea, CellDrawStringStyle.Default, CellType.Cell, hfId);
            Cells.Add(_filesCell);
            
            // These assignments come after all cells exist because each setter writes into a cell.
            // The setters act only when the value differs from the field, so a null name or
            // standard, or a status equal to the enum default, does not update any cell here.
            WfName = wfName;
            WfStandard = standardName;
            Status = status;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the name of the workflow that is shown
        /// </summary>
        public string WfName
        {
            get { return _wfName; }
            set
            {
                // An equal value is skipped, so assigning the same name again does not touch the
                // cell.
                if (_wfName != value)
                {
                    _wfName = value;
                    ChangeWfName();
                }
            }
        }

        /// <summary>
        /// Gets or sets the standard title of the workflow
        /// </summary>
        public string WfStandard
        {
            get { return _wfStandard; }
            set
            {
                if (_wfStandard != value)
                {
                    _wfStandard = value;
                    ChangeWfStandard();
                }
            }
        }

        /// <summary>
        /// Gets or sets the current status of the workflow
        /// </summary>
        public QuarorioControlConstants.OverviewWorkFlowState Status
        {
            get { return _status; }
            set
            {
                // ChangeStatus runs only on a real change of state.
                if (_status != value)
                {
                    _status = value;
                    ChangeStatus();
                }
            }
        }

        /// <summary>
        /// Gets or sets the current value of sequence number
        /// </summary>
        public int SequenceNumber
        {
            get { return _sequenceNumber; }
            set
            {
                _sequenceNumber = value;
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Changes the cell that shows name of workflow, when the title changes
        /// </summary>
        private void ChangeWfName()
        {
            _wfNameCell.Value = _wfName;
        }

        /// <summary>
        /// Changes the cell that shows workflow standard
        /// </summary>
        private void ChangeWfStandard()
        {
            _wfStandardCell.Value = _wfStandard;
        }

        /// <summary>
        /// Changes the value of status.
        /// </summary>
        private void ChangeStatus()
        {
            // Deactivated sets IsDeactivated on every cell, and any other state clears it. So
            // moving from Deactivated to another state reactivates all three cells. The foreach
            // casts each cell to DataGridViewBaseCell, which holds for the three cells this class
            // adds.
            if (_status == QuarorioControlConstants.OverviewWorkFlowState.Deactivated)
            {
                foreach (DataGridViewBaseCell cell in Cells)
                {
                    cell.IsDeactivated = true;
                }
            }
            else
            {
                foreach (DataGridViewBaseCell cell in Cells)
                {
                    cell.IsDeactivated = false;
                }
            }
            
            // The name cell keeps its own copy of the status to choose its image, and it
            // invalidates itself when it sits in a grid.
            _wfNameCell.Status = _status;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Gets or sets the total number of files from this cell
        /// </summary>
        public override int Total
        {
            get
            {
                return base.Total;
            }
            set
            {
                // base.Total is set before the cell text, so the getter already returns the new
                // count.
                base.Total = value;

                // A count of 0 shows an empty cell instead of "0". For example, 12 shows "12".
                _filesCell.Value = value == 0 ? string.Empty : value.ToString();
            }
        }
        #endregion

    }
}
