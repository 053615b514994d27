using System;
using System.Drawing;

namespace QUARORIO.ColorProof.JobListView.Queue
{
    /// <summary>
    /// Preview picture of a job in the queue list
    /// </summary>
    public interface IJobQueueItemPreviewPicture
    {
        int XPosition { get; set; }
        void Draw(Graphics g);
        /// <summary>
        /// Draw has something to show only after PictureReadyForDraw has been raised.
        /// </summary>
        void CreatePicture();
        void DeletePicture();
        event EventHandler<EventArgs> PictureReadyForDraw;
    }
}
