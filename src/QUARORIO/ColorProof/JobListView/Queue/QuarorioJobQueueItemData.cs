using System;
using System.Drawing;
using QUARORIO.CPTypes;

namespace QUARORIO.ColorProof.JobListView.Queue
{
    /// <summary>
    /// Plain data holder. The queue item swaps in a new instance whenever the accessor reports a
    /// state change.
    /// </summary>
    public class QuarorioJobQueueItemData : IJobQueueItemData
    {
        private Guid _id;
        private int _progress;
        private string _toolTipString;
        private Color _stateColor;
        private Image _stateIcon;
        private PrintStatus _printStatus;
        private DateTime _creationTime;
        private int _priority;

        #region IJobQueueItemData Members

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Progress for transparent progress bar.
        /// </summary>
        public int Progress
        {
            // Not range checked here. The drawing code clamps it to the range 0 to 100 and draws
            // nothing when it is 0 or less.
            get { return _progress; }
            set { _progress = value; }
        }

        /// <summary>
        /// The tooltip text for job
        /// (part of job info).
        /// </summary>
        public string ToolTipString
        {
            // Returned as-is for the tooltip when the mouse is over the item.
            get { return _toolTipString; }
            set { _toolTipString = value; }
        }

        /// <summary>
        /// Represents the state color for job
        /// (job state with corelation with printstate or other)
        /// </summary>
        public Color StateColor
        {
            // Fills the progress bar background. The drag drawing applies its own alpha to it.
            get { return _stateColor; }
            set { _stateColor = value; }
        }

        /// <summary>
        /// The state icon for job.
        /// </summary>
        public Image StateIcon
        {
            // May be null, in which case no icon is drawn.
            get { return _stateIcon; }
            set { _stateIcon = value; }
        }

        /// <summary>
        /// The print state of job.
        /// </summary>
        public PrintStatus PrintStatus
        {
            // Sets the first sort key in the queue item's CompareTo.
            get { return _printStatus; }
            set { _printStatus = value; }
        }

        /// <summary>
        /// The creation timestamp of job.
        /// </summary>
        public DateTime CreationTime
        {
            // The last sort key when status and priority are equal, earliest first.
            get { return _creationTime; }
            set { _creationTime = value; }
        }

        /// <summary>
        /// The priority of job.
        /// </summary>
        public int Priority
        {
            // Higher values sort first among items with the same status.
            get { return _priority; }
            set { _priority = value; }
        }
        #endregion
    }
}
