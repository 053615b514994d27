using System;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Event data of <see cref="DoubleEdit.DoubleChanged"/>: the new value of the edit box.
    /// </summary>
    public class EventArgsDoubleValue : EventArgs
    {
        /// <summary>
        /// The new value.
        /// </summary>
        public double val;

        /// <summary>
        /// True when the value was committed (Enter, leaving the box, spinning), false while it is
        /// still being typed.
        /// </summary>
        public bool committed;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventArgsDoubleValue"/> class.
        /// </summary>
        /// <param name="val">The new value.</param>
        /// <param name="committed">Whether the value was committed.</param>
        public EventArgsDoubleValue(double val, bool committed)
        {
            this.val = val;
            this.committed = committed;
        }
    }
}
