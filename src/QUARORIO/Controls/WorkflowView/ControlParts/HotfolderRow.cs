/*
 * Top row of a hotfolder group, made of a HotfolderNameCell, an empty standard-column cell and a
 * files cell showing "Total/OverallTotal". The count, status and name setters each push the new
 * value into the matching cell, and the constructor runs them after the cells exist so the cells
 * start filled. A click on the name cell's icon arrives in ChangeCollapsedWithEvent, which flips
 * the collapsed flag on all three cells and re-raises the same arguments with the row as sender.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.Controls.WorkflowView.Enums;
using QUARORIO.Controls.WorkflowView.EventArguments;
using QUARORIO.Controls.WorkflowView.Classes;

namespace QUARORIO.Controls.WorkflowView.ControlParts
{
    public class HotfolderRow : DataGridViewBaseRow
    {
        #region Variables

        private HotfolderNameCell _hfNameCell;
        private DataGridViewBaseCell _filesCell;
        private DataGridViewBaseCell _emptyCell;

        private QuarorioControlConstants.OverviewWorkFlowState _status;
        private string _hfName;

        #endregion

        #region Constructor

        public HotfolderRow(Guid id, string hfName, int total, int overallTotal, QuarorioControlConstants.OverviewWorkFlowState hfStatus,
            bool isCollapsed, Dictionary<Guid, string> cellValues)
            : base(id, id, RowType.Hotfolder, total, overallTotal, cellValues, null)
        {
            _hfNameCell = new HotfolderNameCell(id);
            _hfNameCell.IsHotfolderCollapsed = isCollapsed;
            // Routes the name cell's icon click through this row so the toggle happens before the
            // row's own event fires.
            _hfNameCell.CollapseExpandChanged += ChangeCollapsedWithEvent;
            Cells.Add(_hfNameCell);

            _emptyCell = new DataGridViewBaseCell(CellBackgroundStyle.Hotfolder, CellDragBorderPart.HotfolderStandard, CellDrawStringStyle.StandardColumn, CellType.HotFolder, id);
            _emptyCell.IsHotfolderCollapsed = isCollapsed;
            Cells.Add(_emptyCell);

            _filesCell = new DataGridViewBaseCell(CellBackgroundStyle.Hotfolder, CellDragBorderPart.NotDropArea,  CellDrawStringStyle.Default, CellType.AllFiles, id);
            _filesCell.IsHotfolderCollapsed = isCollapsed;
            Cells.Add(_filesCell);

            // Status and HfName only push to cells when the value differs from the current field,
            // so a null name leaves the name cell value unset. Total and OverallTotal always
            // refresh; with total 3 and overallTotal 10 the files cell reads "3/10".
            Status = hfStatus;
            HfName = hfName;
            Total = total;
            OverallTotal = overallTotal;
        }

        #endregion

        #region Properties

        public override int OverallTotal
        {
            get
            {
                return base.OverallTotal;
            }
            set
            {
                base.OverallTotal = value;
                ChangeFiles();
            }
        }

        public override int Total
        {
            get
            {
                return base.Total;
            }
            set
            {
                base.Total = value;
                ChangeFiles();
            }
        }

        public QuarorioControlConstants.OverviewWorkFlowState Status
        {
            get { return _status; }
            set
            {
                if (_status != value)
                {
                    _status = value;
                    ChangeStatus();
                }
            }
        }

        public string HfName
        {
            get { return _hfName; }
            set
            {
                if (_hfName != value)
                {
                    _hfName = value;
                    ChangeHfName();
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each cell is negated on its own rather than set from one value, so the three stay in
        /// step only because the constructor gives them all the same isCollapsed. A direct call
        /// toggles without raising CollapseExpandChanged.
        /// </summary>
        public void ChangeCollapsed()
        {
            _hfNameCell.IsHotfolderCollapsed = !_hfNameCell.IsHotfolderCollapsed;
            _emptyCell.IsHotfolderCollapsed = !_emptyCell.IsHotfolderCollapsed;
            _filesCell.IsHotfolderCollapsed = !_filesCell.IsHotfolderCollapsed;
        }

        #endregion

        #region Events

        public event EventHandler<CellCollapseExpandTogleEventArgs> CollapseExpandChanged;

        #endregion

        #region EventsMethods

        /// <summary>
        /// The flag inside the arguments is the state from before this toggle.
        /// </summary>
        private void ChangeCollapsedWithEvent(object sender, CellCollapseExpandTogleEventArgs e)
        {
            ChangeCollapsed();

            if (CollapseExpandChanged != null)
            {
                CollapseExpandChanged(this, e);
            }
        }

        #endregion

        #region ChangeMethods

        private void ChangeFiles()
        {
            // Uses the current values of both counts, so either setter gives a full string such as
            // "3/10".
            _filesCell.Value = string.Format("{0}/{1}", Total, OverallTotal);
        }

        void ChangeHfName()
        {
            _hfNameCell.Value = _hfName;
        }

        private void ChangeStatus()
        {
            // The cell's Status setter invalidates it when it is in a grid, which redraws the
            // status icon.
            _hfNameCell.Status = _status;
        }

        #endregion
    }
}
