using System.Collections.Generic;
using System.Windows.Forms;

namespace QUARORIO.Controls.OverviewTable
{
    /// <summary>
    /// Overview table: an <see cref="OverviewTableGridView"/> with one column per output. The rows
    /// of the grid read the outputs from here (<see cref="OutputColumns"/>).
    /// </summary>
    public class OverviewTableCtrl : UserControl
    {
        private readonly List<IOutputColumn> _outputColumns = new List<IOutputColumn>();
        private readonly OverviewTableGridView _gridView;

        /// <summary>
        /// Initializes a new instance of the <see cref="OverviewTableCtrl"/> class.
        /// </summary>
        public OverviewTableCtrl()
        {
            _gridView = new OverviewTableGridView();
            _gridView.Dock = DockStyle.Fill;
            Controls.Add(_gridView);
        }

        /// <summary>
        /// Gets the outputs, in the order of their columns.
        /// </summary>
        public IList<IOutputColumn> OutputColumns
        {
            get { return _outputColumns; }
        }
    }
}
