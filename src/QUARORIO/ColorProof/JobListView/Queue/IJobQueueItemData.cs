using System;
using System.Drawing;
using QUARORIO.CPTypes;

namespace QUARORIO.ColorProof.JobListView.Queue
{
    /// <summary>
    /// State data of a job in the queue list
    /// </summary>
    public interface IJobQueueItemData
    {
        /// <summary>
        /// Progress of the job, which drives the progress bar.
        /// </summary>
        int Progress { get; }
        string ToolTipString { get; }
        Color StateColor { get; }
        Image StateIcon { get; }
        PrintStatus PrintStatus { get; }
        DateTime CreationTime { get; }
        int Priority { get; }
    }
}
