/*
 * Event data that holds a read-only selection flag, set by the constructor and exposed through
 * IsSelectedD.
 */
using System;

namespace QUARORIO.ColorProof.JobListView.Queue
{
    public class JobQueueItemSelectedEventArgs : EventArgs
    {
        private bool _isSelected;

        public bool IsSelectedD
        {
            get { return _isSelected; }
        }

        public JobQueueItemSelectedEventArgs(bool isSelected)
        {
            _isSelected = isSelected;
        }
    }
}
