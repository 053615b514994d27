/*
 * Stores two splitter positions, an integer header position and a fractional rip position, behind
 * one lock, and raises events when either changes. Both setters pass their field and event to one
 * generic routine. It compares and stores under the lock, then raises the matching event and after
 * it AfterSomeSplitterPositionChanged. Writing a value equal to the stored one raises nothing.
 */
using System;
using QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.CP.Queue
{
    public class QueueSplitterPosition:IQueueSplitterPosition
    {
        /// <summary>
        /// Both fields share this one lock, so a getter never reads a value while a setter is
        /// writing it.
        /// </summary>
        private readonly object _lock = new object();

        private int _headerSplitterPosition;
        private double _ripSplitterPosition;

        /// <summary>
        /// This is an explicit interface implementation, so callers can only reach it through
        /// IQueueSplitterPosition.
        /// </summary>
        void IQueueSplitterPosition.SetHeaderSplitterPosition(object sender, int absoluteSplitterPosition)
        {
            PerformSetPosition(sender, absoluteSplitterPosition, ref _headerSplitterPosition,
                HeaderSplitterPositionChanged);
        }

        void IQueueSplitterPosition.SetRipSplitterPosition(object sender, double relativeSplitterPosition)
        {
            PerformSetPosition(sender, relativeSplitterPosition, ref _ripSplitterPosition, RipSplitterPositionChanged);
        }

        int IQueueSplitterPosition.HeaderSplitterPosition
        {
            get
            {
                lock (_lock)
                {
                    return _headerSplitterPosition;
                }
            }
        }

        double IQueueSplitterPosition.RipSplitterPosition
        {
            get
            {
                lock (_lock)
                {
                    return _ripSplitterPosition;
                }
            }
        }

        public event EventHandler<QueueSplitterPosEventArg<int>> HeaderSplitterPositionChanged;
        public event EventHandler<QueueSplitterPosEventArg<double>> RipSplitterPositionChanged;
        public event EventHandler<EventArgs> AfterSomeSplitterPositionChanged;
        
        /// <summary>
        /// The stored 0.5 followed by a write of 0.5 leaves valueChanged false and raises no
        /// events, while a write of 0.6 stores 0.6 and raises both events.
        /// </summary>
        private void PerformSetPosition<T>(object sender, T relativeSplitterPosition, ref T savedValue,
            EventHandler<QueueSplitterPosEventArg<T>> handler) where T : struct
        {
            bool valueChanged;

            lock (_lock)
            {
                valueChanged = !savedValue.Equals(relativeSplitterPosition);

                if (valueChanged)
                {
                    savedValue = relativeSplitterPosition;
                }
            }

            // Handlers run after the lock is released, so slow subscribers do not block other
            // setters or getters.
            if (valueChanged)
            {
                var eventArgs = new QueueSplitterPosEventArg<T>(relativeSplitterPosition);

                if (handler != null)
                {
                    handler(sender, eventArgs);
                }

                // The event is copied to a local so that an unsubscribe between the null check and
                // the call cannot cause a null invocation.
                var afterSplitterPosChanged = AfterSomeSplitterPositionChanged;

                if (afterSplitterPosChanged != null)
                {
                    afterSplitterPosChanged(sender, EventArgs.Empty);
                }
            }
        }

    }
}
