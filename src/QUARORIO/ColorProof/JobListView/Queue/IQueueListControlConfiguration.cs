namespace QUARORIO.ColorProof.JobListView.Queue
{
    /// <summary>
    /// Designed to configure the settings of the queue
    /// </summary>
    public interface IQueueListControlConfiguration
    {
        /// <summary>
        /// Margins and sizes in pixels used to lay out queue items.
        /// </summary>
        int SpaceUp { get; set; }
        int SpaceDown { get; set; }
        int SpaceLeft { get; set; }
        int SpaceRight { get; set; }
        int ElementWidth { get; set; }
        int Height { get; set; }
        int ProgressbarHeight { get; set; }
    }
}
