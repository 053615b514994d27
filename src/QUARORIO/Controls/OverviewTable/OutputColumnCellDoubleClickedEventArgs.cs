/*
 * Event data naming the output column whose cell was double-clicked, by its Guid.
 */
using System;

namespace QUARORIO.Controls.OverviewTable
{
    public class OutputColumnCellDoubleClickedEventArgs : EventArgs
    {
        public Guid OutputId
        {
            get { return mOutputId; }
            set { mOutputId = value; }
        }

        private Guid mOutputId = Guid.Empty;

        public OutputColumnCellDoubleClickedEventArgs(Guid iOutputId)
        {
            mOutputId = iOutputId;
        }

        /// <summary>
        /// The parameterless constructor leaves OutputId as Guid.Empty until it is set.
        /// </summary>
        public OutputColumnCellDoubleClickedEventArgs()
        {
        }
    }
}
