using System;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Event data of the changes of a <see cref="QUARORIOTreeViewProperty"/>: the node's
    /// identifier (<see cref="QUARORIOPropertyNode.ID"/>) and its new value (check state or text).
    /// </summary>
    public class QUARORIOPropertyNodeDataChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QUARORIOPropertyNodeDataChangedEventArgs"/> class.
        /// </summary>
        public QUARORIOPropertyNodeDataChangedEventArgs(object tag, object value)
        {
            Tag = tag;
            Value = value;
        }

        /// <summary>Gets the identifier of the changed node.</summary>
        public object Tag { get; private set; }

        /// <summary>Gets the new value of the node.</summary>
        public object Value { get; private set; }
    }
}
