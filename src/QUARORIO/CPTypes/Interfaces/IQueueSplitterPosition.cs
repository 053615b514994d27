/*
 * Shares splitter positions between queue views. The header splitter uses an absolute int and the
 * RIP splitter a relative double; each is set along with the calling sender, read back through a
 * property and announced by an event whose QueueSplitterPosEventArg has the matching type. A
 * further event with no position marks that some splitter changed.
 */
using System;
using System.Windows.Forms;

namespace QUARORIO.CPTypes.Interfaces
{

    //---------------------------------------------------------------------------
    // QueueSplitterPosChanged EventArg
    //---------------------------------------------------------------------------
    public class  QueueSplitterPosEventArg<T> : EventArgs
    {
        //---------------------------------------------------------------------------
        // Properties
        //---------------------------------------------------------------------------
        public T SplitterPosition { get; private set; }

        //---------------------------------------------------------------------------
        public QueueSplitterPosEventArg(T position)
        {
            // The position is fixed at construction, and the private setter keeps handlers from
            // changing it.
            SplitterPosition = position;
        }
    }


    public interface IQueueSplitterPosition
    {

        //---------------------------------------------------------------------------
        // Methods
        //---------------------------------------------------------------------------
        void SetHeaderSplitterPosition(object sender, int absoluteSplitterPosition);
        void SetRipSplitterPosition(object sender, double relativeSplitterPosition);


        //---------------------------------------------------------------------------
        // Properties
        //---------------------------------------------------------------------------
        int HeaderSplitterPosition { get; }
        double RipSplitterPosition { get; }

        //---------------------------------------------------------------------------
        // Event
        //---------------------------------------------------------------------------
        event EventHandler<QueueSplitterPosEventArg<int>> HeaderSplitterPositionChanged;
        event EventHandler<QueueSplitterPosEventArg<double>> RipSplitterPositionChanged;
        /// <summary>
        /// Carries plain EventArgs, so handlers must read HeaderSplitterPosition or
        /// RipSplitterPosition to get the values.
        /// </summary>
        event EventHandler<EventArgs> AfterSomeSplitterPositionChanged;
    }
}
