using System;

namespace QUARORIO.Dialogs.CaliWizard
{
    /// <summary>
    /// EventArgs for the ValueChanged event of the ActionGridViewScrollBar: the new scroll position.
    /// </summary>
    public class ValueChangedEventArgs : EventArgs
    {
        private int _scrollPosition;

        public ValueChangedEventArgs(int scrollPosition)
        {
            _scrollPosition = scrollPosition;
        }

        public int ScrollPosition
        {
            get { return _scrollPosition; }
        }
    }
}
