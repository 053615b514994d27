using System;
using System.Windows.Forms;
using QUARORIO.Controls.WorkflowView.Enums;

namespace QUARORIO.Controls.WorkflowView.EventArguments
{
    /// <summary>
    /// CellType is settable, so a handler can change it after construction, and any handler that
    /// reads it later sees the new value.
    /// </summary>
    public class EnterPressEventArgs:EventArgs
    {
        /// <summary>
        /// The cell type active when Enter was pressed
        /// </summary>
        private CellType _cellType;

        /// <summary>
        /// Constructor
        /// </summary>
        public EnterPressEventArgs(CellType cellType)
        {
            _cellType = cellType;
        }

        /// <summary>
        /// Gets or sets the active cell type
        /// </summary>
        public CellType CellType
        {
            get
            {
                return _cellType;
            }
            set
            {
                _cellType = value;
            }
        }
    }
}
