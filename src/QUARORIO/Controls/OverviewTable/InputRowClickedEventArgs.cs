/*
 * Event data naming the clicked row by its Guid.
 */
using System;

namespace QUARORIO.Controls.OverviewTable
{
    public class InputRowClickedEventArgs : EventArgs
    {
        public Guid RowId
        {
            get { return mRowId; }
            set { mRowId = value; }
        }

        /// <summary>
        /// The constructor always overwrites this Empty default.
        /// </summary>
        private Guid mRowId = Guid.Empty;

        public InputRowClickedEventArgs(Guid iRowId)
        {
            mRowId = iRowId;
        }
    }
}
