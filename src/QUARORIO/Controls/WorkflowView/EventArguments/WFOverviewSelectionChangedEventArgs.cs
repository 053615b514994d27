using System;
using System.Collections.Generic;
using QUARORIO.Controls.WorkflowView.Enums;

namespace QUARORIO.Controls.WorkflowView.EventArguments
{
    /// <summary>
    /// Ids and cell data are read-only after construction, while the two selection lists are
    /// settable at any time.
    /// </summary>
    public class WFOverviewSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the workflow id
        /// </summary>
        private Guid _wfId;

        /// <summary>
        /// Holds the hotfolder id
        /// </summary>
        private Guid _hfId;

        /// <summary>
        /// Holds the cell value
        /// </summary>
        private string _cellValue;

        /// <summary>
        /// Holds the cell type
        /// </summary>
        private CellType _cellType;

        /// <summary>
        /// Holds the row index
        /// </summary>
        private int _rowIndex;

        /// <summary>
        /// The printer Id
        /// </summary>
        private Guid _printerId;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WFOverviewSelectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="hfId">The Hotfolder Id.</param>
        /// <param name="wfId">The Workflow Id.</param>
        /// <param name="cellValue">The cell value.</param>
        /// <param name="cellType">Type of the cell.</param>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="printerId">The printer id</param>
        public WFOverviewSelectionChangedEventArgs(Guid hfId, Guid wfId, string cellValue, CellType cellType, Guid printerId,int rowIndex)
        {
            // The hotfolder id comes before the workflow id and the printer id before the row
            // index. These parameters share the Guid type, so swapped arguments still compile.
            _hfId = hfId;
            _wfId = wfId;
            _cellValue = cellValue;
            _cellType = cellType;
            _printerId = printerId;
            _rowIndex = rowIndex;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WFOverviewSelectionChangedEventArgs"/> class with default row index.
        /// </summary>
        /// <param name="hfId">The hf id.</param>
        /// <param name="wfId">The wf id.</param>
        /// <param name="cellValue">The cell value.</param>
        /// <param name="cellType">Type of the cell.</param>
        /// <param name="printerId">The printer id</param>
         public WFOverviewSelectionChangedEventArgs(Guid hfId, Guid wfId, string cellValue, CellType cellType, Guid printerId)
        {
            _hfId = hfId;
            _wfId = wfId;
            _cellValue = cellValue;
            _cellType = cellType;
            _printerId = printerId;
            // A row index of -1 means the event was raised without a specific row.
            _rowIndex = -1;
        }

        #endregion
        /// <summary>
        /// Gets the index of the row.
        /// </summary>
        /// <value>The index of the row.</value>
        public int RowIndex
        {
            get
            {
                return _rowIndex;
            }
        }

        /// <summary>
        /// Gets the Workflow Id.
        /// </summary>
        /// <value>The workflow.</value>
        public Guid Workflow
        {
            get
            {
                return _wfId;
            }
        }

        /// <summary>
        /// Gets the Hotfolder Id.
        /// </summary>
        /// <value>The hotfolder.</value>
        public Guid Hotfolder
        {
            get
            {
                return _hfId;
            }
        }

        /// <summary>
        /// Gets the value of the cell.
        /// </summary>
        /// <value>The value of the cell.</value>
        public string CellValue
        {
            get
            {
                return _cellValue;
            }
        }

        /// <summary>
        /// Gets the type of the cell.
        /// </summary>
        /// <value>The type of the cell.</value>
        public CellType TheCellType
        {
            // The cell type tells handlers how to read CellValue and which of the ids apply.
            get
            {
                return _cellType;
            }
        }

        /// <summary>
        /// Gets The printer ID.
        /// </summary>
        /// <value>The printer id</value>
        public Guid PrinterID
        {
            get
            {
                return _printerId;
            }
        }

        /// <summary>
        /// Gets or sets the list of selected Workflow IDs
        /// </summary>
        public IList<Guid> SelectedWorkflows
        {
            // Neither constructor sets this list, so it stays null until a caller assigns it.
            set;
            get;
        }

        /// <summary>
        /// Gets or sets the list of selected Hotfolder IDs
        /// </summary>
        public IList<Guid> SelectedHotfolders
        {
            // Like SelectedWorkflows, this list is null unless assigned after construction.
            set;
            get;
        }
    }
}
