using System;

using System.Runtime.InteropServices;

namespace QUARORIO.Controls.OptionGroupBox
{
    /// <summary>
    /// Provides data for the CellSelecetion event.
    /// </summary>
    /// <remarks>
    /// You use the CellSelectionEventArgs class when a cell of a <see cref="OptionGroupBoxTable" /> is selected .
    /// </remarks>
    [ComVisible(false)]
    public class CellSelectionEventArgs : System.EventArgs
    {
        /// <summary>
        /// This is the Tag of the selected option, passed through as it is; it may be null.
        /// </summary>
        private readonly object _objectInSelectedCell;

        /// <summary>
        /// Gets the object form the selected cell .
        /// </summary>
        /// <remarks>
        /// The ObjectInSelectedCell property gets the object defined in the selected cell.
        /// </remarks>
        public object ObjectInSelectedCell { get { return _objectInSelectedCell; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellSelectionEventArgs" /> class using the specified object.
        /// </summary>
        public CellSelectionEventArgs(object objectInSelectedCell)
        {
            _objectInSelectedCell = objectInSelectedCell;
        }
    }
}
