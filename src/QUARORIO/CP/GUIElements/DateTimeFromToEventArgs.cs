using System;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// The range chosen in a DateTimeFromTo; IsMinFromSelected / IsMaxToSelected mean the range
    /// has no lower / upper bound.
    /// </summary>
    public class DateTimeFromToEventArgs : EventArgs
    {
        public DateTimeFromToEventArgs(DateTime from, DateTime to, bool isMinFromSelected, bool isMaxToSelected)
        {
            From = from;
            To = to;
            IsMinFromSelected = isMinFromSelected;
            IsMaxToSelected = isMaxToSelected;
        }

        public DateTime From { get; private set; }

        public DateTime To { get; private set; }

        public bool IsMinFromSelected { get; private set; }

        public bool IsMaxToSelected { get; private set; }
    }
}
