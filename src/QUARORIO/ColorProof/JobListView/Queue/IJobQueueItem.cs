/*
 * Describes a job drawn in the queue list. It is comparable for sorting and knows its position,
 * visibility and selection. It draws itself and its single and multiple drag icons, and hit-tests
 * the mouse for selection and tooltips. It raises MakeRedraw to ask for repainting.
 */
using System;
using System.Drawing;

namespace QUARORIO.ColorProof.JobListView.Queue
{
    /// <summary>
    /// A single job entry drawn in the queue list
    /// </summary>
    public interface IJobQueueItem : IComparable
    {
        Guid ID { get; }
        bool IsVisible { get; set; }
        bool IsSelected { get; }
        int XPosition { get; set; }
        int YPosition { get; set; }
        bool IsDrawThrobber { get; set; }
        IJobQueueItemDataAccessor JobQueueItemDataAccessor { get; }
        IJobQueueItemData JobQueueItemData { get; }
        void Draw(Graphics g);
        bool CheckIfSelected(Point mousePosition);
        void SimpleChangeSelection(bool selected);
        string GetToolTipData(Point mousePosition);
        void DrawDragIcon(Graphics g, string toolTipText);
        IJobQueueItem MakeCloneForDragIcon();
        void DrawDragMultipleIcon(Graphics g, int itemsCount, string toolTipText);
        event EventHandler<EventArgs> MakeRedraw;
    }
}
